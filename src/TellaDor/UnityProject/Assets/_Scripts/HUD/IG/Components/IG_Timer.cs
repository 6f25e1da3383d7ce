/*
 * Shows the exercise timer as four digit texts, refreshed once per real-time second from the
 * injected time manager. InitializeComponent reads SESSION_TIME from the context service, stores
 * the descriptor and starts the refresh coroutine. For finite exercises it also subscribes to the
 * completion event, which cancels pending Invoke calls on this component.
 */
using System.Collections;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_Timer : AbstractHComponent
    {
        protected HDES_IG_Timer TimerDescriptor;
        protected float ExerciseTime;

        [Inject] private IContextService _contextService;
        [Inject] protected SMKTimeManager SmkTimeManager;

        /// <summary>
        /// A single one-second WaitForSecondsRealtime, created in InitializeComponent and reused
        /// for every wait.
        /// </summary>
        private WaitForSecondsRealtime _waitForSecRT = null;

        public override void ShowComponent(object screenData)
        {
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _waitForSecRT = new WaitForSecondsRealtime(1.0f);
            base.InitializeComponent(screen, descriptor);
            //Get and set description component.
            ExerciseTime = float.Parse(_contextService.OriginalExerciseParameteres["SESSION_TIME"]);
            ParseDescriptor(descriptor);
            if (ObjectUtil.IsNotNull(SmkTimeManager))
            {
                if (SmkTimeManager.IsInfinite)
                {
                    StartCoroutine(UpdateShowTime());
                    return;
                }

                SmkTimeManager.OnExerciseCompleted += OnExerciseCompleted;              
                StartCoroutine(UpdateShowTime());
            }
        }

        public override void HideComponent()
        {
            base.HideComponent();
            // The completion handling applies only to finite exercises, matching the subscription
            // made in InitializeComponent.
            if (!SmkTimeManager.IsInfinite)
            {
                CancelInvoke();
            }
        }

        private void OnExerciseCompleted()
        {
            CancelInvoke();
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        private IEnumerator UpdateShowTime()
        {
            // If the current time is exactly 0 at the start, nothing is shown. Otherwise the
            // display updates each real second until the time drops below 0. Negative values are
            // shown as 0, so the last frame displays 0.
            if(SmkTimeManager.GetCurrentTime() != 0)
            {
                do
                {
                    SetShowTime(SmkTimeManager.GetCurrentTime() < 0 ? 0 : SmkTimeManager.GetCurrentTime());
                    yield return _waitForSecRT;
                } while (SmkTimeManager.GetCurrentTime() >= 0);
            }                       
        }

        /// <summary>
        /// Sets the current shown time in minutes and seconds.
        /// </summary>
        /// <param name="showTime">Time to be shown.</param>
        protected virtual void SetShowTime(float showTime)
        {
            string tenMinute, unitMinute, tenSecond;
            string unitSecond = string.Empty;

            // TimeUtils fills the four strings for the tens and units of minutes and seconds.
            TimeUtils.GetSpritesNameForTime(showTime, out tenMinute, out unitMinute, out tenSecond, out unitSecond, string.Empty);

            TimerDescriptor.tenMinute.text = tenMinute;
            TimerDescriptor.unitMinute.text = unitMinute;
            TimerDescriptor.tenSecond.text = tenSecond;
            TimerDescriptor.unitSecond.text = unitSecond;
        }

        private void OnDestroy()
        {
            if (ObjectUtil.IsNotNull(SmkTimeManager))
            {
                SmkTimeManager.OnExerciseCompleted -= OnExerciseCompleted;
            }
        }

        /// <summary>
        /// Virtual so a derived timer can cast to its own descriptor type.
        /// </summary>
        protected virtual void ParseDescriptor(IHComponentDescriptor descriptor)
        {
            TimerDescriptor = (HDES_IG_Timer)descriptor;
        }
    }
}
