/*
 * Integrates each listed axis over time into a dial position held between limits and returns that
 * position in place of the raw reading; other axes pass through unchanged.
 */
using TellaDor.Services.Input;
using System.Collections.Generic;
using UnityEngine;

public class DialFilter : InputServiceDecorator
{
    Dictionary<int, DialSignal> dialDict;

    public override void Initialize()
    {

        InitDictionary();
        base.Initialize();
    }

    private void InitDictionary()
    {
        dialDict = new Dictionary<int, DialSignal>()
        {
            { 278, new DialSignal(0, 0, 1, 1)}
        };
    }

    public override float GetAxis(int actionAxisId)
    {
        var auxValue = base.GetAxis(actionAxisId);

        if (dialDict.ContainsKey(actionAxisId))
        {
            // Each call moves the dial by raw times deltaTime times speed, so calling GetAxis
            // twice in a frame moves it twice. With speed 1 and limits 0 to 1, holding a raw value
            // of 1 for 0.5 s takes it from 0 to 0.5.
            return dialDict[actionAxisId].Update(auxValue * Time.deltaTime);
        }
        else
        {
            return auxValue;
        }
    }

    public override void Dispose()
    {
        dialDict.Clear();
        dialDict = null;
    }

    private class DialSignal
    {
        public float value;
        private readonly float min, max, speed;

        public DialSignal(float value, float min, float max, float speed)
        {
            this.value = value;
            this.min = min;
            this.max = max;
            this.speed = speed;
        }

        public float Update(float delta)
        {
            value = Mathf.Clamp(value + delta * speed, min, max);
            return value;
        }
    }
}
