/*
 * Stores and retrieves string parameters keyed by a string ID.
 */
namespace TellaDor.HUD
{
	public interface ICanStoreParameters{
		void StoreParameter(string paramID, string paramValue);
		string GetParameter(string paramID);
	}

}
