/*
 * Declares a popup class that adds nothing to LoginBioPopupPanel and inherits all of its behavior.
 */
using SimuCore.HUD;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class COM_LoginBioPopup : TellaDor.HUD.LoginBioPopupPanel
{
}
