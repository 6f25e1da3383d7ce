// Stand-in for Unity's Graphic and MaskableGraphic: the base of the drawable UI elements (colour, raycast target,
// the renderer alpha that CrossFadeAlpha fades over time).
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => GetComponent<RectTransform>();

        // The renderer alpha (Unity's CanvasRenderer alpha), multiplied with color.a when drawn.
        private float m_CanvasAlpha = 1f;
        private Coroutine m_AlphaTween;

        // Fades the renderer alpha to the target over duration seconds (at once when the duration is 0 or the
        // graphic is not active), as Unity's Graphic.CrossFadeAlpha.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (m_AlphaTween != null) { StopCoroutine(m_AlphaTween); m_AlphaTween = null; }
            if (duration <= 0f || !isActiveAndEnabled) { m_CanvasAlpha = alpha; return; }
            m_AlphaTween = StartCoroutine(AlphaTween(m_CanvasAlpha, alpha, duration, ignoreTimeScale));
        }

        private IEnumerator AlphaTween(float from, float to, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                m_CanvasAlpha = Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration));
                yield return null;
            }
            m_CanvasAlpha = to;
            m_AlphaTween = null;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }
}
