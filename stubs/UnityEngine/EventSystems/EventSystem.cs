// Stand-in for Unity's EventSystem: the enabled event systems of the scene (the first is current) and the
// GameObject selected for keyboard/pad navigation.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get => systems.Count > 0 ? systems[0] : null;
            set
            {
                int index = systems.IndexOf(value);
                if (index >= 0)
                {
                    systems.RemoveAt(index);
                    systems.Insert(0, value);
                }
            }
        }

        [SerializeField]
        private GameObject m_FirstSelected;

        public bool sendNavigationEvents { get; set; } = true;
        public int pixelDragThreshold { get; set; } = 10;
        public GameObject currentSelectedGameObject { get; private set; }
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();

        public GameObject firstSelectedGameObject
        {
            get => m_FirstSelected;
            set => m_FirstSelected = value;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        /// <summary>
        /// What the pointer is over: the active raycast-target graphics under a canvas with a raycaster whose rect holds
        /// the pointer's position (RectTransformUtility's plain geometry), the last drawn (deepest in the hierarchy) first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var raycaster in FindObjectsOfType<BaseRaycaster>())
            {
                if (!raycaster.isActiveAndEnabled) continue;
                foreach (var graphic in raycaster.GetComponentsInChildren<UI.Graphic>())
                {
                    var rect = graphic.rectTransform;
                    if (graphic.raycastTarget && rect != null && RectTransformUtility.RectangleContainsScreenPoint(rect, eventData.position))
                    {
                        raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject, module = raycaster, screenPosition = eventData.position });
                    }
                }
            }

            raycastResults.Reverse();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!systems.Contains(this)) systems.Add(this);
        }

        protected override void Start()
        {
            base.Start();
            if (currentSelectedGameObject == null && m_FirstSelected != null) SetSelectedGameObject(m_FirstSelected);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }
    }
}
