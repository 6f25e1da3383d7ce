using System.Collections.Generic;
using System.Linq;

namespace MojoSharp.Parseator.Report
{
    // The result of checking a script
    public class ParseReport
    {
        private readonly List<ParseError> errors;

        public ParseReport(List<ParseError> errors)
        {
            this.errors = (errors ?? new List<ParseError>()).OrderBy(error => error.Line).ThenBy(error => error.Column).ToList();
        }

        public bool HasErrors => errors.Count > 0;

        public List<ParseError> Errors => errors;

        // Every error as a text line ("Line 3, column 5: ...") to show to the author; empty when the script is right
        public List<string> GetAllErrors()
        {
            return errors.Select(error => error.ToString()).ToList();
        }
    }
}
