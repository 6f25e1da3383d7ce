/*
 * Describes a popup: title, message, icon and atlas, a button bitmask, the signal names sent by
 * accept and cancel, timing values for automatic closing, and monitor-placement flags. Although it
 * is a ScriptableObject, it is built with ordinary constructors that chain down to the
 * parameterless one. That is why both signals start as ACCEPT and CANCEL before any overload
 * replaces them. Overloads without a title either leave it null or, for those that take signal
 * names, set it to an empty string.
 */
using UnityEngine;

namespace TellaDor.HUD
{
	public class PopUpData : ScriptableObject, IPopupData
	{
		/// <summary>
		/// SimplePopup parses these names into DIALOG_SIGNAL values with Enum.Parse, so they must
		/// match that enum's member names.
		/// </summary>
		public const string POPUP_ACCEPT 	= "ACCEPT";
		public const string POPUP_CANCEL 	= "CANCEL";

		public virtual string title
		{
			get;
			set;
		}
		
		/// <summary>
		/// A bitmask: SimplePopup shows the accept button when bit 1 is set and the cancel button
		/// when bit 2 is set, so 3 shows both and 0 shows neither.
		/// </summary>
		public int buttons 
		{
			get;set;
		}
		
		public virtual string message
		{
			get;
			set;
		}

		public string atlas
		{
			get;
			set;
		}

		public string icon
		{
			get;
			set;
		}
		
		public string acceptButtonSignal
		{
			get;set;
		}
		
		public string cancelButtonSignal
		{
			get;set;
		}

		public bool ShowInVR
		{
			get;
			set;
		}

		/// <summary>
		/// Seconds before SimplePopup acts on its own; a value above zero fires the accept button's
		/// signal after that delay.
		/// </summary>
		protected float	m_closeAt;
		public float closeAt 
		{
			get{ return m_closeAt; }
			set{ m_closeAt = value; }
		}

		protected bool m_autoClose;
		public bool autoClose 
		{
			get{ return m_autoClose; }
			set{ m_autoClose = value; }
		}
		
		/// <summary>
		/// Defaults to true, as does defaultMonitor; the other flags and numbers start at false or
		/// zero.
		/// </summary>
		protected bool 	m_hideScreenOnShow = true;
		public bool hideScreenOnShow
		{
			get{ return m_hideScreenOnShow; }
			set{ m_hideScreenOnShow = value; }
		}

		protected int 	m_numMonitorContainer;
		public int numMonitorContainer
		{
			get{ return m_numMonitorContainer; }
			set{ m_numMonitorContainer = value; }
		}

		protected bool 	m_defaultMonitor = true;
		public bool defaultMonitor
		{
			get{ return m_defaultMonitor; }
			set{ m_defaultMonitor = value; }
		}

		public PopUpData()
		{
			acceptButtonSignal = POPUP_ACCEPT;
			cancelButtonSignal = POPUP_CANCEL;
		}

		public PopUpData(string message) : this ()
		{
			this.message = message;
		}

		public PopUpData(int buttons, string message) : this()
		{
			this.buttons = buttons;
			this.message = message;
		}
		
		public PopUpData(int buttons, string message, float closeAt) : this (buttons, message)
		{
			this.closeAt = closeAt;
		}

		public PopUpData(string title, int buttons, string message) : this (buttons, message)
		{
			this.title = title;
		}

		public PopUpData(string title, int buttons, string message, string acceptButtonSignal, string cancelButtonSignal) : this(title, buttons, message)
		{
			this.acceptButtonSignal = acceptButtonSignal;
			this.cancelButtonSignal = cancelButtonSignal;
		}
		
		public PopUpData(string title, int buttons, string message, string acceptButtonSignal, string cancelButtonSignal, float closeAt) : this(title, buttons, message, acceptButtonSignal, cancelButtonSignal)
		{
			this.closeAt = closeAt;
		}

		public PopUpData(int buttons, string message, string acceptButtonSignal, string cancelButtonSignal) : this(string.Empty, buttons, message, acceptButtonSignal, cancelButtonSignal)
		{	
		}
		
		public PopUpData(int buttons, string message, string acceptButtonSignal, string cancelButtonSignal, float closeAt) : this(string.Empty, buttons, message, acceptButtonSignal, cancelButtonSignal)
		{	
			this.closeAt = closeAt;
		}

		public PopUpData(string title, int buttons, string message, string atlas, string icon, string acceptButtonSignal, string cancelButtonSignal) : this (title, buttons, message, acceptButtonSignal, cancelButtonSignal)
		{
			this.atlas = atlas;
			this.icon = icon;
		}

		public PopUpData(string title, int buttons, string message, string atlas, string icon, string acceptButtonSignal, string cancelButtonSignal, float closeAt) : this (title, buttons, message, atlas, icon, acceptButtonSignal, cancelButtonSignal)
		{
			this.closeAt = closeAt;
		}
	}
}
