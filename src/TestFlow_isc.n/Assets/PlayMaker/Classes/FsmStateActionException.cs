/*
 * Exception for FSM action failures, with message-only and wrapped-exception constructors.
 */
using System;

namespace TellaDor.PlayMaker
{
    public class FsmStateActionException : Exception
    {
        public FsmStateActionException(string message) : base(message) { }
        public FsmStateActionException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
