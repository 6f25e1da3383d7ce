using TellaDor.SimulationInstance.DataModel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.DeformableMeshCollider
{
    public class DeformableMeshLODController : MonoBehaviour
    {
        private Transform _camera = null;
        [SerializeField]
        private float _distance = 50.0f;
        [SerializeField]
        private float _refreshTime = 1.0f;
        [SerializeField]
        private float _garbageCollectorRefreshTime = 2.0f;
        [SerializeField]
        private float _refreshRange = 2f;
        private MeshFilter _filter = null;
        private List<Mesh> _activeList = null;
        private List<MeshFilter> _highResList = new List<MeshFilter>();
        private List<MeshFilter> _lowResList = new List<MeshFilter>();
        [Inject]
        private IAWSCameraService _cameraService = null;
        private bool _listPopulated = true;
        [SerializeField]
        private List<MeshFilter> _meshFilters = null;
        public List<MeshFilter> MeshFilters => _meshFilters;
        [Inject]
        private IDeformableMeshesOperationsService _deformableMeshesOperationsService = null;
        private DeformableMeshZone _deformableMeshZone = null;
        public DeformableMeshZone MeshZone
        {
            get => _deformableMeshZone;
            set => _deformableMeshZone = value;
        }
        private MeshRenderer _lowMeshRenderer = null;


        /// <summary>
        /// Sentinel meaning no rebuild has happened yet; Remesh treats a previous position equal to
        /// it as forcing a rebuild.
        /// </summary>
        private Vector3 _fakeNullValue = Vector3.up * 1000.0f;
        private Vector3 _previousPos;
        public void InitLOD()
        {
            _lowMeshRenderer.sharedMaterial = _deformableMeshZone.ArrayMesh[0].GraphicMaterial;
            // Overrides both the serialized value and the 36 set after injection. Example: 6 tiles
            // with 8 vertices per side gives a 48-unit switch radius.
            _distance = _deformableMeshZone.NumOfTiles * _deformableMeshZone.VerticesPerTileSide;


            InitializeMeshLists();
            StartCoroutine(Remesh());
        }
        private bool _initialized = false;
        [Inject]
        private void InitializePostInject()
        {
            // The serialized tuning values are reset to fixed defaults here, so inspector edits to
            // them have no effect.
            _camera = _cameraService.MainCamera;
            _activeList = new List<Mesh>();
            _distance = 36.0f;
            _refreshTime = 1.0f;
            _refreshRange = 2.0f;
            _garbageCollectorRefreshTime = 2.0f;
            _fakeNullValue = Vector3.up * 1000.0f;
            _previousPos = _fakeNullValue;
            _listPopulated = true;
            _filter = gameObject.AddComponent<MeshFilter>();
            _lowMeshRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        private IEnumerator Remesh()
        {
            while (true)
            {
                float distCam = (_previousPos - _camera.position).magnitude;

                // Movement is measured in 3D from the last rebuild point, while tile selection
                // below uses only X and Z.
                if (_previousPos == _fakeNullValue || distCam > _refreshRange)
                {
                    _previousPos = _camera.position;
                    _activeList.Clear();

                    List<Matrix4x4> localMatrix = new List<Matrix4x4>();

                    // Distances
                    int i = 0;
                    float dX = 0;
                    float dZ = 0;

                    float pX = _camera.position.x;
                    float pZ = _camera.position.z;

                    for (i = 0; i < _meshFilters.Count; i++)
                    {
                        Vector3 vec = _meshFilters[i].transform.parent.position;
                        dX = vec.x - pX;
                        dZ = vec.z - pZ;

                        // The squared comparison in the XZ plane avoids a square root. Example:
                        // with _distance 36, a tile parent 30 and 25 units away gives 900 + 625 =
                        // 1525 > 1296, so the tile joins the combined low-res mesh and its
                        // high-res renderer is hidden.
                        if ((dX * dX + dZ * dZ) > _distance * _distance)
                        {
                            _activeList.Add(_meshFilters[i].sharedMesh);
                            // Expresses the tile's transform relative to this object, because
                            // CombineMeshes bakes these matrices into the vertices, which this
                            // object's own transform then places in the world.
                            localMatrix.Add(transform.worldToLocalMatrix * _meshFilters[i].transform.localToWorldMatrix);
                            // Index i is shared with _highResList because both lists are filled in
                            // the same order from ArrayMesh.
                            _highResList[i].GetComponent<Renderer>().enabled = false;
                        }
                        else
                        {
                            _highResList[i].GetComponent<Renderer>().enabled = true;
                        }
                    }

                    CombineInstance[] comb = new CombineInstance[_activeList.Count];

                    i = 0;
                    while (i < _activeList.Count)
                    {
                        comb[i].mesh = _activeList[i];
                        comb[i].transform = localMatrix[i];
                        i++;
                    }

                    // Destroys the previous combined mesh before replacing it, so one is not left
                    // behind on each rebuild.
                    Destroy(_filter.mesh);
                    _filter.mesh = new Mesh();
                    // Merging submeshes yields a single submesh, drawn with the one material set
                    // in InitLOD.
                    _filter.mesh.CombineMeshes(comb, true);
                    _filter.GetComponent<Renderer>().receiveShadows = true;
                }
                yield return new WaitForSeconds(_refreshTime);
            }
        }
        private void InitializeMeshLists()
        {
            for (int i = 0; i < _deformableMeshZone.ArrayMesh.Length; i++)
            {
                _highResList.Add(_deformableMeshZone.ArrayMesh[i].HighResMeshFilter);
                _lowResList.Add(_deformableMeshZone.ArrayMesh[i].LowResMeshFilter);
                // Low-res tile objects stay inactive; their meshes are seen only through the
                // combined mesh.
                _deformableMeshZone.ArrayMesh[i].LowResMeshFilter.gameObject.SetActive(false);
            }
            _meshFilters = _lowResList;
        }
        private void OnDestroy()
        {
            // Stops Remesh first, since it reads the lists that are nulled below.
            StopAllCoroutines();
            _activeList.Clear();
            _highResList.Clear();
            _lowResList.Clear();
            _activeList = null;
            _highResList = null;
            _lowResList = null;
        }
    }
}
