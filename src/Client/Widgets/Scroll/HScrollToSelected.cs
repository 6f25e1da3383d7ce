/*
 * Keeps the selected UI element of a ScrollRect in view. Every frame, if the EventSystem's
 * selection is a direct child of the scroll content, it compares that child's position with the
 * visible window and eases the vertical normalized position toward it. It also fades the up and
 * down arrow images according to the content's anchored y. Awake caches the ScrollRect and this
 * RectTransform, and OnEnable re-reads the content each time the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
public class HScrollToSelected : MonoBehaviour
{
    private ScrollRect              m_ScrollRect;
    private RectTransform           m_RectTransform;
    private RectTransform           m_ContentRectTransform;
    private RectTransform           m_SelectedRectTransform;

    public Image                    UpArrowContent;
    public Image                    DownArrowContent;
    public float                    scrollSpeed = 10.0f;

    void Awake()
    {
        m_ScrollRect = GetComponent<ScrollRect>();
        m_RectTransform = GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        m_ContentRectTransform = m_ScrollRect.content;
    }

    void Update()
    {
        UpdateScrollToSelected();
    }

    private void UpdateScrollToSelected()
    {
        GameObject selected = EventSystem.current.currentSelectedGameObject;

        if (selected == null)
            return;

        // Only direct children of the content are tracked, so any other selection leaves the
        // scroll position and arrows untouched.
        if (selected.transform.parent != m_ContentRectTransform.transform)
            return;

        m_SelectedRectTransform = selected.GetComponent<RectTransform>();
        Vector3 pos = m_RectTransform.localPosition - m_SelectedRectTransform.localPosition;
        // This is the scrollable distance. For example, content 600 high in a 200-high viewport
        // gives 400.
        float contentScrollRange = m_ContentRectTransform.rect.height - m_RectTransform.rect.height;
        float selectedPositionY = m_ContentRectTransform.rect.height - pos.y;
        // Converts the normalized position to content units: a position of 0.5 over a range of 400
        // gives 200.
        float normalizedContentPositionY = m_ScrollRect.normalizedPosition.y * contentScrollRange;
        // Continuing the example with a 50-high item, the lower bound is 200 - 25 + 200 = 375 and
        // the upper bound below is 200 + 25 = 225.
        float viewBoundY = normalizedContentPositionY - m_SelectedRectTransform.rect.height / 2 + m_RectTransform.rect.height;
        float viewTopBoundY = normalizedContentPositionY + m_SelectedRectTransform.rect.height / 2;

        // With selectedPositionY at 400, which is past 375, delta is 25 and the target becomes
        // (200 + 25) / 400 = 0.5625.
        if (selectedPositionY > viewBoundY)
        {
            float delta = selectedPositionY - viewBoundY;
            float targetPosition = (normalizedContentPositionY + delta) / contentScrollRange;
            // At scrollSpeed 10 and a frame of 0.016 s, each frame moves 16 % of the remaining
            // way, because Vector2.Lerp clamps t to 1. Horizontal position is reset to 0.
            m_ScrollRect.normalizedPosition = Vector2.Lerp(m_ScrollRect.normalizedPosition, new Vector2(0, targetPosition), scrollSpeed * Time.deltaTime);
        }
        else if (selectedPositionY < viewTopBoundY)
        {

            // Here delta is negative, so the target moves the other way by the amount the item
            // lies beyond the upper bound.
            float delta = selectedPositionY - viewTopBoundY;
            float targetPosition = (normalizedContentPositionY + delta) / contentScrollRange;
            m_ScrollRect.normalizedPosition = Vector2.Lerp(m_ScrollRect.normalizedPosition, new Vector2(0, targetPosition), scrollSpeed * Time.deltaTime);
        }

        // For items 50 high, an anchored y up to 75 counts as the top. The up arrow fades out and
        // the down arrow fades in over 0.4 s of scaled time.
        if (m_ContentRectTransform.anchoredPosition.y <= m_SelectedRectTransform.rect.height + m_SelectedRectTransform.rect.height / 2)
        {
            UpArrowContent.CrossFadeAlpha(0f, 0.4f, false);
            DownArrowContent.CrossFadeAlpha(1f, 0.4f, false);
        }
        else
        {
            UpArrowContent.CrossFadeAlpha(1f, 0.4f, false);
            // Past the top zone the up arrow shows, and the down arrow hides only once the
            // anchored y exceeds 160.
            if (m_ContentRectTransform.anchoredPosition.y > 160)
                DownArrowContent.CrossFadeAlpha(0f, 0.4f, false);
            else
                DownArrowContent.CrossFadeAlpha(1f, 0.4f, false);
        }        
    }
}
