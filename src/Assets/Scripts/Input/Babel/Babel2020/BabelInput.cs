/// <summary>
/// Wraps the native SMKBabel module in static calls that address signals by name. InitBabel starts
/// the module only when getStatus does not already report a positive value. It stores the returned
/// code in initStatusCode, which reads NotInitYet until a start is attempted, and returns true only
/// for Ok; if the module is already active, it returns true and leaves the code as it was. Buttons
/// count as pressed above 0.5, and Exists returns false whenever the status call throws.
/// </summary>
public static class BabelInput
{
    public enum InitStatusCode
    {
        Ok            =  1,
        NotUsed       =  0,
        FileError     = -1,
        SocketError   = -2,
        ModuleError   = -3,
        NotInitYet    = -4,
    }

    public static InitStatusCode initStatusCode = InitStatusCode.NotInitYet;

    public static bool InitBabel()
    {
        if (IsActive()) return true;

        int result = SMKBabel.start_SMKBabel();

        initStatusCode = (InitStatusCode) result;

        return result == (int) InitStatusCode.Ok;
    }

    public static void CloseBabel()
    {
        SMKBabel.close_SMKBabel();
    }

    // Returns TRUE if Babel System module is initialized and active
    public static bool IsActive()
    {
        return SMKBabel.getStatus_SMKBabel() > 0;
    }

    public static float GetRawValue(BabelSignal signal)
    {
        return SMKBabel.getValue_SMKBabel(signal.Name);
    }

    public static float GetAxisValue(BabelSignal signal)
    {
        float value = SMKBabel.getValue_SMKBabel(signal.Name);

        return value;
    }

    public static bool GetButtonValue(BabelSignal signal)
    {
        return SMKBabel.getValue_SMKBabel(signal.Name) > 0.5f;
    }

    public static void SetButtonValue(BabelSignal signal, float value)
    {
        SMKBabel.setValue_SMKBabel(signal.Name, value);
    }

    public static bool Exists()
    {
        try
        {
            IsActive();
            return true;
        }
        catch
        {
            return false;
        }
    }
}
