/*
 * Builds the configuration menu for the current product. For each parameter ID listed by the
 * product model, it looks the parameter up, creates a HUD element named after the parameter's
 * runtime type under the menu grid, and feeds the parameter to it. The new buttons are chained
 * with explicit keyboard navigation between the descriptor's Cancel and Accept buttons, the end
 * buttons get position sprites from the HUD atlas, and focus moves to the first one. Initialize
 * must run through injection before ShowComponent, since it sets the database, button map and
 * atlas that ShowComponent uses.
 */
using System.Collections.Generic;

using UnityEngine;

using TellaDor.Configuration ;

using Sprache;
using UnityEngine.InputModules;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zenject ;

namespace TellaDor.HUD {
	/// <summary>
	/// Component in charge of displaying the available categories at
	/// the configuration screen given a product.
	/// </summary>

	public class HCOM_Configuration : AbstractParametersHComponent {
		private IConfiguration _configuration;

		private Dictionary<string, HWidget> menuButtons;
		private bool initialized = false;
		private HDES_Configuration configurationDescriptor;
		private Atlas atlas;

		/// <summary>
		/// Returns the full type name, "TellaDor.HUD.HCOM_Configuration" for this class.
		/// </summary>
		public override string ComponentID { 
			get { 
				return GetType ().ToString () ; 
			} 
		}
		
		private UnityEngine.UI.ScrollRect _cachedUIDragScrollView;
		private void Awake () {
			this._cachedUIDragScrollView 		= this.GetComponent < UnityEngine.UI.ScrollRect >() ;
		}

		[Inject]
		private void Initialize(IConfiguration configuration){
			// The flag stops a repeated injection call from replacing the button map and database
			// already in use.
			if (!initialized) {
				this.initialized                = true;
				this._configuration 			= configuration;
				this._configDB 					= _configuration.ConfigurationParametersDB;
				this.menuButtons 				= new Dictionary<string, HWidget>();

				this.atlas  					= _guiService.GetAtlas("HUD_ComponentsAtlas.asset", null);
			}
		}


		/// <summary>
		/// The cast throws InvalidCastException unless the descriptor is an HDES_Configuration.
		/// Layout is applied here once and again after the buttons are built.
		/// </summary>
		public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor) {
			base.InitializeComponent (screen, descriptor);

			this.configurationDescriptor     = (HDES_Configuration)descriptor;
			this.MenuGrid                          	= this.configurationDescriptor.GridGameObject;
			this.MenuGrid.SetLayoutHorizontal ();
			this.MenuGrid.SetLayoutVertical ();			
		}

		public override void ShowComponent (object screenData) {

			try {
				string[] configParams 	= this._configuration.ProductModel.ConfigurationParams;

				HWidget lastHWidget = null ;
				HWidget firstHWidget = null ;

				Button firstButton = null;
				Button lastButton = null;
				menuButtons.Clear();

				if (configParams != null) {	
					for (int i = 0; i < configParams.Length; i++) {
						ConfigurationParam param 	= this._configDB.GetParamByID(configParams[i]);
						// The element is requested by the parameter's full runtime type name, so
						// different parameter classes can get different widgets.
						var menuButton 				= this._guiService.CreateHUDElement(param.GetType().ToString(),this.MenuGrid.gameObject);
						menuButton.ParentComponent 	= this;

						if (firstButton == null) {
							firstButton = menuButton.GetComponent <Button> ();
						}

						// Builds the chain Cancel, first, ..., last, Accept. With parameters A, B
						// and C: Cancel goes down to A; A goes up to Cancel and down to B; B goes
						// up to A and down to C; C goes up to B and down to Accept; Accept goes up
						// to C. Each step keeps the neighbour's other link unchanged.
						if (firstHWidget == null) {
							firstHWidget = menuButton;
							Navigation currentNavigation1 = new Navigation();
							currentNavigation1.mode = Navigation.Mode.Explicit;
							currentNavigation1.selectOnDown = (Selectable)menuButton.GetComponent<Button>();
							currentNavigation1.selectOnUp = configurationDescriptor.CancelButton.navigation.selectOnUp;
							configurationDescriptor.CancelButton.navigation = currentNavigation1;

							// Navigation is a struct, so the assignment above copied it, and
							// reusing the variable for the first button leaves Cancel's settings
							// intact.
							currentNavigation1.selectOnDown = null;
							currentNavigation1.selectOnUp = configurationDescriptor.CancelButton;

							menuButton.GetComponent<Button>().navigation = currentNavigation1;
							menuButton.KeyNavegation = currentNavigation1;
						} else {
							// Points the previous button down to this one while keeping its up
							// link, and gives this one an up link to the previous button. Its down
							// link stays null until the next button or the closing step fills it.
							Navigation currentNavigation = new Navigation();
							currentNavigation.mode = Navigation.Mode.Explicit;
							currentNavigation.selectOnDown = (Selectable)menuButton.GetComponent<Button>();
							currentNavigation.selectOnUp = lastHWidget.GetComponent<Button>().navigation.selectOnUp;
							lastHWidget.GetComponent<Button>().navigation = currentNavigation;
							lastHWidget.KeyNavegation = currentNavigation;

							Navigation currentNavigation2 = new Navigation();
							currentNavigation2.mode = Navigation.Mode.Explicit;
							currentNavigation2.selectOnDown = null;
							currentNavigation2.selectOnUp = (Selectable)lastHWidget.GetComponent<Button>();
							menuButton.GetComponent<Button>().navigation = currentNavigation2;
							menuButton.KeyNavegation = currentNavigation2;	
						}
						
						menuButton.ApplyData (param);

						lastButton = menuButton.GetComponent <Button> ();
						lastHWidget = menuButton;

						// Add throws ArgumentException if two parameters share a key, and that
						// exception is not one the handler below catches.
						menuButtons.Add(param.key, menuButton);
					}
				}

				// Closes the chain: the last button goes down to Accept, and Accept's up link
				// returns to the last button while its down link is kept.
				if (lastHWidget != null) {
					Navigation currentNavigation = new Navigation ();
					currentNavigation.mode = Navigation.Mode.Explicit;
					currentNavigation.selectOnDown = configurationDescriptor.AcceptButton;
					currentNavigation.selectOnUp = lastHWidget.GetComponent<Button> ().navigation.selectOnUp;
					lastHWidget.GetComponent<Button> ().navigation = currentNavigation;
					lastHWidget.KeyNavegation = currentNavigation;

					currentNavigation.selectOnDown = configurationDescriptor.AcceptButton.navigation.selectOnDown;
					currentNavigation.selectOnUp = lastHWidget.GetComponent<Button> ();
					configurationDescriptor.AcceptButton.navigation = currentNavigation;
				}

				// A single parameter gets the ALONE sprite; otherwise the first button gets FIRST.
				// The last button gets LAST only when it differs from the first, and middle
				// buttons keep their sprite. Nothing changes when the atlas was not found.
				if (firstButton != null && atlas != null) {
					Button button = firstButton.GetComponent <Button> ();
					if (configParams.Length > 1) {
						HSelectionButton.ChangeSprite (button, BUTTON_POSITION_SPRITE.FIRST, atlas);
					} else {
						HSelectionButton.ChangeSprite (button, BUTTON_POSITION_SPRITE.ALONE, atlas);
					}
				}

				if (lastButton != null && atlas != null) {
					Button button = lastButton.GetComponent <Button> ();
					if (lastButton != firstButton) {
						HSelectionButton.ChangeSprite (button, BUTTON_POSITION_SPRITE.LAST, atlas);
					}
				}
				
				this.MenuGrid.SetLayoutHorizontal ();
				this.MenuGrid.SetLayoutVertical ();	

				// With no parameters, focus goes straight to Accept.
				if (firstHWidget != null) {
					EventSystem.current.SetSelectedGameObject (firstHWidget.gameObject);
				} else {
					EventSystem.current.SetSelectedGameObject (configurationDescriptor.AcceptButton.gameObject);
				}

			 } catch(KeyNotFoundException e) {
				// Any KeyNotFoundException raised while building ends the loop and moves focus to
				// Accept; buttons already created stay in the grid.
				logger.LogError (typeof(IConfiguration).ToString (), "Product without label for configuration parameters. " + e);
			
				EventSystem.current.SetSelectedGameObject (configurationDescriptor.AcceptButton.gameObject);
			}

		}
	}
}
