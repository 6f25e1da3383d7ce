/*
 * A SimplePopup that hides its separator when the popup data has a null or empty title. It then
 * defers to the base Show.
 */
using System;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Input;
using Zenject;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public class COM_Popup : SimplePopup
{
   public GameObject separator;
        
    public override void Show(IPopupData data)
    {        
        // Only the hide case is handled here, and a titled popup leaves the separator in whatever
        // state it already has.
        if(string.IsNullOrEmpty(data.title))
        {            
            HUDTools.SetActive(separator, false);
        }
      base.Show(data);
    }

   public override void Show(IPopupData data, System.Func<string, bool> callback)
   {
      if (string.IsNullOrEmpty(data.title))
      {
         HUDTools.SetActive(separator, false);
      }
      base.Show(data, callback);
   }
}
