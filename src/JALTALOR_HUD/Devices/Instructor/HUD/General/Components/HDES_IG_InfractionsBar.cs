/*
 * Holds two parallel displays, one for infractions and one for errors, each made of an array of
 * bar images and one counter text.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_IG_InfractionsBar : AbstractHComponentDescriptor
    {
        public Image[] infractionBars;
        public Text counterInfraction;

        public Image[] errorBars;
        public Text counterError;
    }
}
