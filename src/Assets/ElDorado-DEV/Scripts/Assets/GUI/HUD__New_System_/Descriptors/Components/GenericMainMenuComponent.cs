/*
 * Declares an empty class marked obsolete, so using it only yields a compiler warning.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    [System.ObsoleteAttribute("Not used core 2.0", false)]
	public class GenericMainMenuComponent  {
	}
}
