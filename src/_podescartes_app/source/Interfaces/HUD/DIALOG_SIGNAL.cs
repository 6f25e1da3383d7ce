/*
 * Two dialog outcomes, CANCEL (0) and ACCEPT (1), using default enum numbering.
 */
using UnityEngine;
namespace TellaDor.HUD
{
	public enum DIALOG_SIGNAL{
		CANCEL,
		ACCEPT
	}
}
