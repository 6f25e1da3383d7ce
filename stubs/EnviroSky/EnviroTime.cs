// Stand-in for Enviro's EnviroTime: the sky's date and time of day.
using System;

[Serializable]
public class EnviroTime
{
    public int Years;

    public int Days;

    public int Hours;

    public int Minutes;

    public int Seconds;
}
