namespace TellaDor.Services
{
	/// <summary>
	/// T is unconstrained, so a pool may hold value or reference types.
	/// </summary>
	public interface IAbstractEntityPool<T>
	{

		/// <summary>
		/// Gets an avaliable object of Type T on the pool whose ID matches with id.
		/// </summary>
		T GetObject(string id);

		/// <summary>
		/// Releases an object of type T on the pool.
		/// </summary>
		void ReleaseObject(T obj);
		
	}
}
