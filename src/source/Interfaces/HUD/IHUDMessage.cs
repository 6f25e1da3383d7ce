using UnityEngine;

namespace TellaDor.HUD
{
	/// <summary>
	/// All four members are read-write, so a message returned by a factory can still be changed
	/// afterwards.
	/// </summary>
	public interface IHUDMessage
	{
		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		string message { get; set; }
		
		/// <summary>
		/// Gets or sets the atlas.
		/// </summary>
		/// <value>The atlas.</value>
		string atlas { get; set; }
		
		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		/// <value>The icon.</value>
		string icon { get; set; }
		
		/// <summary>
		/// Gets or sets the hide at.
		/// </summary>
		/// <value>The hide at.</value>
		float hideAt { get; set; }
		
	}
}
