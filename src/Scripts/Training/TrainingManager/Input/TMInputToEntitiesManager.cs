/*
 * Turns left and right mouse clicks into world picks. Once the camera service is ready, each click
 * casts a ray from the main camera through the cursor and takes the nearest hit. It then records
 * the picked object and point and raises OnClick. Right clicks on objects tagged
 * "P_TM_Editor_Asset" report that object and its position; every other hit reports only the hit
 * point.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TrainingManager
{
    public partial class TMInputToEntitiesManager : MonoBehaviour
    {
        public LayerMask layerMask;
        public float maxDistance = 500f;

        private IInputService _inputService;
        private IAWSCameraService _cameraService;

        private bool _isPerformingOperations;
        private bool _isInitialized;
        private bool _serviceReady;

        private Camera _camera;

        public GameObject SelectedGameObject;


        [Inject]
        public void Construct(IInputService inputService, IAWSCameraService cameraService)
        {
            _inputService = inputService;
            _cameraService = cameraService;
            // The camera is only known after this event, so Update ignores input until it fires.
            _cameraService.OnServiceReady += HandleOnServiceReady;
        }

        private void HandleOnServiceReady(IService service)
        {
            _camera = _cameraService.MainCamera.GetComponent<Camera>();
            _serviceReady = true;
        }
        
        /// <summary>
        /// Clears the previous selection first, so a click that hits nothing leaves
        /// SelectedGameObject null and SelectedGroundVector zero, and raises no event.
        /// </summary>
        private void TryToNotify(int key)
        {
            SelectedGameObject = null;
            SelectedGroundVector = Vector3.zero;

            _isPerformingOperations = true;
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);

            // At most five hits are considered per click.
            var hitList = new RaycastHit[5];

            // A mask of 0 is turned into -1, which means every layer.
            int layerMaskInt = layerMask.value != 0 ? layerMask.value : -1;

            QueryTriggerInteraction qHitTriggers = QueryTriggerInteraction.Ignore;
            // Left clicks also hit trigger colliders; right clicks ignore them.
            if (key == (int)ButtonPadID.LeftMouseButton)
            {
                qHitTriggers = QueryTriggerInteraction.Collide;
            }
            
            if (Physics.RaycastNonAlloc(ray, hitList, maxDistance, layerMaskInt, qHitTriggers) > 0)
            {
                RaycastHit nearestHit = hitList[0];
                // Slots beyond the returned count keep a null collider in this fresh array and are
                // skipped; among the rest, the smallest distance wins.
                for (int i = 1; i < hitList.Length; i++)
                {
                    if (hitList[i].collider != null && hitList[i].distance < nearestHit.distance)
                    {
                        nearestHit = hitList[i];
                    }
                }
                
                // A tagged asset reports its transform position rather than the hit point, so the
                // result is the object's origin.
                if (nearestHit.collider.CompareTag("P_TM_Editor_Asset") && key == (int) ButtonPadID.RightMouseButton)
                {
                    NotifyEvent(nearestHit.transform.position, nearestHit.transform.gameObject, key);
                }
                else
                {
                    NotifyEvent(nearestHit.point, null, key);
                }
            }

            _isPerformingOperations = false;
        }


        void Update()
        {
            if (!_serviceReady)
                return;

            // Skips input while a raycast is flagged as running on an enabled component.
            if (_isInitialized && _isPerformingOperations)
                return;

            if (_inputService.GetButtonDown((int)ButtonPadID.LeftMouseButton))
            {
                TryToNotify((int)ButtonPadID.LeftMouseButton);
            }

            if (_inputService.GetButtonDown((int)ButtonPadID.RightMouseButton))
            {
                TryToNotify((int)ButtonPadID.RightMouseButton);
            }
        }

        private void NotifyEvent(Vector3 point, GameObject go, int key)
        {
            SelectedGameObject = go;
            SelectedGroundVector = point;

            if (OnClick != null)
            {
                OnClick(point, go, key);
            }
        }


        private void OnEnable()
        {
            _isInitialized = true;
        }

        private void OnDisable()
        {
            _isInitialized = false;
        }


        private void OnDestroy()
        {
            _cameraService.OnServiceReady -= HandleOnServiceReady;
        }
    }
}
