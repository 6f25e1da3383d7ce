/*
 * Builds the row of digit buttons for entering a CPF number each time the component is shown, with
 * the digit count taken from the product configuration. InitializeComponent keeps the screen and
 * descriptor, because ShowComponent only receives screen data. ShowComponent starts the
 * PopulateScreen coroutine, which clears the old digits, waits a frame, and creates one prefab
 * instance per digit. It registers each button widget in hudElements and hands the help group and
 * the confirm event name to the last digit. After a second frame wait it forces the grid layout
 * and selects the first digit.
 */
using System.Collections;
using Sirenix.OdinInspector;
using TellaDor.Configuration;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_DinamicCpfDigits : HCOM_CPFDigits
    {
        [Inject]
        IConfiguration _configuration;
        /// <summary>
        /// Kept here because PopulateScreen needs the screen and descriptor later, and
        /// ShowComponent has no access to them.
        /// </summary>
        IHScreen _screen;
        IHComponentDescriptor _descriptor;
        
        public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent (screen, descriptor);
            _screen = screen;
            _descriptor = descriptor;
        }
        
        public override void ShowComponent(object screenData)
        {
            // StartCoroutine runs PopulateScreen up to its first yield at once, so the old digits
            // are removed before base.ShowComponent runs; the new digits are added later.
            StartCoroutine (PopulateScreen(_screen, _descriptor));
            base.ShowComponent(screenData);
        }

        IEnumerator PopulateScreen(IHScreen screen, IHComponentDescriptor descriptor)
        {
            var grid = _descriptorCpfDigits.grid.transform;
            if (grid.childCount > 0) {
                // Counting down from the last index keeps each GetChild(i) in range even if a
                // destroy detaches the child from the grid immediately.
                for (var i = grid.childCount - 1; i >= 0; i--) {
                    HUDTools.Destroy(grid.GetChild(i).gameObject);
                }
            }

            // Lets the removals finish before new digits are added under the same grid.
            yield return new WaitForEndOfFrame ();
           
            _descriptorCpfDigits = descriptor as HDES_CPFDigits;

            if(_descriptorCpfDigits == null)
            {
                logger.Log("CPFDigits Descriptor is null");
                yield break;
            }
            
            // The help group starts hidden; only the last digit receives a reference to it, as
            // okInformation.
            _descriptorCpfDigits.infoHelpGroup.GetComponent<CanvasGroup> ().alpha = 0;
            
            // Loop indices are 1-based. For example, 11 gives Digit_1 to Digit_11, with i == 1 as
            // the first and i == 11 as the last. A count of zero or less creates nothing, so
            // firstButton stays null and the selection below is skipped.
            var digitsCount = _configuration.ProductModel.CPFDigits;
            Button firstButton = null;
            
            for (int i = 1; i <= digitsCount; i++)
            {
                // If the prefab cannot be loaded, that index gets no digit, and firstButton or the
                // last-digit setup may never be assigned.
                GameObject cpfDigitPrefab = Resources.Load<GameObject>("CPFDigit");
                if(cpfDigitPrefab != null && _descriptorCpfDigits != null)
                {
                    GameObject digit = HUDTools.AddChild(_descriptorCpfDigits.grid.gameObject, cpfDigitPrefab);
                    digit.name = "Digit_" + i;

                    // The prefab must have a child named "Button" carrying an HWidget and a
                    // Button, and the last one also needs an HUD_E_CPFDigit.
                    var button = digit.transform.Find("Button").gameObject;
                    var widget = button.GetComponent<HWidget>();
                    var btn = button.GetComponent<Button>();
                    if (i == 1)
                    {
                        firstButton = btn;
                    }
                    
                    // Adding the widget to hudElements makes it one of this component's HUD
                    // elements, with this component as its parent.
                    widget.ParentComponent = this;
                    hudElements.Add(widget);

                    // Only the final digit is flagged as last, and only then is the confirm-read
                    // event name copied from the descriptor.
                    if(i == digitsCount)
                    {
                        HUD_E_CPFDigit _component = button.GetComponent<HUD_E_CPFDigit>();
                        _component.okInformation = _descriptorCpfDigits.infoHelpGroup;
                        _component.lastDigit = true;

                        _fsmCpfReadEvent = _descriptorCpfDigits.CPFConfirmReadEventName;
                    }
                }                         
            }
            
            // Waits for the new children to exist before forcing the layout and moving the
            // selection.
            yield return new WaitForEndOfFrame ();
            
            if (firstButton != null)
            {
                // The first digit becomes the screen's first selectable and gets focus, so input
                // starts at digit one.
                screen.firstSelectableObject = firstButton.gameObject;
                _descriptorCpfDigits.grid.SetLayoutHorizontal ();
                _descriptorCpfDigits.grid.SetLayoutVertical ();
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
            }
        }
    }
}
