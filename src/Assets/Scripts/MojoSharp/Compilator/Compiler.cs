using System.Collections.Generic;
using MojoSharp.Parseator;
using MojoSharp.Parseator.Lexer;
using MojoSharp.Parseator.Report;
using UnityEngine;

namespace MojoSharp.Compilator
{
    // Turns the text of a script method into the byte code the VirtualMachine runs
    public class Compiler
    {
        // Mistakes of the last compilation
        public List<ParseError> Errors { get; private set; } = new List<ParseError>();

        // The byte code of the script lines; empty (nothing to run) when the script has mistakes, which are logged
        public ByteCode Compile(string[] lines)
        {
            return Compile(lines == null ? string.Empty : string.Join("\n", lines));
        }

        public ByteCode Compile(string script)
        {
            Errors = new List<ParseError>();
            var tokens = new Tokenizer(script).Tokenize(Errors);
            var byteCode = new Parser(tokens, Errors).Parse();

            if (Errors.Count == 0)
            {
                return byteCode;
            }

            foreach (var error in Errors)
            {
                Debug.LogError("MojoSharp: " + error);
            }

            return new ByteCode();
        }
    }
}
