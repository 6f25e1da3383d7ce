/*
 * MonoBehaviour that turns each ErrorGUIControlSignal into the "gPIError" event on the
 * PlayMakerFSM attached to the same GameObject. It starts listening when injected and stops in
 * OnDestroy.
 */
using UnityEngine;
using Zenject;
using HutongGames.PlayMaker;

namespace TellaDor.PlayMaker.Actions
{
    public class PIError : MonoBehaviour
    {
        private PlayMakerFSM fsm;
        private ErrorGUIControlSignal _errorGUIControlSignal;

        private const string piError = "gPIError";

        [Inject]
        void Initialize(ErrorGUIControlSignal errorGUIControlSignal)
        {
            _errorGUIControlSignal = errorGUIControlSignal;
            _errorGUIControlSignal.Listen(OnError);
        }

        void Awake()
        {
            fsm = GetComponent<PlayMakerFSM>();
        }

        void OnDestroy()
        {
            _errorGUIControlSignal.Unlisten(OnError);
        }

        /// <summary>
        /// The signal's string payload is ignored; every error sends the same event.
        /// </summary>
        void OnError(string obj)
        {
            fsm.SendEvent(piError);
        }
    }
}
