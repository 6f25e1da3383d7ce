using System;

namespace TellaDor.Exceptions
{
    /// <summary>
    /// Thrown when an input action is asked for that is neither an axis nor a button action of the input system.
    /// </summary>
    public class InputActionException : Exception
    {
        public string ActionName { get; private set; }

        public InputActionException(string actionName)
            : base(string.Format("Input action [{0}] is neither an axis nor a button action of the input system", actionName))
        {
            ActionName = actionName;
        }
    }
}
