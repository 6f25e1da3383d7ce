/*
 * Uses a SystemCheck object to authorize a launcher or simulator installation and returns its
 * authStruct. The constructor creates the SystemCheck; if that fails, it logs the failure and
 * throws SMKException with CREATION_FAILED. CheckLauncherInstallation passes the LAUNCHER model,
 * and CheckSimulatorInstallation passes the configured product id. Check calls the one-argument
 * Authorize when memorySize is -1 and the two-argument form otherwise. Exceptions from Authorize
 * become an INITIAL_CHECK_ERROR result instead of propagating, so the simulator wrapper's catch
 * mainly sees failures in reading configuration.ProductModel.ProductId.
 */
using UnityEngine;
using System;
using TellaDor.Exceptions;
using TellaDor.Configuration;
using TellaDor.Log;
using SystemCheckDLL;

public class InitialChecker {

	private SystemCheck systemCheck;
	private IConfiguration configuration;
	protected IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();
	private readonly string logTag = typeof(InitialChecker).ToString();

	public InitialChecker(IConfiguration configuration) {
		this.configuration = configuration;
		try{
			systemCheck = new SystemCheck();
		} catch (Exception e) {
			var notTrace = "InitialChecker: systemCheck creation failed.";
			// The logged SMKException and the thrown one are separate instances that carry the
			// same group, code and text.
			logger.LogException(new SMKException(ErrorGroup.INITIAL_CHECK, (int) InitialCheckError.CREATION_FAILED, notTrace + "\n" + e.ToString()));
			logger.LogError(logTag, notTrace);
			throw new SMKException(ErrorGroup.INITIAL_CHECK, (int)InitialCheckError.CREATION_FAILED, notTrace + "\n" + e.ToString());
		}

	}
	
	/// <summary>
	/// The default -1 makes Check call the one-argument Authorize.
	/// </summary>
	public authStruct CheckLauncherInstallation(int memorySize = (-1)) {
		return Check((int)CPUID.LAUNCHER, memorySize);
	}
	
	public authStruct CheckSimulatorInstallation(int memorySize=-1) {
		try {
			return Check(configuration.ProductModel.ProductId, memorySize);
		} catch (Exception e) {
			var notTrace = "InitialChecker: systemCheck check installation failed.";
			// Turns such a failure into a CHECK_INSTALLATION_FAILED SMKException after logging it.
			logger.LogException(new SMKException(ErrorGroup.INITIAL_CHECK, (int) InitialCheckError.CHECK_INSTALLATION_FAILED, notTrace + "\n" + e.ToString()));
			logger.LogError(logTag, notTrace);
			throw new SMKException(ErrorGroup.INITIAL_CHECK, (int)InitialCheckError.CHECK_INSTALLATION_FAILED, notTrace + "\n" + e.ToString());
		}
	}
	
	private authStruct Check(int model, int memorySize = -1) {
		var result = new authStruct() {result = 0, message = "OK"};
		try {
			// Only exactly -1 selects the one-argument call; any other value, 0 included, is
			// passed on as a memory size.
			if (memorySize == -1) {
				logger.Log(logTag, "InitialChecker.Check(model:" + model + ", memorySize:" +  memorySize + ")>> Calling SystemCheck.Authorize(model:" + model + ")" );
				result = systemCheck.Authorize(model);
			} else {
				logger.Log(logTag, "InitialChecker.Check(model:" + model + ", memorySize:" +  memorySize + ")>> Calling SystemCheck.Authorize(model:" + model + ", memorySize:" + memorySize  + ")");
				result = systemCheck.Authorize(model, memorySize);
			}
		} catch (Exception e) {
			// When Authorize throws, result still holds the initial value, and both of its fields
			// are overwritten here.
			result.result = (int)InitialCheckType.INITIAL_CHECK_ERROR;
			// The text joins the exception's ToString, its message and its stack trace, so the
			// details appear more than once.
			result.message = "SystemCheck Exception (" + e.ToString() + "):" + e.Message + "(" + e.StackTrace + ")";
		}

		return result;
	}
}
