// Stand-in for Unity's PointerInputModule: the base of the input modules that handle a pointer (mouse, touch).
namespace UnityEngine.EventSystems
{
    public abstract class PointerInputModule : BaseInputModule
    {
    }
}
