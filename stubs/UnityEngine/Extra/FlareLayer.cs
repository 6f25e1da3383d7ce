// Stand-in for Unity's FlareLayer: the camera component that makes lens flares visible to a camera; nothing is rendered, so it is only a marker.
namespace UnityEngine
{
    public class FlareLayer : Behaviour
    {
    }
}
