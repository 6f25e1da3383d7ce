namespace MojoSharp.Parseator.Lexer
{
    public class Token
    {
        public TokenType Type { get; }
        public string Value { get; }
        public int Line { get; }
        public int Column { get; }

        public Token(TokenType type, string value, int line, int column)
        {
            Type = type;
            Value = value;
            Line = line;
            Column = column;
        }

        public bool Is(TokenType type, string value)
        {
            return Type == type && Value == value;
        }

        public override string ToString()
        {
            return Type == TokenType.End ? "end of script" : Type == TokenType.String ? "\"" + Value + "\"" : Value;
        }
    }
}
