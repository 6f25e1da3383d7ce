/*
 * Sim check service contract built from string requests and responses, int codes returned by the
 * Read...Response methods, typed parameter lookups by key, return-message getters and flags for
 * batch, execution and update permission.
 */
namespace TellaDor.Services
{

	public interface ICerberus
	{
		string CheckSim(string request);

		string GetHWID();

		string GetSerial();

		/// <summary>
		/// Both isOK and isOKNoActive take an int error code, the same type the Read...Response
		/// methods return.
		/// </summary>
		bool isOK(int errorCode);

		bool isOKNoActive(int errorCode);

		string GetStrParameter(string key);

		bool GetBoolParameter(string key);

		int GetIntParameter(string key);

		string GetHWIDfromHWID();

		string GetSerialNumberfromSerialNumber();

		int ReadCheckSimResponse(string response);

		int ReadGetSerialNumberResponse(string response);

		int ReadGetHWIDResponse(string response);

		string WriteCheckSimRequest();

		string GetReturnMessagefromCHECKSIM();

		string GetReturnMessagefromHWID();

		string GetReturnMessagefromSerialNumber();

		ContextParamKeys.AuthenticationType GetAuthenticationType();

		bool isBatch();
		bool IsExecutionAllowed();
		bool IsUpdateAllowed();
	}
}
