// Stand-in for MEC's (More Effective Coroutines, namespace MovementEffects) Segment: which of Timing's
// MonoBehaviour messages steps a coroutine.
namespace MovementEffects
{
    public enum Segment
    {
        Update,
        FixedUpdate,
        LateUpdate
    }
}
