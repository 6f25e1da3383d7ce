namespace TellaDor.Services
{
	public interface IExposable
	{
		/// <returns>The exposed variables names.</returns>
		string[] GetExposedVariablesNames();

		/// <summary>
		/// T appears only in the return type, so callers must always state it explicitly.
		/// </summary>
		T GetVariableValue<T>(string name);
	}
}
