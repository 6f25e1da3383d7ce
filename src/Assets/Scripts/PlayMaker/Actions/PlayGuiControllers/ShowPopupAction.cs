using HutongGames.PlayMaker;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Shows the popup that the flow's actions left in a variable ("to view in the popup": an error of the login, the
    /// exercise or the validation) with a button for each answer the state waits for; the answer (the popup's accept
    /// or cancel signal) is sent to the FSM as its event. The GUI service destroys the data it shows, so it shows a
    /// copy and the variable keeps its popup.
    /// </summary>
    [ActionCategory("SMK GUI")]
    public class ShowPopupAction : FsmStateAction
    {
        private const int AcceptButton = 1;
        private const int CancelButton = 2;

        [Inject]
        private IGUIService _guiService;

        [UIHint(UIHint.Variable)]
        public FsmObject popupData;

        [HutongGames.PlayMaker.Tooltip("Popup prefab key of the GUI manager configuration (the default popup when empty)")]
        public FsmString prefabKey;

        [UIHint(UIHint.FsmEvent)]
        public FsmEvent acceptEvent;

        [UIHint(UIHint.FsmEvent)]
        public FsmEvent cancelEvent;

        private PopUpData shown;

        public override void OnEnter()
        {
            PopUpData data = popupData.Value as PopUpData;
            if (data != null)
            {
                shown = ScriptableObject.CreateInstance<PopUpData>();
                shown.title = data.title;
                shown.message = data.message;
                shown.atlas = data.atlas;
                shown.icon = data.icon;
                shown.closeAt = data.closeAt;
                shown.autoClose = data.autoClose;
                shown.buttons = (acceptEvent != null ? AcceptButton : 0) | (cancelEvent != null ? CancelButton : 0);

                if (prefabKey == null || string.IsNullOrEmpty(prefabKey.Value))
                {
                    _guiService.ShowPopup(shown, OnPopupSignal);
                }
                else
                {
                    _guiService.ShowPopup(shown, prefabKey.Value, OnPopupSignal);
                }
            }

            Finish();
        }

        private bool OnPopupSignal(string signal)
        {
            if (signal == PopUpData.POPUP_ACCEPT && acceptEvent != null)
            {
                Fsm.Event(acceptEvent);
            }
            else if (signal == PopUpData.POPUP_CANCEL && cancelEvent != null)
            {
                Fsm.Event(cancelEvent);
            }

            return true;
        }
    }
}
