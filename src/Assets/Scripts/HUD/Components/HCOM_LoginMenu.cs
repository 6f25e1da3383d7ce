/*
 * Runs the login menu's update notice, which is driven by user-scope environment variables.
 * InitializeComponent sets up the buttons and then starts two endless polling coroutines.
 * ReloadStateInfo copies an updater status string into a label every 4 seconds. CheckForUpdate
 * reads the latest-version and restart flags every 10 seconds, and it either starts the flashing
 * alert coroutine or calls HideAlert. The alert state is shared through animRoutine and
 * animRoutineRunning, and the explicit up/down navigation is rebuilt each time the update button
 * appears or disappears.
 */
using TellaDor.Configuration;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_LoginMenu : AbstractHComponent
    {
        private const string LOG_TAG = "HCOM_LoginMenu";
        private HDES_LoginMenu loginMenuDescriptor;
        private IConfiguration _configuration;

        #region Variables
        /// <summary>
        /// These fields keep the coroutine instances so StopCoroutine can stop the exact enumerator
        /// that was started. Only animRoutine is ever stopped here.
        /// </summary>
        protected IEnumerator animRoutine;
        protected IEnumerator hideRoutine;
        protected IEnumerator generalRoutine;
        protected IEnumerator stateInfoRoutine;

        private string lastVersionID;
        /// <summary>
        /// Stops CheckForUpdate from stacking a second flashing coroutine. DisplayFlashingAlert
        /// sets it true, and InitializationGUIComponentes sets it back to false.
        /// </summary>
        private bool animRoutineRunning;
        private Atlas atlas;
        #endregion

        #region Zenject Initialize
        /// <summary>
        /// Zenject calls this during injection. GetAtlas may give null, and that is why the sprite
        /// change below checks atlas first.
        /// </summary>
        [Inject]
        private void Initialize(IConfiguration configuration)
        {
            _configuration = configuration;
            atlas = _guiService.GetAtlas("HUD_ComponentsAtlas.asset", null);
        }
        #endregion

        #region Mehthods

        public override void ShowComponent(object screenData)
        {
        }

        /// <summary>
        /// The order matters: the descriptor must be cast and the buttons set up before the
        /// coroutines start, because both coroutines read loginMenuDescriptor. A descriptor of
        /// another type throws InvalidCastException at the cast.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            loginMenuDescriptor = (HDES_LoginMenu)descriptor;
            InitializationGUIComponentes();

            generalRoutine = CheckForUpdate(10f);
            StartCoroutine(generalRoutine);

            stateInfoRoutine = ReloadStateInfo(4.0f);
            StartCoroutine(stateInfoRoutine);
        }

        private void ShowUpdateQuestionPopup()
        {
        }

        private void InitializationGUIComponentes()
        {
            // Clearing the flag here is what lets HideAlert re-arm the alert, since HideAlert
            // calls this method.
            animRoutineRunning = false;
            loginMenuDescriptor.updateButton.interactable = false;
            loginMenuDescriptor.updateButton.gameObject.SetActive(false);
            // Navigation is a struct, so each assignment to a button copies it. This lets the same
            // variable be reused with new targets for the next button.
            Navigation newNavigration = new Navigation();
            newNavigration.mode = Navigation.Mode.Explicit;

            // When configuration parameters exist, login and configuration form a two-button loop,
            // and up and down from either one lead to the other.
            if (ObjectUtil.IsNotNull(_configuration.ProductModel.ConfigurationParams) && _configuration.ProductModel.ConfigurationParams.Length > 0)
            {
                newNavigration.selectOnDown = loginMenuDescriptor.configurationButton.GetComponent<Button>();
                newNavigration.selectOnUp = loginMenuDescriptor.configurationButton.GetComponent<Button>();
                loginMenuDescriptor.loginButton.navigation = newNavigration;

                newNavigration.selectOnDown = loginMenuDescriptor.loginButton.GetComponent<Button>();
                newNavigration.selectOnUp = loginMenuDescriptor.loginButton.GetComponent<Button>();
                loginMenuDescriptor.configurationButton.navigation = newNavigration;

                loginMenuDescriptor.configurationButton.gameObject.SetActive(true);
                loginMenuDescriptor.configurationButton.interactable = true;
            }
            else
            {
                // With only the login button visible, up and down both point back to itself, which
                // keeps focus on it.
                newNavigration.selectOnDown = loginMenuDescriptor.loginButton.GetComponent<Button>();
                newNavigration.selectOnUp = loginMenuDescriptor.loginButton.GetComponent<Button>();
                loginMenuDescriptor.loginButton.navigation = newNavigration;

                if (atlas != null)
                {
                    HSelectionButton.ChangeSprite(loginMenuDescriptor.loginButton.GetComponent<Button>(), BUTTON_POSITION_SPRITE.ALONE, atlas);
                }

                loginMenuDescriptor.configurationButton.gameObject.SetActive(false);
                loginMenuDescriptor.configurationButton.interactable = false;
            }

            // A duration of 0 hides the warning title immediately rather than fading it out.
            loginMenuDescriptor.warningTitle.CrossFadeAlpha(0f, 0.0f, true);
            EventSystem.current.SetSelectedGameObject(loginMenuDescriptor.loginButton.gameObject);
        }

        IEnumerator ReloadStateInfo(float timeInterval)
        {
            while (true)
            {
                try
                {
                    // Runs every 4 seconds, so external changes to UpdaterState appear in the
                    // label within about that interval.
                    loginMenuDescriptor.statusInfoDownload.text = System.Environment.GetEnvironmentVariable("UpdaterState", EnvironmentVariableTarget.User);
                }
                catch
                {
                    // The error is logged and the loop still waits and tries again, so one failure
                    // does not end the polling.
                    logger.LogError(LOG_TAG, "Environment.GetEnvironmentVariable(UpdaterState, EnvironmentVariableTarget.User)");
                }
                yield return new WaitForSeconds(timeInterval);
            }
        }

        IEnumerator CheckForUpdate(float timeInterval)
        {
            while (true)
            {
                try
                {
                    lastVersionID = System.Environment.GetEnvironmentVariable("latestVersion", EnvironmentVariableTarget.User);

                    // true.ToString() is "True", and Equals is case-sensitive. The flag must
                    // therefore be exactly "True": "true" or "TRUE" will not trigger the quit.
                    if (true.ToString().Equals(System.Environment.GetEnvironmentVariable("restartWhenReady", EnvironmentVariableTarget.User)))
                    {
                        // UserAuthorization is written before Application.Quit, so the value is
                        // stored in the user environment before the application exits.
                        System.Environment.SetEnvironmentVariable("UserAuthorization", true.ToString(), EnvironmentVariableTarget.User);
                        Application.Quit();
                    }

                    // A null value and the literal "empty" both mean no pending update. Any other
                    // value, such as "2", starts the alert.
                    if (lastVersionID != null && !lastVersionID.Equals("empty"))
                    {
                        if (!animRoutineRunning)
                        {
                            animRoutine = DisplayFlashingAlert(0.5f);
                            StartCoroutine(animRoutine);
                        }
                    }
                    else
                    {
                        if (animRoutineRunning)
                        {
                            // Reached when the update variable has been cleared while the alert is
                            // still flashing.
                            HideAlert();
                        }
                    }
                }
                catch
                {
                    logger.LogError(LOG_TAG, "Error in get/set from Environment variables");
                }
                yield return new WaitForSeconds(timeInterval);
            }
        }

        /// <summary>
        /// Shows the update button and rebuilds navigation to include it. It then blinks the
        /// warning title until HideAlert stops this coroutine.
        /// </summary>
        IEnumerator DisplayFlashingAlert(float timeInterval)
        {
            animRoutineRunning = true;
            loginMenuDescriptor.updateButton.interactable = true;
            loginMenuDescriptor.updateButton.gameObject.SetActive(true);
            Navigation newNavigration = new Navigation();
            newNavigration.mode = Navigation.Mode.Explicit;

            // Pressing down cycles login, configuration, update, login, and pressing up runs the
            // same cycle in reverse.
            if (ObjectUtil.IsNotNull(_configuration.ProductModel.ConfigurationParams) && _configuration.ProductModel.ConfigurationParams.Length > 0)
            {
                newNavigration.selectOnDown = loginMenuDescriptor.configurationButton.GetComponent<Button>();
                newNavigration.selectOnUp = loginMenuDescriptor.updateButton.GetComponent<Button>();
                loginMenuDescriptor.loginButton.navigation = newNavigration;

                newNavigration.selectOnDown = loginMenuDescriptor.updateButton.GetComponent<Button>();
                newNavigration.selectOnUp = loginMenuDescriptor.loginButton.GetComponent<Button>();
                loginMenuDescriptor.configurationButton.navigation = newNavigration;

                newNavigration.selectOnDown = loginMenuDescriptor.loginButton.GetComponent<Button>();
                newNavigration.selectOnUp = loginMenuDescriptor.configurationButton.GetComponent<Button>();
                loginMenuDescriptor.updateButton.navigation = newNavigration;
            }
            else
            {
                // Without configuration, login and update point only at each other.
                newNavigration.selectOnDown = loginMenuDescriptor.updateButton.GetComponent<Button>();
                newNavigration.selectOnUp = loginMenuDescriptor.updateButton.GetComponent<Button>();
                loginMenuDescriptor.loginButton.navigation = newNavigration;

                newNavigration.selectOnDown = loginMenuDescriptor.loginButton.GetComponent<Button>();
                newNavigration.selectOnUp = loginMenuDescriptor.loginButton.GetComponent<Button>();
                loginMenuDescriptor.updateButton.navigation = newNavigration;
            }

            float alpha = 1.0f;

            EventSystem.current.SetSelectedGameObject(loginMenuDescriptor.loginButton.gameObject);
            while (true)
            {
                this.loginMenuDescriptor.warningTitle.CrossFadeAlpha(alpha, 0.0f, true);
                yield return new WaitForSeconds(timeInterval);
                // With timeInterval 0.5 the title is visible at 0 s, hidden at 0.5 s and visible
                // again at 1 s.
                alpha = (alpha == 1f) ? 0f : 1f;
            }
        }

        private void HideAlert()
        {
            // animRoutine stays null until the first alert starts.
            if (animRoutine != null)
            {
                StopCoroutine(animRoutine);
            }

            // Re-running the setup hides and disables the update button, restores the navigation
            // without it, hides the title and clears animRoutineRunning.
            InitializationGUIComponentes();
        }
        #endregion
    }
}
