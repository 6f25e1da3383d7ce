using System.Collections.Generic;
using System.Linq;

// Please edit the variable flankedSignals with your input requirements (list of int).

// Supported filter methods:
// GetButton, GetButtonUp
public class FlankFilter : InputServiceDecorator
{
    /// <summary>
    /// Each listed action behaves as a toggle. Every press seen by GetButtonDown flips its stored
    /// state, and GetButton returns that state instead of the live button. An id listed twice would
    /// make Add throw in InitDictionary.
    /// </summary>
    readonly int[] flankedSignals = 
    {
        30, //ESCAPE
        8,  //LUZPOS
        9,  //LUZCRUCE
        10, //LUZLARGA
        14, //RAFAGA
        13, //GP BALIZAS
        11, //FOGDEL
        12, //FOGTRAS
        7,  //CLAXON
        29, //FREN MANO
        64, //FORWARD GEAR
        65, //REVERSE GEAR
        67, //GEARSW_M
        66, //GEARLOCK
        249, //HORQ_INCUP
        251, //HORQ_INCDW
        250, //HORQ_EXT
        264, //PRESION BALDE
        265, //OUTRIGERS
        301, //SOCRATES_MANUAL_DT
        302, //SOCRATES_MANUAL_KOBELCO
        386, //TURTLE
        387, //RABBIT
        400, //HIGH_GAS
        401, //LOW_GAS
        397, //ENGINE_MODE_ECO
        399, //ENGINE_POWER_MODE
        408, //SECONDARY
        406, //BLOQ_EJES
        407, //BLOQ_AGUI
        416, //PARADA
        426, //WA_BRAKE
        414, //PTO
        394, //SOCRATES_MANUAL_VOLVO
    };
    /// <summary>
    /// These ids start toggled on, and every other listed id starts off.
    /// </summary>
    readonly int[] invertedDefaultFlankedValue = { 64, 65 };

    Dictionary<int, bool> flankedDict;
    private const bool DEFAULT_FLANKED_VALUE = false;

    public override void Initialize()
    {
        InitDictionary();
        base.Initialize();
    }

    public override void Dispose()
    {
        flankedDict.Clear();
    }
    
    public override bool GetButton(int actionId)
    {
        if (ObjectUtil.IsNotNull(flankedDict) && flankedDict.ContainsKey(actionId))
        {
            return flankedDict[actionId];
        }

        return base.GetButton(actionId);
    }
    
    public override bool GetButtonUp(int actionId)
    {
        if (flankedDict.ContainsKey(actionId))
        {
            // A release counts only while the toggle is off. Releasing the press that switched it
            // on is therefore hidden.
            return !flankedDict[actionId] && base.GetButtonUp(actionId);
        }
        return base.GetButtonUp(actionId);
    }

    public override void Tick()
    {
        // Nothing flips until the wrapped service is ready, so presses made before then are not
        // counted.
        if (decoratedService.IsServiceReady == false)
        {
            return;
        }
        
        foreach (int flankedSignal in flankedSignals)
        {
            if (IsFlankDetectedInSignal(flankedSignal))
            {
                InvertValue(flankedSignal);
            }
        }
    }

    bool IsFlankDetectedInSignal(int actionId)
    {
        // The flank is the rising edge reported by GetButtonDown through the decorator chain.
        return GetButtonDown(actionId);
    }

    void InvertValue(int actionId)
    {
        bool value = !flankedDict[actionId];

        flankedDict[actionId] = value;
    }

    void InitDictionary()
    {
        flankedDict = new Dictionary<int, bool>(flankedSignals.Length);
        foreach (int flankedSignal in flankedSignals)
        {
            bool value = DEFAULT_FLANKED_VALUE || invertedDefaultFlankedValue.Contains(flankedSignal);
            flankedDict.Add(flankedSignal, value);
        }
    }
}
