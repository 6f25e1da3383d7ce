/*
 * Turns each listed input axis into an accumulated value between 0 and 1 in place of the raw
 * reading. Each Tick reads the raw axis through the base class. Whenever its magnitude rises above
 * the previous tick's, a tenth of the raw value is added to a stored total. GetAxis returns that
 * total for listed ids and passes other ids through.
 */
using TellaDor.Services;
using System.Collections.Generic;
using UnityEngine;

public class AxisFlankFilter : InputServiceDecorator
{
    private const float DEFAULT_FLANKED_VALUE = .0f;
    /// <summary>
    /// Magnitude of the raw axis at the previous check; a flank is any tick where the new magnitude
    /// is strictly larger.
    /// </summary>
    private float lastValue;

    private readonly int[] flankedSignals = new int[]
    {
        415
    };
    
    private Dictionary<int, float> flankedDict;

    public override void Initialize()
    {
        InitDictionary();        
        base.Initialize();
    }


    public override void Dispose()
    {
        flankedDict.Clear();
    }

    public override void Tick()
    {
        // Nothing accumulates while the wrapped service is not ready.
        if (!decoratedService.IsServiceReady) return;

        foreach(int flankedSignal in flankedSignals)
        {
            float currentValue;
            if(IsFlankDetectedInSignal(flankedSignal, out currentValue))
            {
                SaveValue(flankedSignal, currentValue);
            }
        }
    }

    private bool IsFlankDetectedInSignal(int actionId, out float currentValue)
    {
        currentValue = base.GetAxis(actionId);
        bool returnValue = Mathf.Abs(currentValue) > lastValue;
        lastValue = Mathf.Abs(currentValue);
        return returnValue;
    }

    private void SaveValue(int actionId, float addedValue)
    {       
        
        // Example: raw rising from 0 to 0.5 adds 0.05; holding 0.5 adds nothing; a raw of -0.6
        // after that subtracts 0.06. The clamp keeps the total within 0 to 1.
        flankedDict[actionId] += addedValue * 0.1f;
        flankedDict[actionId] = Mathf.Clamp(flankedDict[actionId], 0, 1);
        
    }

    public override float GetAxis(int actionAxisName)
    {
        if (flankedDict.ContainsKey(actionAxisName))        
            return flankedDict[actionAxisName];        
        else        
            return base.GetAxis(actionAxisName);        
    }

    private void InitDictionary()
    {
        flankedDict = new Dictionary<int, float>(flankedSignals.Length);
        foreach(int actionSignal in flankedSignals)
        {
            flankedDict.Add(actionSignal, DEFAULT_FLANKED_VALUE);
        }
    }
}
