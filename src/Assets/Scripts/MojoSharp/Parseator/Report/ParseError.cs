namespace MojoSharp.Parseator.Report
{
    // A mistake found in a script, where it is
    public class ParseError
    {
        public int Line { get; }
        public int Column { get; }
        public string Message { get; }

        public ParseError(int line, int column, string message)
        {
            Line = line;
            Column = column;
            Message = message;
        }

        public override string ToString()
        {
            return string.Format("Line {0}, column {1}: {2}", Line, Column, Message);
        }
    }
}
