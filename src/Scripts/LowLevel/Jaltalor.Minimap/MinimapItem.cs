/*
 * Places a UI icon on the minimap for a world object and keeps it there. Create instantiates the
 * icon prefab under the given minimap UI root, then starts a coroutine. Every 0.1 seconds the
 * coroutine projects the target's flattened world position through the minimap camera, taken from
 * the injected service, into the root's local coordinates. Icons outside the root rectangle are
 * either pinned to its border at the off-screen size or shrunk toward zero, and non-static icons
 * turn with the target's yaw. Destroying the component stops the coroutine and destroys the icon.
 */
using TellaDor.Services;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace minimap
{
    public partial class MinimapItem : MonoBehaviour
    {
        [Separator("TARGET")]
        [Tooltip("UI Prefab")]
        [SerializeField]
        private GameObject _graphicPrefab;
        [SerializeField]
        [Tooltip("Transform to UI Icon will be follow")]
        private Transform _target;

        [Space(5)]
        [Separator("ICON")]
        [SerializeField]
        private Sprite _icon = null;
        [SerializeField]
        private Color _iconColor = new Color(1, 1, 1, 0.9f);
        [SerializeField]
        private float _iconSize = 20f;

        [Space(5)]
        [CustomToggle("Off Screen")]
        [SerializeField]
        [Tooltip("Can Icon show when is off screen?")]
        [Separator("SETTINGS")]
        private bool _showOffScreen = false;
        [SerializeField]
        private float _borderOffScreen = 0.01f;
        [SerializeField]
        private float _offScreenSize;

        /// <summary>
        /// Image on the instantiated icon and the minimap root it sits under; both stay null until
        /// CreateIcon runs.
        /// </summary>
        private Image Graphic = null;
        private RectTransform RectRoot;
        private GameObject cacheItem = null;
        /// <summary>
        /// Set at the end of CreateIcon; the update loop runs only while it is true.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// Drops the height so the projection ignores elevation. For example, a target at (3, 7,
        /// -2) gives (3, 0, -2). Without a target it returns the world origin.
        /// </summary>
        public Vector3 TargetPosition
        {
            get
            {
                if (_target == null)
                {
                    return Vector3.zero;
                }

                return new Vector3(_target.position.x, 0, _target.position.z);

            }
        }
        public Sprite Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
            }
        }
        public Color IconColor
        {
            get
            {
                return _iconColor;
            }
            set
            {
                _iconColor = value;
            }
        }
        public float IconSize
        {
            get
            {
                return _iconSize;
            }
            set
            {
                _iconSize = value;
            }
        }
        public Transform Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }
        /// <summary>
        /// When true, UpdatePosition leaves the icon's rotation alone.
        /// </summary>
        public bool IsStatic
        {
            get
            {
                return _isStatic;
            }
            set
            {
                _isStatic = value;
            }

        }

        [Inject]
        private IMiniMapService _miniMapService;

        [SerializeField]
        private bool _isStatic;

        #region MONO

        /// <summary>
        /// The icon is parented under the minimap UI root, not under this object, so it has to be
        /// destroyed here explicitly.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
            if (cacheItem != null)
            {
                Destroy(cacheItem);
            }
        }

        private void OnEnable()
        {

        }

        #endregion

        #region API

        public void Create(RectTransform uiRoot)
        {
            CreateIcon(uiRoot);
            StartCoroutine(UpdatePosition());
        }

        #endregion

        #region HELPERS

        // Este metodo crea el icono en el UI del minimapa
        private void CreateIcon(RectTransform minimapUIRoot)
        {
            // Instantiated without a parent and reparented below with worldPositionStays false, so
            // the icon keeps its prefab local layout under the root.
            cacheItem = Instantiate(_graphicPrefab);
            RectRoot = minimapUIRoot;
            Graphic = cacheItem.GetComponent<Image>();

            // Without a sprite, the prefab's own sprite and color stay in place.
            if (_icon != null) //Se le asigna el icono
            {
                Graphic.sprite = _icon;
                Graphic.color = _iconColor;
            }

            cacheItem.transform.SetParent(minimapUIRoot.transform, false);
            // Starts at the root's center; the first pass of the update loop moves it to the
            // projected spot.
            Graphic.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

            // With no target assigned, the icon follows this object's own transform.
            if (_target == null)
            {
                _target = GetComponent<Transform>();
            }
            _initialized = true;
        }

        //Este metodo mueve la posición del icono y lo escala segun su posición en el minimapa
        private IEnumerator UpdatePosition()
        {
            // The loop ends once the icon's Image has been destroyed, for example together with
            // the UI root.
            while (_initialized && !Graphic.IsDestroyed())
            {
                RectTransform rt = Graphic.GetComponent<RectTransform>();
                Vector3 targetPos = TargetPosition + _offSet;
                // Viewport coordinates run from 0 to 1 across the minimap camera's view.
                Vector2 iconPosition = _miniMapService.MiniMap.MinimapCamera.WorldToViewportPoint(targetPos);
                // Converts the viewport point into coordinates centered on the root. For example,
                // a 200x100 root with a viewport point of (0.75, 0.5) gives (150 - 100, 50 - 50) =
                // (50, 0).
                Vector2 position = new Vector2(iconPosition.x * RectRoot.sizeDelta.x - RectRoot.sizeDelta.x * 0.5f,
                    iconPosition.y * RectRoot.sizeDelta.y - RectRoot.sizeDelta.y * 0.5f);


                float size = _iconSize;
                if (IsOffScreen(position))
                {
                    if (_showOffScreen) //Si mi icono no esta en el area visible del minimapa se ajustará en el borde de el mismo
                    {
                        // Keeps the icon just inside the edge. For example, with a width of 200
                        // and a border of 0.01, x is limited to the range -99.99 to 99.99.
                        position.x = Mathf.Clamp(position.x, -RectRoot.sizeDelta.x * 0.5f + _borderOffScreen, RectRoot.sizeDelta.x * 0.5f - _borderOffScreen);
                        position.y = Mathf.Clamp(position.y, -RectRoot.sizeDelta.y * 0.5f + _borderOffScreen, RectRoot.sizeDelta.y * 0.5f - _borderOffScreen);
                        size = _offScreenSize;
                    }
                    else
                    {
                        // A size of 0 makes the lerp below shrink the icon to nothing, rather than
                        // disabling it.
                        size = 0;
                    }
                }
                else
                {
                    size = _iconSize;
                }

                rt.anchoredPosition = position;
                // The lerp factor uses the frame time at resume, not the 0.1 second wait. At 60
                // fps that is about 0.0167 * 8 ≈ 0.13, so each pass closes roughly 13% of the
                // remaining size gap.
                rt.sizeDelta = Vector2.Lerp(rt.sizeDelta, new Vector2(size, size), Time.deltaTime * 8f);

                if (!_isStatic)
                {
                    // Rotacion del icono segun se rote el objetivo al que sigue
                    Vector3 rotation = Vector3.zero;
                    // Negated so the icon turns the same visual way as the target does when seen
                    // from above.
                    rotation.z = -_target.eulerAngles.y;
                    rt.eulerAngles = rotation;

                }

                // The position is refreshed ten times a second rather than every frame.
                yield return new WaitForSeconds(0.1f);
            }
        }

        // verifica si el icono ya esta fuera del area visible del minimapa
        private bool IsOffScreen(Vector2 position)
        {
            // The right and top edges count as reached at _borderOffScreen inside the edge, the
            // left and bottom edges only at _borderOffScreen beyond it. For example, with a width
            // of 200 and a border of 0.01, the test is x ≥ 99.99 or x ≤ -100.01.
            return position.x >= RectRoot.sizeDelta.x * 0.5f - _borderOffScreen ||
                position.y >= RectRoot.sizeDelta.y * 0.5f - _borderOffScreen ||
                position.x <= -RectRoot.sizeDelta.x * 0.5f - _borderOffScreen ||
                position.y <= -RectRoot.sizeDelta.y * 0.5f - _borderOffScreen;
        }

        #endregion

    }
}
