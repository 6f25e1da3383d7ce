/*
 * Contract for any object that can return its drive session parameters.
 */
namespace TellaDor.HUD 
{

	public interface IParameterized
	{
		IDriveSessionParameters GetParameters();
	}

}
