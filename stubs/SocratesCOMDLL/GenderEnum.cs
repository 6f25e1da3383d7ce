// Stand-in for the Socrates COM DLL's GenderEnum: a trainee's gender as the Socrates training server codes it.
namespace TellaDor.SocratesCOMDLL
{
    public enum GenderEnum
    {
        MALE,
        FEMALE
    }
}
