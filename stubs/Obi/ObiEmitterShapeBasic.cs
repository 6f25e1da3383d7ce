// Stand-in for the basic (hand-filled) ObiEmitterShape: callers add distribution points directly.
namespace Obi
{
    public class ObiEmitterShapeBasic : ObiEmitterShape
    {
    }
}
