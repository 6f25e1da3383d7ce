using UnityEngine;

namespace TellaDor.HUD.DataObject
{
    /// <summary>
    /// Screen data of the CPF (personal id number) form: whose CPF is asked (a student or an instructor, for the
    /// form's title), the PlayMaker event sent when it is confirmed and the FSM string variable that receives it.
    /// </summary>
    public class CPFScreenData : ScriptableObject
    {
        public string CpfReadFsmEventName;

        public string CpfStringContainer;

        public bool IsStudent;
    }
}
