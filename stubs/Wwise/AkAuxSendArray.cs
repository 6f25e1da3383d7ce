// Stand-in for Wwise's AkAuxSendArray: the list of (aux bus id, send level) pairs given to SetGameObjectAuxSendValues.
using System.Collections.Generic;

public class AkAuxSendValue
{
    public uint auxBusID;
    public float fControlValue;
}

public class AkAuxSendArray
{
    readonly List<AkAuxSendValue> values = new List<AkAuxSendValue>();

    public AkAuxSendValue this[int index] => values[index];

    public bool Add(uint in_AuxBusID, float in_fValue)
    {
        foreach (var v in values)
        {
            if (v.auxBusID == in_AuxBusID)
            {
                v.fControlValue = in_fValue;
                return true;
            }
        }
        values.Add(new AkAuxSendValue { auxBusID = in_AuxBusID, fControlValue = in_fValue });
        return true;
    }

    public int Count() => values.Count;
}
