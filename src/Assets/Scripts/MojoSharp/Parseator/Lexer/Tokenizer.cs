using System.Collections.Generic;
using System.Text;
using MojoSharp.Parseator.Report;

namespace MojoSharp.Parseator.Lexer
{
    // Splits a script into tokens. Skips blanks, // line comments and /* block comments */
    public class Tokenizer
    {
        private static readonly HashSet<string> Keywords = new HashSet<string> { "var", "if", "else", "while", "return", "true", "false" };
        private static readonly string[] TwoCharSymbols = { "==", "!=", "<=", ">=", "&&", "||" };
        private const string OneCharSymbols = "(){},.;=+-*/%!<>";

        private readonly string source;
        private int position;
        private int line = 1;
        private int column = 1;

        public Tokenizer(string source)
        {
            this.source = source ?? string.Empty;
        }

        // The tokens of the script, always ending with an End token; mistakes go to errors
        public List<Token> Tokenize(List<ParseError> errors)
        {
            var tokens = new List<Token>();
            while (true)
            {
                SkipBlanksAndComments(errors);
                if (position >= source.Length)
                {
                    tokens.Add(new Token(TokenType.End, string.Empty, line, column));
                    return tokens;
                }

                var startLine = line;
                var startColumn = column;
                var c = source[position];

                if (char.IsLetter(c) || c == '_')
                {
                    var word = ReadWhile(ch => char.IsLetterOrDigit(ch) || ch == '_');
                    tokens.Add(new Token(Keywords.Contains(word) ? TokenType.Keyword : TokenType.Identifier, word, startLine, startColumn));
                }
                else if (char.IsDigit(c))
                {
                    var number = ReadWhile(char.IsDigit);
                    if (Peek(0) == '.' && char.IsDigit(Peek(1)))
                    {
                        Advance();
                        number += "." + ReadWhile(char.IsDigit);
                    }

                    tokens.Add(new Token(TokenType.Number, number, startLine, startColumn));
                }
                else if (c == '"')
                {
                    tokens.Add(new Token(TokenType.String, ReadString(errors, startLine, startColumn), startLine, startColumn));
                }
                else
                {
                    var two = position + 1 < source.Length ? source.Substring(position, 2) : null;
                    if (two != null && System.Array.IndexOf(TwoCharSymbols, two) >= 0)
                    {
                        Advance();
                        Advance();
                        tokens.Add(new Token(TokenType.Symbol, two, startLine, startColumn));
                    }
                    else if (OneCharSymbols.IndexOf(c) >= 0)
                    {
                        Advance();
                        tokens.Add(new Token(TokenType.Symbol, c.ToString(), startLine, startColumn));
                    }
                    else
                    {
                        Advance();
                        errors.Add(new ParseError(startLine, startColumn, string.Format("Unexpected character '{0}'", c)));
                    }
                }
            }
        }

        private char Peek(int offset)
        {
            var index = position + offset;
            return index < source.Length ? source[index] : '\0';
        }

        private char Advance()
        {
            var c = source[position++];
            if (c == '\n')
            {
                line++;
                column = 1;
            }
            else
            {
                column++;
            }

            return c;
        }

        private string ReadWhile(System.Func<char, bool> condition)
        {
            var start = position;
            while (position < source.Length && condition(source[position]))
            {
                Advance();
            }

            return source.Substring(start, position - start);
        }

        private string ReadString(List<ParseError> errors, int startLine, int startColumn)
        {
            var text = new StringBuilder();
            Advance(); // opening quote
            while (position < source.Length && source[position] != '"' && source[position] != '\n')
            {
                var c = Advance();
                if (c == '\\' && position < source.Length)
                {
                    var escaped = Advance();
                    switch (escaped)
                    {
                        case 'n': text.Append('\n'); break;
                        case 't': text.Append('\t'); break;
                        default: text.Append(escaped); break;
                    }
                }
                else
                {
                    text.Append(c);
                }
            }

            if (position < source.Length && source[position] == '"')
            {
                Advance();
            }
            else
            {
                errors.Add(new ParseError(startLine, startColumn, "Text without closing quote"));
            }

            return text.ToString();
        }

        private void SkipBlanksAndComments(List<ParseError> errors)
        {
            while (position < source.Length)
            {
                if (char.IsWhiteSpace(source[position]))
                {
                    Advance();
                }
                else if (Peek(0) == '/' && Peek(1) == '/')
                {
                    while (position < source.Length && source[position] != '\n')
                    {
                        Advance();
                    }
                }
                else if (Peek(0) == '/' && Peek(1) == '*')
                {
                    var startLine = line;
                    var startColumn = column;
                    Advance();
                    Advance();
                    while (position < source.Length && !(Peek(0) == '*' && Peek(1) == '/'))
                    {
                        Advance();
                    }

                    if (position < source.Length)
                    {
                        Advance();
                        Advance();
                    }
                    else
                    {
                        errors.Add(new ParseError(startLine, startColumn, "Comment without closing */"));
                    }
                }
                else
                {
                    return;
                }
            }
        }
    }
}
