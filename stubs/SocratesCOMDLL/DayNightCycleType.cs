// Stand-in for the Socrates COM DLL's DayNightCycleType: the hour of day of a scheduled exercise as the
// Socrates training server codes it (the code is the hour).
public enum DayNightCycleType
{
    SEVENHOUR = 7,
    EIGHTHOUR = 8,
    NINEHOUR = 9,
    TENHOUR = 10,
    ELEVENHOUR = 11,
    TWELVEHOUR = 12,
    THIRTEENHOUR = 13,
    FOURTEENHOUR = 14,
    FIFTEENHOUR = 15,
    SIXTEENHOUR = 16,
    SEVENTEENHOUR = 17,
    EIGHTTEENHOUR = 18,
    NINETEENHOUR = 19,
    TWENTYTWOHOUR = 22
}
