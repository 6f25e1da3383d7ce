namespace MojoSharp.Common
{
    // Operation codes of the MojoSharp byte code. Each one is run by the Instruction subclass that declares it as its Id
    public enum InstructionId
    {
        // Push the argument (a string or a boolean literal) on the stack
        Push,
        // Push the number literal of the argument (written with a dot as decimal separator)
        PushNumber,
        // Push the value of the variable named by the argument
        Load,
        // Pop a value into the variable named by the argument
        Store,
        // Declare the variable named by the argument (empty value) if it does not exist yet
        Declare,
        // Drop the value on top of the stack
        Pop,
        // Pop two values and push the result of the binary operator in the argument (+ - * / % && ||)
        Operate,
        // Pop two values and push the comparison of the argument (== != < > <= >=)
        Compare,
        // Pop a value and push the result of the unary operator in the argument (- !)
        Unary,
        // Continue at the byte code index in the argument
        Jump,
        // Pop a value and continue at the byte code index in the argument when it is false
        JumpIfFalse,
        // Call the class method "Class.Method" in the argument; it pops its parameters from the stack
        Call
    }
}
