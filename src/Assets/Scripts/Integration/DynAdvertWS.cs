/*
 * Connects the two advertisement calls to the WS base class pipeline. DynAdvertWS fixes the
 * behaviour they share: they run only at enable level 3 or higher, they run in a thread,
 * DynAdvert.isOK decides success, and GetError reports empty codes without interrupting. Each
 * subclass gives its configuration keys for a fake request and response, builds its request
 * through DynAdvert, sends it with SendMessage and wraps the parsed return code in a WSResult.
 * Each also returns its own error offset.
 */
using System;

public abstract class DynAdvertWS : WS {
	public DynAdvertWS() {}
	
	public DynAdvertWS(Action<WSResult> responseTarget) : base(responseTarget) {}
	
	protected override void Init () {}

	protected override bool IsEnabled() {
		// Levels below 3 turn both advertisement calls off; level 3 and above turn them on.
		if (GetEnableWebServicesLevel() < 3) {
			return false;
		}
		
		return true;
	}

	public override bool IsError(int errorCode) {
		// Only 0 counts as success, so the internalErrorCode returned for a response without
		// RETURN_CODE counts as an error.
		return !DynAdvert.isOK(errorCode);
	}
	
	/// <summary>
	/// Every output is empty or false whatever the internal code and message are, so these calls
	/// never supply grouped error details.
	/// </summary>
	protected override void GetError(int internalErrorCode, string internalErrorMessage, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt) {
		groupErrorCode = String.Empty;
		errorCode = String.Empty;
		errorMessage = String.Empty;
		hasToInterrupt = false;
	}
	
	protected override bool CallInThread() {
		return true;
	}
}

// Advertisement Management
public class GetAdvertisersWS : DynAdvertWS {
	public GetAdvertisersWS() {}
	
	public GetAdvertisersWS(Action<WSResult> responseTarget) : base(responseTarget) {}

	protected override string GetFakeRequestKey() {
		return Configuration.GetStrValue("FakeGetAdvertisersReq");
	}
	protected override string GetFakeResponseKey() {
		return Configuration.GetStrValue("FakeGetAdvertisersResp");
	}
	protected override string WriteRequest() {
		return DynAdvert.WriteGetAdvertisersRequest();
	}
	protected override string Request(string request) {
		return DynAdvert.SendMessage(request);
	}
	protected override WSResult ReadResponse(string response) { 
		// ReadGetAdvertisersResponse clears the shared return message before it returns, so the
		// message set on the result here is empty.
		WSResult result = new WSResult(DynAdvert.ReadGetAdvertisersResponse(response), this);
		result.SetResultMessage(AuthenticationWebServices.GetReturnMessage());
		return result;
	}

	protected override string RequestSummary() {
		return string.Empty;
	}

	protected override string ResponseSummary() {
		return string.Empty;
	}

	/// <summary>
	/// Differs from NotifyViewingsWS's 5200.
	/// </summary>
	protected override int ErrorOffset () {
		return 5100;
	}
}

public class NotifyViewingsWS : DynAdvertWS {
	public NotifyViewingsWS() {}
	
	public NotifyViewingsWS(Action<WSResult> responseTarget) : base(responseTarget) {}
	
	protected override string GetFakeRequestKey() {
		return Configuration.GetStrValue("FakeNotifyViewingsReq");
	}
	protected override string GetFakeResponseKey() {
		return Configuration.GetStrValue("FakeNotifyViewingsResp");
	}
	protected override string WriteRequest() {
		return DynAdvert.WriteNotifyViewingsRequest();
	}
	protected override string Request(string request) {
		return DynAdvert.SendMessage(request);
	}
	protected override WSResult ReadResponse(string response) { 
		// As in GetAdvertisersWS, the parse clears the shared message first, so the result gets an
		// empty message.
		WSResult result = new WSResult(DynAdvert.ReadNotifyViewingsResponse(response), this);
		result.SetResultMessage(AuthenticationWebServices.GetReturnMessage());
		return result;
	}
	
	protected override string RequestSummary() {
		return string.Empty;
	}
	
	protected override string ResponseSummary() {
		return string.Empty;
	}
	
	protected override int ErrorOffset () {
		return 5200;
	}
}
