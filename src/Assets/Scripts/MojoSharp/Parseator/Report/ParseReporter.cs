using System.Collections.Generic;
using MojoSharp.Parseator.Lexer;

namespace MojoSharp.Parseator.Report
{
    // Checks a script as the compiler would (syntax, known classes and methods, number of parameters) without keeping the code
    public static class ParseReporter
    {
        public static ParseReport Report(string script)
        {
            var errors = new List<ParseError>();
            var tokens = new Tokenizer(script).Tokenize(errors);
            new Parser(tokens, errors).Parse();
            return new ParseReport(errors);
        }
    }
}
