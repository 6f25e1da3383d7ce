/*
 * FSM action that sets the user-level environment variable UserAuthorization to "True" and then
 * quits the application. If setting the variable throws, the failure is logged and the quit still
 * happens.
 */
using HutongGames.PlayMaker;
using TellaDor.Log;
using System;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Update")]
    public class LaunchUpdateAction : FsmStateAction
    {
        protected IExtendedLogger logger = Log.LogManager.Instance.GetLogger();

        public override void OnEnter()
        {
            try
            {
                Environment.SetEnvironmentVariable("UserAuthorization", true.ToString(), EnvironmentVariableTarget.User);
            }
            catch
            {
                logger.Log("Error: Environment.SetEnvironmentVariable(UserAuthorization, bool.TrueString, EnvironmentVariableTarget.User);");
            }
            Application.Quit();
            Finish();
        }
    }

}
