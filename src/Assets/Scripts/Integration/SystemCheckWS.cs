using System;
using SystemCheckDLL;
using TellaDor.Configuration;
using TellaDor.Exceptions;

/// <summary>
/// Checks that the simulator's installation is authorised on this PC (InitialChecker / SystemCheck) as a web-service
/// call: the return code is the check's result (0 authorised, 1 authorised with a warning, above 1 not authorised).
/// The check is always made; a check that cannot be made is not authorised.
/// </summary>
public class SystemCheckWS : WS {
	public const int SYSTEM_CHECK_ERROR_GROUP = ErrorGroup.INITIAL_CHECK;

	private authStruct answer;

	public SystemCheckWS(IConfiguration configuration, ErrorResolver errorResolver) : base(configuration, errorResolver) {}

	protected override bool IsEnabled() {
		return true;
	}

	public override bool IsError(int errorCode) {
		return errorCode != (int)InitialCheckType.OK;
	}

	protected override void GetError(int internalErrorCode, string internalErrorMessage, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt) {
		groupErrorCode = SYSTEM_CHECK_ERROR_GROUP.ToString();
		errorCode = internalErrorCode.ToString();
		errorMessage = ErrorResolver.GetErrorDescriptor(SYSTEM_CHECK_ERROR_GROUP, internalErrorCode, internalErrorMessage).ErrorMessage;
		hasToInterrupt = internalErrorCode != (int)InitialCheckType.WARNING;
	}

	protected override string GetFakeRequestKey() {
		return string.Empty;
	}

	protected override string GetFakeResponseKey() {
		return string.Empty;
	}

	protected override string WriteRequest() {
		return Configuration.ProductModel.ProductId.ToString();
	}

	protected override string Request(string request) {
		try {
			answer = new InitialChecker(Configuration).CheckSimulatorInstallation();
		} catch (Exception e) {
			answer = new authStruct { result = (int)InitialCheckType.INITIAL_CHECK_ERROR, message = e.Message };
		}
		return answer.message;
	}

	protected override WSResult ReadResponse(string response) {
		var result = new WSResult(answer.result, this);
		result.SetResultMessage(response);
		return result;
	}

	protected override string RequestSummary() {
		return "SystemCheck product " + Configuration.ProductModel.ProductId;
	}

	protected override string ResponseSummary() {
		return "SystemCheck result " + answer.result + ": " + answer.message;
	}

	protected override int ErrorOffset() {
		return 0;
	}
}
