namespace TellaDor.HUD 
{

	/// <summary>
	/// The parameters of a driving session that a parameterized HUD element exposes.
	/// </summary>
	public interface IDriveSessionParameters
	{
	}

}
