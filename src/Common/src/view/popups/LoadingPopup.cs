/*
 * A popup panel that only shows a title and a message, and hides the title label when the title is
 * null or empty. The callback is ignored, and Close, GoBack and GoFront do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using TellaDor.Services;

using TellaDor.Tools;

namespace TellaDor.HUD
{
	public class LoadingPopup : MonoBehaviour, IPopupPanel 
	{
		public Text						titleLabel;
		public Text						messageLabel;

		public IGUIService				guiManager { get; set; }
		
		public virtual void Show( IPopupData data )
		{
			Show(data, null);
		}
		
		public virtual void Show( IPopupData data, Func<string, bool> callback )
		{
			this.titleLabel.text = data.title;
			HUDTools.SetActive( this.titleLabel.gameObject, !string.IsNullOrEmpty(data.title) );
			this.messageLabel.text = data.message;
		}
		
		public virtual void Close() {}


		public void GoBack()	{}
		public void GoFront()	{}
		
		/// <summary>
		/// Selection lands on the panel itself, since it has no buttons.
		/// </summary>
		public GameObject firtSelectedObject { get { return gameObject; } }
	}
}
