/*
 * Wraps an input service and negates GetButton, GetButtonUp and GetButtonDown for the action ids
 * in invertedSignals; other ids get the wrapped result unchanged.
 */
using System;

// Please edit "invertedSignals" array to invert signals.

// Supported actions: 
// GetButton, GetButtonUp, GetButtonDown 
public class InvertFilter : InputServiceDecorator
{
    int[] invertedSignals = new int[3] { 64, 65, 66 };

    public override bool GetButton(int actionId)
    {
        return InvertAction(actionId, base.GetButton);
    }

    public override bool GetButtonUp(int actionId)
    {
        return InvertAction(actionId, base.GetButtonUp);
    }

    public override bool GetButtonDown(int actionId)
    {
        return InvertAction(actionId, base.GetButtonDown);
    }

    bool InvertAction(int actionId, Func<int, bool> inputAction)
    {
        // Linear scan where the first match negates the wrapped result; for example, a wrapped
        // GetButton of false on id 64 returns true.
        for (int i = 0; i < invertedSignals.Length; i++)
        {
            if (invertedSignals[i] == actionId)
            {
                return !inputAction(actionId);
            }
        }

        return inputAction(actionId);
    }
}
