/*
 * Interop operation codes, each given a fixed explicit integer value.
 */
namespace TellaDor.Services
{

	public enum INTEROP_EXECUTION_TYPE
	{
		LOGIN = 5115,
		SESSION_BEGIN = 5215,
		SESSION_END = 5315,
		
		PHOTO = 5415,
		LOGOUT = 15000
	}
}
