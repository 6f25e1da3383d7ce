/*
 * Wraps an input service and rewrites chosen action ids. fakedSignals always read pressed,
 * flankedSignals flip a stored on/off state on each press, the three light ids form a cycle
 * stepped by actions 120 and 121, and invertedSignals are negated. Tick refreshes those states
 * while the wrapped service is ready. GetButton checks the lists in that order, so an id in two
 * lists gets the first rule.
 */
using System.Collections.Generic;
using System.Linq;


public class PIFilter : InputServiceDecorator
{
    // Put signal id's in boxes to implement more flags.

    //Faked
    readonly int[] fakedSignals =
    {
        32     // ENTER
    };

    //Inverted
    readonly int[] invertedSignals =
    {
        30     //Escape
    };

    // Special treatment
    readonly int[] flankedSignals =
    {
        11,    //FOGDEL
        12,    //FOGTRAS
        7,     //CLAXON
        29     //Handbrake
    };

    //Cycle buttons
    readonly int[] lightSignals =
    {
        8,  //LUZPOS
        9,  //LUZCRUCE
        10 //LUZLARGA
    };

    Dictionary<int, bool> flankedDict;
    Dictionary<int, bool> lightsDict;
    private bool canChange = true;

    public override void Initialize()
    {
        InitDictionaries();
        base.Initialize();
    }

    public override void Tick()
    {
        if (decoratedService.IsServiceReady == false)
        {
            return;
        }
        
        foreach (int flankedSignal in flankedSignals)
        {
            // A press edge flips the stored state, so one press turns it on and the next turns it
            // off; releases are ignored.
            if (IsFlankDetectedInSignal(flankedSignal))
            {
                InvertValue(flankedSignal);
            }
        }

        CheckLights();

        // FlankHandbrake reads through this class's GetAxis, so if the handbrake action id is in
        // flankedSignals, it sees the stored state rather than the wrapped axis.
        FlankHandbrake();
    }
    public override void Dispose()
    {
        flankedDict.Clear();
    }
    public override bool GetButton(int actionId)
    {
        //FAKED
        if (fakedSignals.Contains(actionId))
        {
            return true;
        }

        //FLANKED
        if (flankedSignals.Contains(actionId))
        {
            return flankedDict[actionId];
        }

        //LIGHTS
        if (lightSignals.Contains(actionId))
        {
            return lightsDict[actionId];
        }

        //INVERTED
        if (invertedSignals.Contains(actionId))
        {
            return !base.GetButton(actionId);
        }

        return base.GetButton(actionId);
    }

    public override float GetAxis(int actionId)
    {
        // Toggled ids read as 1 or 0, so callers asking for an axis also see the stored state.
        if (flankedSignals.Contains(actionId))
        {
            return flankedDict[actionId] ? 1 : 0;
        }

        return base.GetAxis(actionId);
    }

    void InitDictionaries()
    {
        flankedDict = new Dictionary<int, bool>(flankedSignals.Length);
        foreach (int flankedSignal in flankedSignals)
        {
            flankedDict.Add(flankedSignal, false);
        }

        lightsDict = new Dictionary<int, bool> { };
        foreach (int lightSignal in lightSignals)
        {
            lightsDict.Add(lightSignal, false);
        }

    }

    bool IsFlankDetectedInSignal(int actionId)
    {
        return GetButtonDown(actionId); 
    }

    void InvertValue(int actionId)
    {
        bool value = !flankedDict[actionId];

        flankedDict[actionId] = value;
    }


    /// <summary>
    /// Take care of handbrake lock and unlock
    /// </summary>
    void FlankHandbrake()
    {
        // Turns the stored handbrake state on once per rise above 0.5: canChange stays false until
        // the axis drops below 0.5, and this method never turns the state off.
        if (GetAxis(RewiredActions.Vehicle_Handbrake) > 0.5f && canChange)
        {
            flankedDict[RewiredActions.Vehicle_Handbrake] = true;
            canChange = false;
        }
        if(GetAxis(RewiredActions.Vehicle_Handbrake) < 0.5f)
        {
            canChange = true;
        }
    }


    /// <summary>
    /// Takes care of lights cycle
    /// </summary>
    void CheckLights()
    {
        if (GetButtonDown(121))
        {
            SetPreviousLight();
        }


        if (GetButtonDown(120))
        {
            SetNextLight();          
        }
    }

    void SetNextLight()
    {
        // Turns on the first light that is off in enumeration order (8, 9, 10 while nothing is
        // removed); from all off, three presses light all three and a fourth does nothing.
        // Returning right after the write keeps the loop from advancing past a changed dictionary.
        foreach (var item in lightsDict)
        {
            if (!lightsDict[item.Key])
            {
                lightsDict[item.Key] = true;
                return;
            }
        }
    }

    void SetPreviousLight()
    {
        // LINQ Reverse buffers the entries first, then the last light that is on is switched off;
        // for example, with 8 and 9 on, 9 goes off.
        foreach (var item in lightsDict.Reverse())
        {
            if (lightsDict[item.Key])
            {
                lightsDict[item.Key] = false;
                return;
            }
        }
    }
}
