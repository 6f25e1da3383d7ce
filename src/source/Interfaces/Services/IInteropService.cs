/*
 * Global interop contract covering system check, login, logout, exercise begin and end, user photo
 * upload and exercise info requests. It also provides an OnInteropResult event and a connection
 * manager.
 */
using System;
using UnityEngine;
using TellaDor.ContextData;

namespace TellaDor.Services
{
	public interface IInteropService : IGlobalService, IDisposable
	{
		event InteropOperationResult OnInteropResult;


		IConnectionManager ConnectionManager { get; }

		void CheckSystem();

		void InitialLogin();

		void Login();

		void Logout();

		void BeginExercise();

		void EndExercise(IExerciseResult exerciseResults);

		void SendUserPhoto(IStudent student);

		void Register(WS ws);

		void ExerciseInfoRequest();
    }
}
