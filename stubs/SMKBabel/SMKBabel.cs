// Stand-in for the native SMKBabel library (the "Babel" I/O board of the simulator cockpit: pedals, wheel, gear lever,
// switches) and its C# entry points: there is no board on this machine, so starting it reports that the module does
// not answer, its status stays "not started" and every signal reads 0 (no signal).
public static class SMKBabel
{
    /// <summary>Start code of the board when its module does not answer (BabelInput.InitStatusCode.ModuleError).</summary>
    private const int ModuleError = -3;

    /// <summary>Opens the board: 1 when it runs; -1 config file, -2 socket, -3 module errors.</summary>
    public static int start_SMKBabel()
    {
        return ModuleError;
    }

    public static void close_SMKBabel()
    {
    }

    /// <summary>Above 0 while the board is started and active.</summary>
    public static int getStatus_SMKBabel()
    {
        return 0;
    }

    /// <summary>The value of a named signal ("GAS", "WHEEL"...): 0, no board feeds any signal.</summary>
    public static float getValue_SMKBabel(string signalName)
    {
        return 0f;
    }

    /// <summary>Sends a value to a named output of the board (vibrations, gear lock); no board takes it.</summary>
    public static void setValue_SMKBabel(string signalName, float value)
    {
    }
}
