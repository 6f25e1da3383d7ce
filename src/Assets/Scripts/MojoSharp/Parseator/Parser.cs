using System;
using System.Collections.Generic;
using System.Globalization;
using MojoSharp.Common;
using MojoSharp.Compilator;
using MojoSharp.Machine;
using MojoSharp.Parseator.Lexer;
using MojoSharp.Parseator.Report;

namespace MojoSharp.Parseator
{
    // Reads the tokens of a script and writes its byte code (one pass, forward jumps patched).
    //   statement := var NAME [= expr] ; | NAME = expr ; | Class.Method(args) ; | if (expr) statement [else statement]
    //              | while (expr) statement | return ; | { statement* } | ;
    //   expr      := or;  or := and (|| and)*;  and := equality (&& equality)*;  equality := comparison ((== | !=) comparison)*
    //   comparison := additive ((< | > | <= | >=) additive)*;  additive := term ((+ | -) term)*;  term := unary ((* | / | %) unary)*
    //   unary     := (- | !) unary | NUMBER | "TEXT" | true | false | NAME | Class.Method(args) | (expr)
    // Class.Method must be a [ClassMethod] of a script class, called with as many parameters as it declares
    public class Parser
    {
        private readonly List<Token> tokens;
        private readonly List<ParseError> errors;
        private readonly List<int> returnJumps = new List<int>();
        private ByteCode code;
        private int position;

        public Parser(List<Token> tokens, List<ParseError> errors)
        {
            this.tokens = tokens;
            this.errors = errors;
        }

        // The byte code of the script; check the errors list to know whether it can be run
        public ByteCode Parse()
        {
            code = new ByteCode();
            position = 0;
            returnJumps.Clear();

            while (Current.Type != TokenType.End)
            {
                SafeStatement();
            }

            foreach (var jump in returnJumps)
            {
                code.SetArgument(jump, Index(code.Count));
            }

            return code;
        }

        #region Statements

        // A statement; a mistake in it is recorded and the reading goes on after it
        private void SafeStatement()
        {
            var start = position;
            try
            {
                Statement();
            }
            catch (ParseException e)
            {
                errors.Add(new ParseError(e.Token.Line, e.Token.Column, e.Message));
                Synchronize(start);
            }
        }

        private void Statement()
        {
            var token = Current;
            if (Match(TokenType.Symbol, ";"))
            {
                return;
            }

            if (Match(TokenType.Symbol, "{"))
            {
                while (!Check(TokenType.Symbol, "}"))
                {
                    if (Current.Type == TokenType.End)
                    {
                        throw new ParseException(Current, "Missing }");
                    }

                    SafeStatement();
                }

                Advance();
                return;
            }

            if (Match(TokenType.Keyword, "var"))
            {
                var name = Expect(TokenType.Identifier, "a variable name");
                code.Add(InstructionId.Declare, name.Value, name.Line);
                if (Match(TokenType.Symbol, "="))
                {
                    Expression();
                    code.Add(InstructionId.Store, name.Value, name.Line);
                }

                ExpectSymbol(";");
                return;
            }

            if (Match(TokenType.Keyword, "if"))
            {
                ExpectSymbol("(");
                Expression();
                ExpectSymbol(")");
                var skipThen = code.Add(InstructionId.JumpIfFalse, null, token.Line);
                Statement();
                if (Match(TokenType.Keyword, "else"))
                {
                    var skipElse = code.Add(InstructionId.Jump, null, token.Line);
                    code.SetArgument(skipThen, Index(code.Count));
                    Statement();
                    code.SetArgument(skipElse, Index(code.Count));
                }
                else
                {
                    code.SetArgument(skipThen, Index(code.Count));
                }

                return;
            }

            if (Match(TokenType.Keyword, "while"))
            {
                var loopStart = code.Count;
                ExpectSymbol("(");
                Expression();
                ExpectSymbol(")");
                var exit = code.Add(InstructionId.JumpIfFalse, null, token.Line);
                Statement();
                code.Add(InstructionId.Jump, Index(loopStart), token.Line);
                code.SetArgument(exit, Index(code.Count));
                return;
            }

            if (Match(TokenType.Keyword, "return"))
            {
                returnJumps.Add(code.Add(InstructionId.Jump, null, token.Line));
                ExpectSymbol(";");
                return;
            }

            if (token.Type == TokenType.Identifier)
            {
                if (Peek(1).Is(TokenType.Symbol, "="))
                {
                    Advance();
                    Advance();
                    Expression();
                    code.Add(InstructionId.Store, token.Value, token.Line);
                    ExpectSymbol(";");
                    return;
                }

                if (Peek(1).Is(TokenType.Symbol, "."))
                {
                    if (Call())
                    {
                        // The returned value is not used
                        code.Add(InstructionId.Pop, null, token.Line);
                    }

                    ExpectSymbol(";");
                    return;
                }
            }

            throw new ParseException(token, string.Format("Unexpected {0}: a statement was expected", token));
        }

        // Class.Method(args): pushes the arguments in order and calls; true when the method leaves a value
        private bool Call()
        {
            var classToken = Advance();
            ExpectSymbol(".");
            var methodToken = Expect(TokenType.Identifier, "a method name");
            ExpectSymbol("(");

            var arguments = 0;
            if (!Check(TokenType.Symbol, ")"))
            {
                do
                {
                    Expression();
                    arguments++;
                }
                while (Match(TokenType.Symbol, ","));
            }

            ExpectSymbol(")");

            var name = classToken.Value + "." + methodToken.Value;
            if (ClassLibrary.FindClass(classToken.Value) == null)
            {
                throw new ParseException(classToken, string.Format("Unknown class {0}", classToken.Value));
            }

            var method = ClassLibrary.FindMethod(classToken.Value, methodToken.Value);
            if (method == null)
            {
                throw new ParseException(methodToken, string.Format("Unknown method {0}", name));
            }

            var attribute = ClassLibrary.GetAttribute(method);
            var expected = ClassLibrary.ParameterCount(attribute);
            if (arguments != expected)
            {
                throw new ParseException(methodToken, string.Format("{0} takes {1} parameter(s) ({2}), not {3}", name, expected, attribute.Parameters, arguments));
            }

            code.Add(InstructionId.Call, name, classToken.Line);
            return ClassLibrary.ReturnsValue(attribute);
        }

        #endregion

        #region Expressions

        private void Expression()
        {
            Binary(0);
        }

        private static readonly string[][] Levels =
        {
            new[] { "||" },
            new[] { "&&" },
            new[] { "==", "!=" },
            new[] { "<", ">", "<=", ">=" },
            new[] { "+", "-" },
            new[] { "*", "/", "%" }
        };

        private void Binary(int level)
        {
            if (level == Levels.Length)
            {
                Unary();
                return;
            }

            Binary(level + 1);
            while (Current.Type == TokenType.Symbol && Array.IndexOf(Levels[level], Current.Value) >= 0)
            {
                var op = Advance();
                Binary(level + 1);
                var isComparison = level == 2 || level == 3;
                code.Add(isComparison ? InstructionId.Compare : InstructionId.Operate, op.Value, op.Line);
            }
        }

        private void Unary()
        {
            var token = Current;
            if (Match(TokenType.Symbol, "-") || Match(TokenType.Symbol, "!"))
            {
                Unary();
                code.Add(InstructionId.Unary, token.Value, token.Line);
                return;
            }

            switch (token.Type)
            {
                case TokenType.Number:
                    Advance();
                    code.Add(InstructionId.PushNumber, token.Value, token.Line);
                    return;
                case TokenType.String:
                    Advance();
                    code.Add(InstructionId.Push, token.Value, token.Line);
                    return;
                case TokenType.Keyword when token.Value == "true" || token.Value == "false":
                    Advance();
                    code.Add(InstructionId.Push, token.Value == "true" ? bool.TrueString : bool.FalseString, token.Line);
                    return;
                case TokenType.Identifier:
                    if (Peek(1).Is(TokenType.Symbol, "."))
                    {
                        if (!Call())
                        {
                            throw new ParseException(token, string.Format("{0} returns no value", token.Value));
                        }

                        return;
                    }

                    Advance();
                    code.Add(InstructionId.Load, token.Value, token.Line);
                    return;
            }

            if (Match(TokenType.Symbol, "("))
            {
                Expression();
                ExpectSymbol(")");
                return;
            }

            throw new ParseException(token, string.Format("Unexpected {0}: a value was expected", token));
        }

        #endregion

        #region Tokens

        private Token Current => tokens[Math.Min(position, tokens.Count - 1)];

        private Token Peek(int offset)
        {
            return tokens[Math.Min(position + offset, tokens.Count - 1)];
        }

        private Token Advance()
        {
            var token = Current;
            if (position < tokens.Count - 1)
            {
                position++;
            }

            return token;
        }

        private bool Check(TokenType type, string value)
        {
            return Current.Is(type, value);
        }

        private bool Match(TokenType type, string value)
        {
            if (!Check(type, value))
            {
                return false;
            }

            Advance();
            return true;
        }

        private Token Expect(TokenType type, string what)
        {
            if (Current.Type != type)
            {
                throw new ParseException(Current, string.Format("Expected {0} but found {1}", what, Current));
            }

            return Advance();
        }

        private void ExpectSymbol(string symbol)
        {
            if (!Match(TokenType.Symbol, symbol))
            {
                throw new ParseException(Current, string.Format("Expected '{0}' but found {1}", symbol, Current));
            }
        }

        // After an error: skip to the end of the wrong statement (past its ';', or up to a brace), always moving forward
        private void Synchronize(int start)
        {
            if (position == start)
            {
                Advance();
            }

            while (Current.Type != TokenType.End)
            {
                if (Match(TokenType.Symbol, ";"))
                {
                    return;
                }

                if (Check(TokenType.Symbol, "}") || Check(TokenType.Symbol, "{"))
                {
                    return;
                }

                Advance();
            }
        }

        private static string Index(int index)
        {
            return index.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
