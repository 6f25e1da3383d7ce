namespace TellaDor.Exceptions
{
    /// <summary>
    /// Error of the simulator identified by a code (error group, see JALTALORExceptionCode) and a subcode in the group.
    /// </summary>
    public class JALTALORException : SMKException
    {
        public JALTALORException(int code, int subcode) : this(code, subcode, string.Format("JALTALOR error {0}-{1}", code, subcode))
        {
        }

        public JALTALORException(int code, int subcode, string message) : base(code, subcode, message)
        {
        }

        public int Code
        {
            get { return ErrorGroup; }
        }

        public int Subcode
        {
            get { return ErrorCode; }
        }
    }
}
