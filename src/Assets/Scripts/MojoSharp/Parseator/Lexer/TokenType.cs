namespace MojoSharp.Parseator.Lexer
{
    public enum TokenType
    {
        // A variable, class or method name
        Identifier,
        // var, if, else, while, return, true, false
        Keyword,
        // A number literal written with a dot as decimal separator
        Number,
        // A text between double quotes (without them, escapes resolved)
        String,
        // Operators and punctuation: ( ) { } , . ; = + - * / % ! == != < > <= >= && ||
        Symbol,
        // End of the script
        End
    }
}
