/*
 * A popup panel that shows a message by looking data.message up as a key in the injected
 * localization service. It then immediately calls any callback with an empty string and ignores
 * the result. Closing and stacking do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;

using TellaDor.Tools;

namespace TellaDor.HUD
{
	public class LoginBioPopupPanel : MonoBehaviour, IPopupPanel 
	{
		public Text						messageLabel;

		[Inject]
		ILocalizationService _localization;

		public IGUIService				guiManager { get; set; }
		
		public virtual void Show( IPopupData data )
		{
			Show(data, null);
		}
		
		public virtual void Show( IPopupData data, Func<string, bool> callback )
		{
			this.messageLabel.text 	= this._localization.Get(data.message);
			
			if (callback != null)
			{
				callback(string.Empty);
			}
		}
		
		public virtual void Close() {}
		
		// IStackable implementation
		public void GoBack() 		{}
		public void GoFront() 		{}

		public GameObject firtSelectedObject { get { return gameObject; } }
	}
}
