/*
 * Stands in for the interop service when interop is off. Every operation completes at once by
 * raising OnInteropResult with the same prebuilt success result. The service reports itself ready
 * at all times, has no connection manager, and never raises OnServiceFailed.
 */
using TellaDor.Exceptions;
using TellaDor.Log;
using TellaDor.Services.Interop;
using Zenject;
namespace TellaDor.Services
{
	public class DisabledInteropService : IInteropService
	{
		/// <summary>
		/// A single shared instance is handed to every listener, with code 0, "Message OK" and
		/// false.
		/// </summary>
		private IInterOpResult result = new InterOpResult (0, "Message OK", false);
        
		public event InteropOperationResult OnInteropResult;
		public event ServiceReady OnServiceReady;
		public event ServiceInitializationFailed OnServiceFailed;

		public IConnectionManager ConnectionManager
		{
			get { return null; }
		}

		public void GlobalInitialization()
		{
			// This is raised synchronously, so subscribers must be attached before
			// GlobalInitialization is called.
			if (OnServiceReady != null)
			{
				OnServiceReady (this);
			}
		}

		public virtual string ServiceName
		{
			get { return GetType ().ToString (); }
		}

		public bool IsServiceReady
		{
			get{ return true; }
		}


		public void CheckSystem ()
		{
			SendNotification ();
		}

		public void InitialLogin ()
		{
			SendNotification ();
		}

		public void Login ()
		{
			SendNotification ();
		}

		public void Logout ()
		{
			SendNotification ();
		}

		public void BeginExercise ()
		{
			SendNotification ();
		}

		public void EndExercise (IExerciseResult exerciseResults)
		{
			SendNotification ();
		}

		public void SendUserPhoto (IStudent student)
		{
			SendNotification ();
		}

		/// <summary>
		/// With no subscribers, the call is silently a no-op.
		/// </summary>
		private void SendNotification ()
		{
			if (OnInteropResult != null) {
				OnInteropResult (result);
			}
		}

		public void Dispose ()
		{

		}

		public void Register (WS ws)
		{

		}



		public void ExerciseInfoRequest ()
		{
			SendNotification ();
		}
	}
}
