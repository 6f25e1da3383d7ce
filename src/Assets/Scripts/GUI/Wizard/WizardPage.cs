/*
 * A wizard step whose Enabled state is the GameObject's own active flag; setting it also raises
 * OnWizardPageActivation with the new state. Validate lets leaving the page go ahead with an empty
 * message unless a subclass overrides it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TrainingManager.UI
{
    [Serializable]
    public class WizardPageActivation : UnityEvent<bool> { }

    public class WizardPage : MonoBehaviour
    {
        [SerializeField]
        public WizardPageActivation OnWizardPageActivation;

        public bool Enabled
        {
            get
            {
                // activeSelf ignores parent objects, so a page can report enabled while a parent
                // is hidden.
                return gameObject.activeSelf;
            }
            set
            {
                gameObject.SetActive(value);

                if (OnWizardPageActivation != null)
                    OnWizardPageActivation.Invoke(value);
            }
        }

        public virtual bool Validate(out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }
    }
}
