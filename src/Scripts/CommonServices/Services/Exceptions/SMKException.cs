using System;

namespace TellaDor.Exceptions
{
    /// <summary>
    /// Error of the simulator, identified as the services report it: an error group and a code in the group.
    /// </summary>
    public class SMKException : Exception
    {
        public int ErrorGroup { get; private set; }

        public int ErrorCode { get; private set; }

        public SMKException(int errorGroup, int errorCode, string message) : base(message)
        {
            ErrorGroup = errorGroup;
            ErrorCode = errorCode;
        }

        public override string ToString()
        {
            return string.Format("[{0}-{1}] {2}", ErrorGroup, ErrorCode, base.ToString());
        }
    }
}
