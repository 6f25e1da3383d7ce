/*
 * Moves through Pages one at a time with Previous and Next buttons. Awake wires and hides the
 * buttons and raises OnAwake. Activate shows the buttons and enables only the page at the current
 * index. Moving forward, by the button or by Advance, first validates the current page and raises
 * OnValidationError with its message if that fails; moving back never validates. After each move,
 * CheckAvailability updates the buttons.
 */
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    [Serializable]
    public class ValidationError : UnityEvent<string> { }

    [Serializable]
    public class AwakeEvent : UnityEvent { }

    public class WizardPagesController : MonoBehaviour
    {
        [FormerlySerializedAs("previous")]
        public Button PreviousButton;

        [FormerlySerializedAs("next")]
        public Button NextButton;

        [FormerlySerializedAs("pages")]
        public WizardPage[] Pages;

        [SerializeField]
        [FormerlySerializedAs("validationErrorEvent")]
        public ValidationError OnValidationError;

        [FormerlySerializedAs("awakeEvent")]
        [SerializeField]
        public AwakeEvent OnAwake;

        public GameObject SummaryPanel;

        /// <summary>
        /// The index stays within 0 to Pages.Length - 1 because each move checks its bound first.
        /// </summary>
        private int _currentPageIndex = 0;

        /// <summary>
        /// Activate must run before Advance or Next, since both call Validate on this field.
        /// </summary>
        private WizardPage _currentWizardPage;

        [Inject]
        private ITrainingManagerEditorGlobalService _trainingManagerGlobalService;

        private TrainingManagerEditorGlobalService _tmGlobal ;

        public void Activate()
        {

            PreviousButton.gameObject.SetActive(true);
            NextButton.gameObject.SetActive(true);

            // Example: with 3 pages at index 0, Next is interactable (1 < 3) and Previous is not.
            NextButton.interactable = (_currentPageIndex + 1 < Pages.Length);
            PreviousButton.interactable = (_currentPageIndex > 0);

            _currentWizardPage = Pages[_currentPageIndex];
            // Unlike CheckAvailability, this keeps Next visible, though not interactable, on the
            // last page.
            for (int i = 0; i < Pages.Length; i++) Pages[i].Enabled = (_currentPageIndex == i);
        }

        void Awake()
        {
            PreviousButton.onClick.AddListener(HandlePreviousButtonOnClick);
            NextButton.onClick.AddListener(HandleNextButtonOnClick);

            PreviousButton.gameObject.SetActive(false);
            NextButton.gameObject.SetActive(false);

            _tmGlobal = _trainingManagerGlobalService as TrainingManagerEditorGlobalService;

            if (OnAwake != null)
                OnAwake.Invoke();

        }

        /// <summary>
        /// This does the same work as a Next click, so that a page or an event can move the wizard
        /// forward from code.
        /// </summary>
        public void Advance()
        {
            if (this._currentPageIndex + 1 < Pages.Length)
            {
                string errorMessage;

                if (!_currentWizardPage.Validate(out errorMessage))
                {
                    if (OnValidationError != null)
                        OnValidationError.Invoke(errorMessage);
                    return;
                }

                if (_currentWizardPage != null)
                    this._currentWizardPage.Enabled = false;

                // The pre-increment moves the index before the lookup; for example, index 1
                // becomes 2, and Pages[2] is shown.
                _currentWizardPage = Pages[++this._currentPageIndex];
                _currentWizardPage.Enabled = true;
                CheckAvailability();
                ShowSummary();
            }
        }

        private void HandleNextButtonOnClick()
        {
            if (_currentPageIndex + 1 < Pages.Length)
            {
                string errorMessage;

                if (!_currentWizardPage.Validate(out errorMessage))
                {
                    if (OnValidationError != null)
                        OnValidationError.Invoke(errorMessage);
                    return;
                }

                if (_currentWizardPage != null)
                    this._currentWizardPage.Enabled = false;

                _currentWizardPage = Pages[++this._currentPageIndex];
                _currentWizardPage.Enabled = true;
                CheckAvailability();
                ShowSummary();
            }
        }

        private void HandlePreviousButtonOnClick()
        {
            if (_currentPageIndex > 0)
            {

                if (_currentWizardPage != null)
                    _currentWizardPage.Enabled = false;
                // The pre-decrement moves the index back before the lookup, mirroring the forward
                // step.
                _currentWizardPage = Pages[--_currentPageIndex];
                _currentWizardPage.Enabled = true;
                CheckAvailability();
                ShowSummary();
            }
        }

        private void CheckAvailability()
        {
            NextButton.interactable = (_currentPageIndex + 1 < Pages.Length);
            // Next is hidden, not only disabled, on the last page; for example, with 3 pages at
            // index 2, 3 < 3 is false.
            NextButton.gameObject.SetActive(NextButton.interactable);
            PreviousButton.interactable = (_currentPageIndex > 0);
        }

        private void ShowSummary()
        {
        }

    }
}
