/*
 * Drives a scene replay from a play/pause button pair and a slider, and shows the current and
 * total time as text. The replay service arrives by injection. Button clicks start or stop
 * playback, and moving the slider seeks. While playback runs, a coroutine polls the service once a
 * second to move the slider and refresh the time. Progress events from the service also set the
 * slider's normalized position. InitializeComponent must run before any handler fires, because
 * every handler reads the descriptor it stores.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_Replay : AbstractHComponent
    {
        HDES_Replay replayDescriptor;
        ISceneReplayService replayService;

        /// <summary>
        /// Total replay length, read once at injection; it is the right-hand side of every "current
        /// / total" label.
        /// </summary>
        float lastReplayTime = 0;

        /// <summary>
        /// Zenject calls this on injection; it captures the total length and subscribes to progress
        /// events, which OnDisable removes again.
        /// </summary>
        [Inject]
        void Resolve(ISceneReplayService rs)
        {
            replayService = rs;
            lastReplayTime = replayService.LastReplayTime;
            replayService.OnReplayProgress += HandleOnReplayProgress;
        }

        void HandleOnReplayProgress(float replayIndex)
        {
            replayDescriptor.slider.normalizedValue = replayIndex;
        }

        public override void ShowComponent(object screenData)
        {
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            replayDescriptor = (HDES_Replay)descriptor;

            replayDescriptor.playButton.gameObject.SetActive(true);
            replayDescriptor.pauseButton.gameObject.SetActive(false);

            RefreshTime();

            replayDescriptor.slider.OnChangeValue += OnChangeValueSlider;
            replayDescriptor.slider.OnClick += HandleOnClick;
            replayDescriptor.playButton.OnClickButton += OnClickPlayButton;
            replayDescriptor.pauseButton.OnClickButton += OnClickPlayButton;
        }

        /// <summary>
        /// Both buttons share this handler, so the service's IsPlaying flag, not which button was
        /// pressed, decides whether to stop or to start from the slider's value. The coroutine is
        /// restarted either way; when playback was stopped its loop exits at once and only restores
        /// the play button.
        /// </summary>
        private void OnClickPlayButton()
        {
            if (replayService.IsPlaying)
            {
                replayService.StopReplay();
                replayDescriptor.playButton.gameObject.SetActive(true);
                replayDescriptor.pauseButton.gameObject.SetActive(false);
            }
            else
            {
                replayService.StartReplay(replayDescriptor.slider.value);
                replayDescriptor.playButton.gameObject.SetActive(false);
                replayDescriptor.pauseButton.gameObject.SetActive(true);
            }


            StartCoroutine(UpdateSlider());
        }

        System.Collections.IEnumerator UpdateSlider()
        {
            if (replayService != null)
            {
                while (replayService.IsPlaying)
                {
                    RefreshTime();

                    // Maps the index to a slider fraction, e.g. index 30 of last index 120 gives
                    // 0.25.
                    replayDescriptor.slider.value = replayService.CurrentReplayIndex * 1.0f / replayService.LastReplayIndex;
                    yield return new WaitForSeconds(1);
                }
                replayDescriptor.playButton.gameObject.SetActive(true);
                replayDescriptor.pauseButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Seeks, then labels the time at the slider position rather than CurrentReplayTime, and
        /// restarts polling so a running replay keeps the slider moving.
        /// </summary>
        private void OnChangeValueSlider()
        {
            replayService.GoToIndex(replayDescriptor.slider.value);
            replayDescriptor.replayTime.text = TimeUtils.GetTimeAsMMSString(replayService.GetRealTimeCurrentPositionSlider(replayDescriptor.slider.value)) + " / " + TimeUtils.GetTimeAsMMSString(lastReplayTime);

            StartCoroutine(UpdateSlider());
        }

        /// <summary>
        /// Clicking the slider always pauses; the play button is shown again only when a replay was
        /// running.
        /// </summary>
        private void HandleOnClick()
        {
            if (replayService.IsPlaying)
            {
                replayDescriptor.playButton.gameObject.SetActive(true);
                replayDescriptor.pauseButton.gameObject.SetActive(false);
            }
            replayService.PauseReplay();
        }

        /// <summary>
        /// Detaches every handler added in InitializeComponent and Resolve.
        /// </summary>
        private void OnDisable()
        {
            replayDescriptor.slider.OnChangeValue -= OnChangeValueSlider;
            replayDescriptor.playButton.OnClickButton -= OnClickPlayButton;
            replayDescriptor.slider.OnClick -= HandleOnClick;
            replayDescriptor.pauseButton.OnClickButton -= OnClickPlayButton;

            if (replayService != null)
            {
                replayService.OnReplayProgress -= HandleOnReplayProgress;
            }
        }

        public override string ComponentID
        {
            get
            {
                return this.GetType().ToString();
            }
        }

        private void RefreshTime()
        {
            replayDescriptor.replayTime.text = TimeUtils.GetTimeAsMMSString(replayService.CurrentReplayTime) + " / " + TimeUtils.GetTimeAsMMSString(lastReplayTime);
        }
    }
}
