/*
 * Bundle load stages reported to scene-loading callbacks: STARTED, INTERVAL and FINISHED.
 */
namespace TellaDor.Services
{
	
	public enum BundleLoadStatus
	{
		STARTED,
		INTERVAL,
		FINISHED
	}
}
