/*
 * Selects the PI camera, the PO camera or both, with explicit values 0 to 2.
 */
namespace TellaDor.Services
{
	public enum APPLY_ON_CAMERA
	{
		PI_CAMERA = 0,
		PO_CAMERA = 1,
		BOTH = 2
	}
}
