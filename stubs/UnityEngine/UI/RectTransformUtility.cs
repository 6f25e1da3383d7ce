// Stand-in for Unity's RectTransformUtility: screen points against RectTransforms, with the plain geometry of a UI
// that nothing renders (a rect sits at its transform's position, scaled by its lossy scale; no camera projection).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var scale = rect.lossyScale;
            var offset = screenPoint - new Vector2(rect.position.x, rect.position.y);
            localPoint = new Vector2(scale.x != 0f ? offset.x / scale.x : 0f, scale.y != 0f ? offset.y / scale.y : 0f);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out var local);
            return rect.rect.Contains(local);
        }
    }
}
