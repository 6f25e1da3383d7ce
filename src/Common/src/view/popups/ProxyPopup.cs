/*
 * A popup panel that postpones creating its real panel. On first access through popupPanel or
 * Show, it asks the GUI service to instantiate the named prefab, takes the prefab's IPopupPanel
 * component, hands it the GUI service, and forwards calls to it. Close forwards to the real panel,
 * destroys its GameObject and clears the reference, so a later Show builds a new one.
 */
using System;
using UnityEngine;
using TellaDor.Services;

namespace TellaDor.HUD
{
	public class ProxyPopup : IPopupPanel 
	{
		public IGUIService		guiManager { get; set; }

		private IPopupPanel		m_popupPanel;
		public IPopupPanel popupPanel
		{
			get
			{
				if(m_popupPanel == null)
				{
					CreatePopup(prefabName);
				}
				return m_popupPanel;
			}

			private set 
			{
				m_popupPanel = value; 
			}
		}

		private string prefabName;

		public ProxyPopup(IGUIService guiManager, string prefabName)
		{
			this.guiManager	= guiManager;
			this.prefabName = prefabName;
		}
		
		public void Show( IPopupData data )
		{
			if(popupPanel == null)
			{
				popupPanel = CreatePopup(prefabName);
			}

			popupPanel.Show(data);
		
		}
		public void Show( IPopupData data, Func<string, bool> callback )
		{
			if(popupPanel == null)
			{
				popupPanel = CreatePopup(prefabName);
			}

			popupPanel.Show(data, callback);
		}
		
		public void Close()
		{
			if (popupPanel != null)
				popupPanel.Close();

			HUDTools.DestroyImmediate(((MonoBehaviour)popupPanel).gameObject);

			popupPanel = null;
		}
		
		/// <summary>
		/// GoBack and GoFront read the field rather than the property, so they do nothing before
		/// the panel exists instead of creating it.
		/// </summary>
		public void GoBack()
		{
			if (m_popupPanel != null)
				m_popupPanel.GoBack();
		}
		
		public void GoFront()
		{
			if (m_popupPanel != null)
				m_popupPanel.GoFront();
		}
		
		public GameObject firtSelectedObject { get{ return popupPanel.firtSelectedObject; } }
		
		protected IPopupPanel CreatePopup(string prefabName)
		{
			IPopupPanel popupPanel 			= (IPopupPanel) guiManager.CreatePrefab(prefabName).GetComponent(typeof(IPopupPanel));
			popupPanel.guiManager 			= guiManager;
			this.popupPanel 				= popupPanel;
			
			return popupPanel;
		}
	}
}
