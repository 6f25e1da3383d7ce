using System;
using System.IO;
using System.Threading;
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Log;

/// <summary>
/// A web-service call of the simulator (SimFleet, DynAdvert...) that a service can take over
/// (IInteropService.Register). The base of the web-service classes.
/// A call writes the request, sends it, reads the answer into a WSResult and, when the answer's code is an error,
/// fills the result's error (group, code, message, whether the simulator has to stop) through GetError.
/// A web service that is not enabled is not called: it answers with the recorded response of the configuration
/// (GetFakeResponseKey) when there is one, otherwise with a result that is not an error and tells it was not called.
/// </summary>
public abstract class WS
{
	/// <summary>Return code of a call that could not be made or read (no answer of the server).</summary>
	public const int INTERNAL_ERROR_CODE = -777;

	private const string ENABLE_WEBSERVICES_KEY = "Configuration_EnableWebservices";

	private Action<WSResult> responseTarget;

	protected IExtendedLogger logger = LogManager.Instance.GetLogger();

	/// <summary>The configuration the call reads its keys from (set by the constructor or by whoever runs the call).</summary>
	public IConfiguration Configuration { get; set; }

	/// <summary>Describes the errors of the call (message and whether they interrupt the simulator).</summary>
	public ErrorResolver ErrorResolver { get; set; }

	public WS() {}

	public WS(Action<WSResult> responseTarget)
	{
		this.responseTarget = responseTarget;
	}

	public WS(IConfiguration configuration, ErrorResolver errorResolver)
	{
		Configuration = configuration;
		ErrorResolver = errorResolver;
	}

	#region Steps of a call (subclasses)

	protected virtual void Init() {}

	protected virtual bool IsEnabled()
	{
		return GetEnableWebServicesLevel() > 0;
	}

	/// <summary>Whether the answer code is an error.</summary>
	public virtual bool IsError(int errorCode)
	{
		return errorCode != 0;
	}

	/// <summary>The error reported for an answer code that IsError: group, code, message and whether it interrupts.</summary>
	protected virtual void GetError(int internalErrorCode, string internalErrorMessage, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt)
	{
		int code = ErrorOffset() + Math.Max(internalErrorCode, 0);
		groupErrorCode = string.Empty;
		errorCode = code.ToString();
		errorMessage = internalErrorMessage;
		hasToInterrupt = true;
		if (ErrorResolver != null)
		{
			ErrorDescriptor descriptor = ErrorResolver.GetErrorDescriptor(0, code, internalErrorMessage);
			errorMessage = descriptor.ErrorMessage;
			hasToInterrupt = descriptor.MustInterrupExecution;
		}
	}

	/// <summary>Whether AsynchronousExecution runs the call on a worker thread (otherwise it runs at once).</summary>
	protected virtual bool CallInThread()
	{
		return false;
	}

	protected abstract string GetFakeRequestKey();

	protected abstract string GetFakeResponseKey();

	protected abstract string WriteRequest();

	protected abstract string Request(string request);

	protected abstract WSResult ReadResponse(string response);

	protected abstract string RequestSummary();

	protected abstract string ResponseSummary();

	/// <summary>First error code of this web service: its error codes are this offset plus the answer code.</summary>
	protected abstract int ErrorOffset();

	#endregion

	/// <summary>The web-services level of the configuration (Configuration_EnableWebservices): 0 when off or unknown.</summary>
	protected int GetEnableWebServicesLevel()
	{
		if (Configuration == null)
		{
			return 0;
		}
		int level;
		return int.TryParse(Configuration.GetStrValue(ENABLE_WEBSERVICES_KEY), out level) ? level : 0;
	}

	public WSResult SynchronousExecution()
	{
		string name = GetType().Name;
		WSResult result;
		try
		{
			Init();
			if (IsEnabled())
			{
				string request = WriteRequest();
				logger.Log(name, "Request " + RequestSummary());
				string response = Request(request);
				result = ReadResponse(response);
				logger.Log(name, "Response " + ResponseSummary());
			}
			else
			{
				result = FakeExecution();
			}
		}
		catch (Exception error)
		{
			logger.LogError(name, "Call failed: " + error.Message);
			result = new WSResult(INTERNAL_ERROR_CODE, this);
			result.SetResultMessage(error.Message);
		}

		if (result.IsError())
		{
			string groupErrorCode;
			string errorCode;
			string errorMessage;
			bool hasToInterrupt;
			GetError(result.GetReturnCode(), result.GetResultMessage(), out groupErrorCode, out errorCode, out errorMessage, out hasToInterrupt);
			result.SetError(groupErrorCode, errorCode, errorMessage, hasToInterrupt);
			logger.LogError(name, string.Format("Error [{0}.{1}] {2}", groupErrorCode, errorCode, errorMessage));
		}
		return result;
	}

	/// <summary>Runs the call and hands the result to the target (and to the target given at construction).</summary>
	public void AsynchronousExecution(Action<WSResult> target)
	{
		Action run = () =>
		{
			WSResult result = SynchronousExecution();
			if (target != null)
			{
				target(result);
			}
			if (responseTarget != null && responseTarget != target)
			{
				responseTarget(result);
			}
		};

		if (CallInThread())
		{
			new Thread(() => run()) { IsBackground = true, Name = GetType().Name }.Start();
		}
		else
		{
			run();
		}
	}

	public void AsynchronousExecution()
	{
		AsynchronousExecution(null);
	}

	/// <summary>The answer of a web service that is not enabled: the configured recorded response, if any.</summary>
	private WSResult FakeExecution()
	{
		string fakeResponse = Configuration != null ? GetFakeResponseKey() : null;
		if (string.IsNullOrEmpty(fakeResponse))
		{
			WSResult notCalled = new WSResult(0, this);
			notCalled.SetResultMessage(GetType().Name + " not called: web services disabled");
			return notCalled;
		}
		logger.Log(GetType().Name, "Web service disabled: recorded request " + GetFakeRequestKey());
		if (File.Exists(fakeResponse))
		{
			fakeResponse = File.ReadAllText(fakeResponse);
		}
		return ReadResponse(fakeResponse);
	}
}
