/*
 * Instructor type that adds nothing to the base instructor's fields or Reset.
 */
namespace TellaDor
{
    public class ProSautoInstructor : BaseInstructor
    {
    }
}
