/*
 * Callback type for IAWSPIPOCameraService's clone-view change event; it passes the new boolean
 * value.
 */
namespace TellaDor.Services {
	public delegate void CloneViewChanged(bool cloneValue);
}
