// Stand-in for Unity's EventSystem: the enabled event systems of the scene (the first is current) and the
// GameObject selected for keyboard/pad navigation, which hears OnDeselect and OnSelect as the selection changes.
using System.Collections.Generic;
using System.Linq;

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

        private bool m_SelectionGuard;

        /// <summary>
        /// As in Unity: the old selection's active and enabled IDeselectHandlers get OnDeselect, the new one's ISelectHandlers
        /// OnSelect; selecting the selection again sends nothing, and a selection while one is being sent is refused.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }

            if (selected == currentSelectedGameObject) return;
            m_SelectionGuard = true;
            var eventData = new BaseEventData(this) { selectedObject = selected };
            foreach (var handler in Handlers<IDeselectHandler>(currentSelectedGameObject)) handler.OnDeselect(eventData);
            currentSelectedGameObject = selected;
            foreach (var handler in Handlers<ISelectHandler>(selected)) handler.OnSelect(eventData);
            m_SelectionGuard = false;
        }

        // The components of the object that take the event (ExecuteEvents: those that are active and enabled).
        private static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler =>
            target == null || !target.activeInHierarchy ? new List<T>()
                : target.GetComponents<Component>().Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).OfType<T>().ToList();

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
