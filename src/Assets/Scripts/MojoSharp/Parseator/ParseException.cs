using System;
using MojoSharp.Parseator.Lexer;

namespace MojoSharp.Parseator
{
    // A syntax mistake: stops the statement being read (the parser records it and goes on with the next one)
    public class ParseException : Exception
    {
        public Token Token { get; }

        public ParseException(Token token, string message) : base(message)
        {
            Token = token;
        }
    }
}
