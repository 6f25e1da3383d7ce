// Stand-in for DOTween (DG.Tweening): src only imports the namespace and starts no tween, so the namespace
// holds the (empty) entry class only; there is nothing to animate.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
