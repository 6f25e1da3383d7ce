/*
 * Keeps one square grid of height values for a deformable sand zone, split into numOfTiles ×
 * numOfTiles MeshController tiles that share an edge row and column of vertices, and lets diggers
 * set heights by tile and vertex index. Each height change marks the owning tile as dirty, and
 * also the tiles across a border when the vertex lies in a border band. A periodic coroutine
 * rebuilds dirty tiles, sums their sand counters and records them for a second coroutine that
 * sends network notices every half second. Crumbling works as a frontier: queued vertices pass
 * height to steep lower neighbours in BreakHeights, and the touched neighbours become the next
 * pass's queue. InitZone must run first, because it sizes the shared arrays, builds and links the
 * tiles, loads heights and settles the terrain before the loops start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System;
using System.Runtime.CompilerServices;
using System.IO;
using TellaDor.SimulatorModes;

namespace TellaDor.Services {
    /// <summary>
    /// Heights live in _vertexArray[x, y] by global vertex index. Tile (meshrow, meshcol) starts at
    /// x = meshcol × (vpts − 1) and y = meshrow × (vpts − 1). The first index runs along world Z
    /// and the second along world X, as InternalPos2WorldPos shows.
    /// </summary>
    public class DeformableMeshZone : MonoBehaviour {
        [Tooltip("Numero de tiles por lado. La zona estara formada por num_of_tiles^2")]
        [SerializeField]
        private int _numOfTiles = 4;
        [SerializeField]
        [Tooltip("Este valor indica cuanto mide cada lado de los tiles cuadrados que forman la zona")]
        private int _tileSideSize = 20;
        [Tooltip("Cada MaxFrame frames, las mallas checkean con sus alrededores para hacer correcciones de aspecto visual")]
        [SerializeField]
        private int _maxVisualFrame = 10;
        [Tooltip("Cada MaxFrame frames, las mallas checkean con sus alrededores para hacer correcciones del collider")]
        [SerializeField]
        private int _maxColFrame = 10;
        [Tooltip("Numero de vertices por cada lado de los tiles que forman la zona. Viene dado por la limitacion de vertices de Unity")]
        [Range(2, 252)]
        [SerializeField]
        private int _verticesPerTileSide = 20;
        [Tooltip("Cada normalsRecalculateTime segundos, las mallas recalculan el mapa de normales. ")]
        [SerializeField]
        private float _normalsRecalculateTime = 10;
        [Tooltip("La cantidad máxima de partículas que pueden aparecer al mismo tiempo en la malla")]
        [SerializeField]
        private int particlesAmount = 10;

        [Tooltip("Prefab de partículas que van a aparecer cuando se produce desmoronamiento en la malla deformable")]
        [SerializeField]
        private ParticleSystem sandParticles;
        /// <summary>
        /// Next pool slot PlayParticles will reuse.
        /// </summary>
        private int currentParticle = 0;
        private ParticleSystem[] particlesArray;

        [SerializeField]
        [Tooltip("Factor de interpolación para el cambio gradual de color de un vértice. A más alto el valor más rápido cambiará de color")]
        private float _colorModFactor = 0.25f;

        [Tooltip("Mapa de alturas inicial")]
        [SerializeField]
        private Texture2D _heightMap;
        [Tooltip("Textura que marca los limites del mapa de alturas \"por arriba\"")]
        [SerializeField]
        private Texture2D _limitHeightmap;
        /// <summary>
        /// Null unless _limitHeightmap is set; when present, SetPoint(int, int, float, bool)
        /// compares new values against this entry instead of _minHeight.
        /// </summary>
        private float[,] _limitHeight;
        [SerializeField]
        [Tooltip("Altura maxima global, aplicable cuando no hay mapa de alturas maximas activo")]
        private float _maxHeight = 100;
        [SerializeField]
        [Tooltip("Altura minima que puede alcanzar el mapa. Habria que sacarlo a la maquina que excava")]
        private float _minHeight = -10;
        [SerializeField]
        [Tooltip("Material grafico para el terreno")]
        private Material _graphicMaterial;
        [SerializeField]
        [Tooltip("Material fisico para el terreno")]
        private PhysicMaterial _physicMaterial;

        [SerializeField]
        [Tooltip("el prefab que da forma a las baldosas que forman la malla")]
        private GameObject _tilePrefab;

        [Tooltip("Multiplicador de vertices para el collider de la malla.")]
        [SerializeField]
        private float _colliderFactor = .5f;

        [SerializeField]
        [Tooltip("Factor de desmoronamiento de la arena, a más bajo el valor, menos inclinación necesita para desmoronarse")]
        private float _crumbleFactor = 0.7f;
        /// <summary>
        /// Threshold for points queued through SetAuxValuesForSmooth; each call overwrites it, so
        /// the last caller's value applies to every queued aux point.
        /// </summary>
        private float _auxCrumbleFactor = 0.7f;

        [SerializeField]
        [Tooltip("Cada cuanto tiempo se actualiza el aspecto visual de las mallas.")]
        float _meshRefreshRate = 0.1f;

        [Tooltip("Indica qué vehiculo va a operar sobre esta zona.")]
        [SerializeField]
        private string _vehicleName;
        [Tooltip("Para que la arena se pinte de otro color al ser manipulada. DESARROLLO PENDIENTE.")]
        public bool m_paint;
        /// <summary>
        /// This and m_save are one-shot triggers: Update runs the action and sets the flag back to
        /// false.
        /// </summary>
        [Tooltip("Al presionarse, iguala el mapa de alturas de la malla deformable a la malla del terreno que tenga debajo.")]
        public bool m_adaptate;
        [Tooltip("Salva el mapa de alturas actual en la carpeta HeightMaps")]
        public bool m_save;
        /// <summary>
        /// Consumed by the UpdateTerrain coroutine, which zeroes every tile's counter in its next
        /// pass and then clears the flag.
        /// </summary>
        [Tooltip("Resetea el contador de totalSandManipulated, util para el debugeo cuando compruebas si una maquina está creando o destruyendo arena al manipularla")]
        public bool reset;

        [SerializeField]
        private MeshController[] _arrayMesh;
        /// <summary>
        /// Frontier of global vertex indices awaiting a crumble check with _crumbleFactor;
        /// SmoothTerrain replaces it with the points touched in each pass.
        /// </summary>
        private HashSet<Vector2> _smoothPoints = new HashSet<Vector2>();
        /// <summary>
        /// Points queued from outside through SetAuxValuesForSmooth; processed in one pass with
        /// _auxCrumbleFactor and the short obstacle ray, then cleared.
        /// </summary>
        private HashSet<Vector2> _auxSmoothPoints = new HashSet<Vector2>();

        [SerializeField]
        [Tooltip("id de la malla deformable")]
        private int _id;
        /// <summary>
        /// Divisor for the border band: _squareDivNum = _verticesPerTileSide / _numOfDivision.
        /// </summary>
        private int _numOfDivision = 4;
        /// <summary>
        /// Tile indices changed since the last network notice; filled by the UpdateTerrain
        /// coroutine and drained by NetUpdateMeshes.
        /// </summary>
        private List<int> _tilesModified = new List<int>();
        /// <summary>
        /// Radius in vertices of the colour disc SetVertexModified updates around each changed
        /// vertex.
        /// </summary>
        private int _paintRadius = 5;
        [Tooltip("Es la cantidad de arena que se ha manipulado desde que se pulsó reset. Un número negativo quiere decir que se está subiendo más altura de la que se baja en la arena al manipularla, o sea qu3 se está creando arena de más. Y viceversa con u numero positivo")]
        [SerializeField]
        private float totalSandManipulated = 0;
        [Tooltip("El layer que bloquea el desmoronamiento de la arena cuando se detecta sobre ella")]
        public string _obstacleLayer;

        public MeshController[] ArrayMesh { get => _arrayMesh; set => _arrayMesh = value; }
        public float ColliderFactor { get => _colliderFactor; set => _colliderFactor = value; }
        public int TileSideSize { get => _tileSideSize; }
        public int VerticesPerTileSide { get => _verticesPerTileSide; }
        public int NumOfTiles { get => _numOfTiles; }
        public int Id { get => _id; set => _id = value; }
        /// <summary>
        /// Returns the shared height grid itself, since arrays are reference types, not a copy.
        /// </summary>
        public float[,] VertexArray { get => _vertexArray; set => _vertexArray = value; }
        public string VehicleName { get => _vehicleName; }

        // Some variables...
        float[,] _vertexArray; // AltitudMapaPuntos
        Mesh _mesh;
        /// <summary>
        /// Per-vertex colour blend state (prevValue/actualValue) with the same size and indexing as
        /// _vertexArray.
        /// </summary>
        VextexModification[,] _vertexModified;

        /// <summary>
        /// World distance between adjacent vertices.
        /// </summary>
        float _squareSize;
        /// <summary>
        /// When false, BreakHeights skips obstacle raycasts; InitZone keeps it false during the
        /// initial settle and sets it true at the end.
        /// </summary>
        bool _beCarefulWithObstacles = false;

        /// <summary>
        /// Width in vertices of the border band Check_Mesh_Dirty uses to decide when to dirty
        /// neighbouring tiles too.
        /// </summary>
        int _squareDivNum;

        /// <summary>
        /// Length of each side of _vertexArray: tiles times vertices per tile, e.g. 4 × 20 = 80.
        /// </summary>
        int _verticesPerMeshZoneSide;


        // Some auxiliar objects to avoid unnecessary new...
        RaycastHit _hit;
        /// <summary>
        /// Scratch references reused by CreateTilesMesh and AddTilesNeighbors.
        /// </summary>
        GameObject auxNewMesh;
        MeshController auxMeshController;

        /// <summary>
        /// May be null; CreateTilesMesh then falls back to Instantiate.
        /// </summary>
        [Inject]
        private IGameObjectCreationService _gameObjectCreationService;

        /// <summary>
        /// Receives per-tile change notices from NetUpdateMeshes.
        /// </summary>
        [Inject]
        private IDeformableMeshesOperationsService _deformableMeshesOperationsService;

        /// <summary>
        /// Queried in InitZone to add an extra terrain update in replay mode.
        /// </summary>
        [Inject]
        private TellaDor.SimulatorModes.ISimulatorModes simMode;

        /// <summary>
        /// Order matters: the arrays depend on the sizes computed first, tiles must exist before
        /// neighbours are linked, and LoadHeight runs after InitMesh so loaded heights overwrite
        /// the zeros. isClient skips the refresh and network coroutines.
        /// </summary>
        public void InitZone(bool isClient = false)
        {
            // Example with defaults: 4 × 20 = 80 vertices per side, _squareDivNum = 20 / 4 = 5,
            // _squareSize = 20 / 20f = 1; the float cast keeps fractions, so 20 / 30 gives 0.667
            // rather than 0.
            _verticesPerMeshZoneSide = _numOfTiles * _verticesPerTileSide;
            _squareDivNum = _verticesPerTileSide / _numOfDivision;
            _squareSize = _tileSideSize / (float)_verticesPerTileSide;
            _arrayMesh = new MeshController[_numOfTiles * _numOfTiles];
            _vertexArray = new float[_verticesPerMeshZoneSide, _verticesPerMeshZoneSide];
            _vertexModified = new VextexModification[_verticesPerMeshZoneSide, _verticesPerMeshZoneSide];
            InstantiateParticles(sandParticles);
            InitMesh();

            CreateTilesMesh();
            AddTilesNeighbors();
            LoadHeight();

            //Initial smooth. Esto es para arreglar el terreno para las simulaciones que no sirvan para manipular arena... La arena no cambia de altura, es demasiado pesada, pero si que hay que 
            //acomodarla cuando debuguemos el tema de las plataformas grandes para el eluminaiton hecho con este componente y de sustitución del terreno esculpido.

            SmoothInit();
            // No raycasts while the loaded terrain settles.
            _beCarefulWithObstacles = false;
            // Ends when a pass reports no affected points, meaning every queued vertex differs
            // from each valid neighbour by at most _crumbleFactor.
            while (_smoothPoints.Count > 0)
            {
                SmoothTerrain();
            }
            if (!isClient) {
                // One synchronous pass builds every tile marked dirty at creation before the
                // periodic coroutine starts.
                UpdateTerrain();
                StartCoroutine(UpdateTerrain(_meshRefreshRate));

                // Starts the half-second notifier, which shares _tilesModified with the coroutine
                // above.
                NetUpdatingMeshes();
            }

            // Sub-Sampling til appear in windows... Por eso se comprueba si está en la ventanita de replay
            if(simMode.IsReplayMode()){
                UpdateTerrain();

            }
            // From here on, crumbling checks for obstacles above lower neighbours.
            _beCarefulWithObstacles = true;

        }

        /// <summary>
        /// Update terrain variation
        /// </summary>
        private void SmoothTerrain()
        {

            // One crumble pass: each queued point may move height to its neighbours, and every
            // neighbour BreakHeights reports joins the next frontier. The set removes duplicates
            // when two points touch the same neighbour.
            HashSet<Vector2> auxSet = new HashSet<Vector2>();

            Vector2[] auxSetPoints;
            int auxArraySize;
            foreach (Vector2 point in _smoothPoints)
            {
                auxArraySize = BreakHeights(point, _crumbleFactor, out auxSetPoints);
                for (int i = 0; i < auxArraySize; i++)
                {
                    if (!auxSet.Contains(auxSetPoints[i]))
                    {
                        auxSet.Add(auxSetPoints[i]);
                    }

                }
            }

            // Externally queued points use their own factor and the short obstacle ray, and are
            // consumed in this single pass.
            if (_auxSmoothPoints.Count > 0)
            {
                foreach (Vector2 point in _auxSmoothPoints)
                {
                    auxArraySize = BreakHeights(point, _auxCrumbleFactor, out auxSetPoints, true);
                    for (int i = 0; i < auxArraySize; i++)
                    {
                        if (!auxSet.Contains(auxSetPoints[i]))
                        {
                            auxSet.Add(auxSetPoints[i]);
                        }

                    }
                }
                _auxSmoothPoints.Clear();
            }

            _smoothPoints.Clear();
            // The new frontier replaces the old one; an empty result stops the InitZone loop.
            _smoothPoints = new HashSet<Vector2>(auxSet);
            auxSet.Clear();
            auxSetPoints = null;
            auxSet = null;
        }

        /// <summary>
        /// Starts FileSavePNG by name, so the file is written after the current frame ends.
        /// </summary>
        public void Save_Height()
        {
            StartCoroutine("FileSavePNG");
        }

        /// <summary>
        /// Add or remove sand in point
        /// </summary>
        /// <param name="mesh_ID"></param>
        /// <param name="vertex"></param>
        /// <param name="value_of_digg"></param>
        public void AddOrRemoveInPoint(int mesh_ID, int vertex, float value_of_digg, bool smooth = false)
        {
            // vertex is row-major within its tile and mesh_ID is row-major over tiles. E.g. with
            // 20 vertices and 4 tiles, vertex 45 in mesh 6 is row 2, col 5 of tile row 1, col 2.
            // The results go into the shared fields row, col, meshrow and meshcol.
            row = vertex / _verticesPerTileSide;
            col = vertex % _verticesPerTileSide;

            meshrow = mesh_ID / _numOfTiles;
            meshcol = mesh_ID % _numOfTiles;

            // Writes the height without the floor check that SetPoint(int, ...) applies; smooth
            // also queues the vertex for crumbling.
            AddOrRemoveInPoint(col, row, meshcol, meshrow, value_of_digg, smooth);
            // Marks the owning tile, plus neighbours when the vertex sits in the border band, so
            // the next update rebuilds them.
            Check_Mesh_Dirty(col, row, meshcol, meshrow);
        }

        /// <summary>
        /// Takes global indices, as the smoothing code queues them, and splits them with a stride
        /// of _verticesPerTileSide − 1 because neighbouring tiles share an edge. E.g. x = 25 with
        /// 20 vertices gives meshcol 1, col 6, which maps back to 1 × 20 + 6 − 1 = 25. A shared
        /// index such as 19 resolves to the higher tile (meshcol 1, col 0). Returns whether
        /// Mod_Vertex wrote the value.
        /// </summary>
        public bool SetPoint(Vector2 point, float value_of_digg)
        {
            int meshcol = (int)point.x / (_verticesPerTileSide - 1);
            int meshrow = (int)point.y / (_verticesPerTileSide - 1);

            int col = (int)point.x % (_verticesPerTileSide - 1);
            int row = (int)point.y % (_verticesPerTileSide - 1);

            bool haveMade = Mod_Vertex(col, row, meshcol, meshrow, value_of_digg);
            Check_Mesh_Dirty(col, row, meshcol, meshrow);
            return haveMade;

        }

        /// <summary>
        /// Sets a vertex from tile-local indices and returns old minus new height, positive when
        /// digging down (3.0 → 2.5 gives 0.5). A rejected value leaves the vertex untouched and
        /// returns 0.
        /// </summary>
        public float SetPoint(int mesh_ID, int vertex, float value_of_digg, bool smooth = false)
        {

            float yVariation = 0;

            int meshrow;
            int meshcol;

            int col;
            int row;

            row = vertex / _verticesPerTileSide;
            col = vertex % _verticesPerTileSide;

            meshrow = mesh_ID / _numOfTiles;
            meshcol = mesh_ID % _numOfTiles;

            // Floor check: without a limit map the value must be at least _minHeight, and with one
            // it must be at least the map's entry for this vertex. meshcol × _verticesPerTileSide
            // + col − meshcol equals meshcol × (_verticesPerTileSide − 1) + col, the global index
            // once shared edges are counted.
            if ((_limitHeight == null && value_of_digg >= _minHeight) || (_limitHeight != null && value_of_digg >= _limitHeight[meshcol * _verticesPerTileSide + col - meshcol, meshrow * _verticesPerTileSide + row - meshrow]))
            {

                // Read before AddOrRemoveInPoint overwrites the height.
                yVariation = _vertexArray[meshcol * _verticesPerTileSide + col - meshcol, meshrow * _verticesPerTileSide + row - meshrow] - value_of_digg;

                SetVertexModified(ref _vertexModified, meshcol * _verticesPerTileSide + col - meshcol, meshrow * _verticesPerTileSide + row - meshrow, _paintRadius, true);

                Vector3 currentPoint = transform.position;
                currentPoint.Set(currentPoint.x + meshcol * _tileSideSize, currentPoint.y, currentPoint.z);

                AddOrRemoveInPoint(col, row, meshcol, meshrow, value_of_digg, smooth);
                Check_Mesh_Dirty(col, row, meshcol, meshrow);
            }

            return yVariation;
        }

        /// <summary>
        /// Check if the point is valid
        /// </summary>
        /// <param name="currentPoint"> Current center point</param>
        /// <param name="nPoint">New point</param>
        /// <returns></returns>
        public bool PointValid(Vector2 currentPoint, Vector2 nPoint)
        {
            // Accepts points at least 5 vertices from every side of the zone; with 80 vertices per
            // side the valid range is 5 to 74. BreakHeights uses it to skip neighbours in the
            // outer band.
            return nPoint.x >= 5 & nPoint.y >= 5 & nPoint.x < _verticesPerMeshZoneSide - 5 & nPoint.y < _verticesPerMeshZoneSide - 5;
        }

        /// <summary>
        /// Set vertex to be modified
        /// </summary>
        /// <param name="VertexModified"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="Radius"></param>
        /// <param name="value"></param>
        public void SetVertexModified(ref VextexModification[,] VertexModified, int x, int y, int Radius, bool value, bool autoPaint = false)
        {
            // Updates the colour blend in a disc around (x, y) when m_paint is on. autoPaint sets
            // full strength, otherwise strength grows by Time.deltaTime per call up to 1, and
            // value false clears it. Each touched entry keeps its previous strength in prevValue.
            // The fields limit, Radius2, Dist and alpha serve as scratch.
            limit = _verticesPerMeshZoneSide;
            if (m_paint)
            {
                int minx = x - Radius;
                int miny;
                int maxx = x + Radius;
                miny = y - Radius;
                int maxy = y + Radius;

                // Clamps the square to the grid; maxx and maxy are exclusive loop bounds, so index
                // limit itself is never touched.
                if (minx < 0) minx = 0;
                if (miny < 0) miny = 0;
                if (maxx > limit) maxx = limit;
                if (maxy > limit) maxy = limit;

                Radius2 = Radius * Radius;

                Dist = 0;

                for (int i = minx; i < maxx; i++)
                {
                    for (int j = miny; j < maxy; j++)
                    {

                        int dx = Mathf.Abs(x - i);
                        int dy = Mathf.Abs(y - j);
                        Dist = dx * dx + dy * dy;

                        // Strict comparison: with radius 5, a vertex at dx 3, dy 4 (distance² 25)
                        // is left out.
                        if (Dist < Radius2)
                        {
                            if (value)
                            {
                                if (autoPaint)
                                {
                                    alpha = 1;
                                }
                                else
                                {
                                    alpha = VertexModified[i, j].actualValue + Time.deltaTime;

                                    if (alpha > 1)
                                    {
                                        alpha = 1;
                                    }
                                }
                            }
                            else
                            {
                                alpha = 0;
                            }

                            VertexModified[i, j].prevValue = VertexModified[i, j].actualValue;
                            VertexModified[i, j].actualValue = alpha;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Update and Recalculate the geometry for each mesh
        /// </summary>
        public void UpdateTerrain()
        {

            // Synchronous variant used at startup: each dirty tile gets its normals refreshed,
            // then mUpdate repeats until the tile clears its own dirty flag. The method therefore
            // returns only after every dirty tile is rebuilt, and it ends with one crumble pass.
            for (int i = 0; i < _numOfTiles * _numOfTiles; i++)
            {
                if (_arrayMesh[i].dirty)
                {
                    if (_arrayMesh[i].normalsDirty)
                    {
                        _arrayMesh[i].NormalsUpdate();
                    }

                    while (_arrayMesh[i].dirty)
                    {
                        _arrayMesh[i].mUpdate(ref _vertexArray, ref _vertexModified);
                    }
                }
            }

            SmoothTerrain();
        }
#region Scripts_Netamente_Web

        /// <summary>
        /// Forwards a tile change for this zone's Id to the network side of the operations service.
        /// </summary>
        public void NotifyTileUpdated(int tileindex)
        {
            _deformableMeshesOperationsService.NetNotifyMeshTileModified(Id, tileindex);
        }

        /// <summary>
        /// Converts one tile's local vertex indices to global indices and queues them for the next
        /// SmoothTerrain pass. E.g. vertex 45 in tile 5 of a 4 × 4 zone with 20 vertices becomes (1
        /// × 19 + 5, 1 × 19 + 2) = (24, 21).
        /// </summary>
        public void SetAuxValuesForSmooth(int meshID, int[] vertexes, float auxCrumbleFactor)
        {
            foreach (int vertex in vertexes)
            {
                int row = vertex / _verticesPerTileSide;
                int col = vertex % _verticesPerTileSide;

                int meshrow = meshID / _numOfTiles;
                int meshcol = meshID % _numOfTiles;
                Vector2 aux = new Vector2(meshcol * _verticesPerTileSide + col - meshcol, meshrow * _verticesPerTileSide + row - meshrow);
                if (!_auxSmoothPoints.Contains(aux)) _auxSmoothPoints.Add(aux);
            }


            _auxCrumbleFactor = auxCrumbleFactor;
        }

        /// <summary>
        /// Discards changes recorded so far before starting the notifier, so only tiles changed
        /// afterwards are reported.
        /// </summary>
        public void NetUpdatingMeshes()
        {
            _tilesModified.Clear();
            StartCoroutine(NetUpdateMeshes());
        }

        /// <summary>
        /// Terminar el dummy
        /// </summary>
        public void Dispose()
        {
            // Stops both coroutines first so neither reads the arrays after they are released. The
            // zone's collections are left null, so no other member should be used afterwards.
            StopAllCoroutines();

            _tilesModified.Clear();
            _tilesModified = null;

            _limitHeight = null;
            _vertexArray = null;
            _vertexModified = null;

            _smoothPoints.Clear();
            _smoothPoints = null;

            foreach(MeshController e in ArrayMesh)
            {
                e.Dispose();
            }

            _arrayMesh = null;

            // particlesArray is only built when a prefab was assigned, so the same check guards
            // this loop.
            if(sandParticles != null)
            {
                for (int i = 0; i < particlesArray.Length; i++)
                {
                    Destroy(particlesArray[i]);
                }

                particlesArray = null;
            }

        }

        /// <summary>
        /// Update visual and colliders
        /// </summary>
        IEnumerator UpdateTerrain(float meshRefreshRate)
        {
            // Periodic refresh: each pass sums the tiles' sand counters and runs mUpdate once per
            // dirty tile, not until clean as the synchronous version does. It also records the
            // tile for network notice, refreshes pending normals and runs one crumble pass, then
            // waits meshRefreshRate seconds.
            while (true)
            {
                // Zeroed each pass so the field shows the current total rather than a running sum
                // of sums.
                totalSandManipulated = 0;
                for (int i = 0; i < _numOfTiles * _numOfTiles; i++)
                {
                    if (reset)
                    {
                        _arrayMesh[i].totalSandManipulated = 0;
                    }
                    totalSandManipulated += _arrayMesh[i].totalSandManipulated;
                    if (_arrayMesh[i].dirty)
                    {

                        _arrayMesh[i].mUpdate(ref _vertexArray, ref _vertexModified);
                        if(!_tilesModified.Contains(i)) _tilesModified.Add(i);
                    }
                    if (_arrayMesh[i].normalsDirty)
                    {
                        _arrayMesh[i].NormalsUpdate();
                    }
                }
                // Cleared after the loop so that every tile saw the reset during this pass.
                reset = false;
                SmoothTerrain();

                yield return new WaitForSeconds(meshRefreshRate);
            }
        }

        /// <summary>
        /// Every 0.5 s, sends each recorded tile index through both notification paths and then
        /// empties the list. Both coroutines run on the main thread, so the list does not change
        /// during this loop.
        /// </summary>
        IEnumerator NetUpdateMeshes()
        {
            while (true)
            {
                for (int i = 0; i < _tilesModified.Count; i++)
                {
                    NotifyTileUpdated(_tilesModified[i]);
                    _deformableMeshesOperationsService.NotifyTileModified(Id, _tilesModified[i]);
                }
                _tilesModified.Clear();
                yield return new WaitForSeconds(.5f);
            }
        }

        #endregion
        #region Smooth_Methods
        /// <summary>
        /// Compares a point with its eight neighbours. A neighbour lower by more than crumbleFactor
        /// is raised by one eighth of the difference unless an obstacle is found above it. The
        /// centre drops by the sum of those raises plus 0.05; e.g. centre 2.0, neighbour 1.0,
        /// factor 0.7 gives neighbour 1.125 and centre 2.0 − 0.175 = 1.825. Every neighbour past
        /// the threshold, whether higher, lower, moved or blocked, goes into pointsAffected and is
        /// counted in the return value.
        /// </summary>
        private int BreakHeights(Vector2 point, float crumbleFactor, out Vector2[] pointsAffected, bool vertexOnlyDescendWhenObstacle = false)
        {
            Vector2 auxPoint = point;
            int secondaryDeformation = 0;
            int deformationFactor = 0;
            // Nine slots suffice, since at most eight neighbours are written.
            pointsAffected = new Vector2[9];

            float curHeight = _vertexArray[(int)point.x, (int)point.y]; //Para no escarbar casos raros...

            float adjHeight = 0f;

            float diference;

            float fullHight = 0.05f;

            int auxID = GetPointMeshID(point);


            for (int i = -1; i < 2; i++)
            {


                for (int j = -1; j < 2; j++)
                {

                    auxPoint.Set(point.x + i, point.y + j);

                    auxID = GetPointMeshID(auxPoint);


                    // Neighbours within 5 vertices of the zone edge are skipped entirely.
                    if (PointValid(point, auxPoint))
                    {

                        adjHeight = _vertexArray[(int)auxPoint.x, (int)auxPoint.y];
                        if (i != 0 || j != 0)
                        {

                            diference = System.Math.Abs(adjHeight - curHeight);
                            if (diference > crumbleFactor)
                            {

                                if (adjHeight < curHeight)
                                { //Si es más bajo... arena que desciende...

                                    Vector3 lPos = InternalPos2WorldPos(auxPoint);
                                    lPos.Set(lPos.x, lPos.y + _vertexArray[(int)auxPoint.x, (int)auxPoint.y], lPos.z);

                                    bool collided = false;
                                    // Rays start at the neighbour's surface and point up, hitting
                                    // only _obstacleLayer.
                                    if (_beCarefulWithObstacles)
                                    {

                                        // Aux points use a ray only as long as the planned raise
                                        // (diff / 8), so only obstacles right above the surface
                                        // block the move; normal points use a 1000-unit ray.
                                        if (vertexOnlyDescendWhenObstacle)
                                        {
                                            // Nos aseguramos de que solo desciende cuando detecta un objeto...
                                            collided = Physics.Raycast(lPos, Vector3.up, out _hit, diference/8, 1 << LayerMask.NameToLayer(_obstacleLayer));
                                        }
                                        else
                                        {
                                            collided = Physics.Raycast(lPos, Vector3.up, out _hit, 1000, 1 << LayerMask.NameToLayer(_obstacleLayer));

                                        }

                                    }

                                    if (!collided)
                                    {
                                        // SetPoint returns false when Mod_Vertex rejects the
                                        // indices; the neighbour is then neither raised in the
                                        // tally nor queued.
                                        if (SetPoint(auxPoint, adjHeight + diference/8))
                                        {

                                            fullHight += diference/8;
                                            deformationFactor++;
                                            pointsAffected[secondaryDeformation] = auxPoint;
                                            secondaryDeformation++;
                                            PlayParticles(lPos);
                                        }

                                    }
                                    else
                                    {
                                        // A blocked neighbour is still queued, so it is checked
                                        // again in the next pass.
                                        pointsAffected[secondaryDeformation] = auxPoint;
                                        secondaryDeformation++;
                                    }

                                }
                                else
                                {
                                    // Si es más alto
                                     pointsAffected[secondaryDeformation] = auxPoint;
                                    // A higher neighbour is queued so it can crumble onto this
                                    // point in the next pass.
                                    secondaryDeformation++;

                                }

                            }
                        }
                    }

                }

            }
            // Neighbours gain the sum of their raises, while the centre loses that sum plus the
            // 0.05 start value, and only if at least one neighbour moved.
            if (deformationFactor > 0)
            {

                SetPoint(point, curHeight - fullHight);

                // When the loop ends, auxPoint holds the last neighbour examined, (x + 1, y + 1),
                // so the burst plays there.
                PlayParticles(InternalPos2WorldPos(auxPoint));

            }

            return secondaryDeformation;
        }
        #endregion

        #region Initialize_Methods
        /// <summary>  
        /// Initialize Mesh with 0s
        /// </summary>
        private void InitMesh()
        {
            // Zeroes every height; with value false, SetVertexModified also clears colour strength
            // when m_paint is on.
            for (int i = 0; i < _verticesPerMeshZoneSide; i++)
            {
                for (int j = 0; j < _verticesPerMeshZoneSide; j++)
                {

                    _vertexArray[i, j] = 0;
                    SetVertexModified(ref _vertexModified, (int)i, (int)j, _paintRadius, false);
                }
            }
        }

        /// <summary>
        /// Load height from texture
        /// </summary>
        private void LoadHeight()
        {
            // Heights become _maxHeight × grayscale, e.g. grey 0.5 with the default 100 gives 50;
            // autoPaint marks each loaded vertex at full colour strength.
            if (_heightMap)
            {
                for (int i = 0; i < _verticesPerMeshZoneSide; i++)
                {
                    for (int j = 0; j < _verticesPerMeshZoneSide; j++)
                    {

                        float hValue = GetPixelProportional(i, j, _heightMap);
                        _vertexArray[i, j] = _maxHeight * hValue;
                        SetVertexModified(ref _vertexModified, (int)i, (int)j, _paintRadius, true, true);

                    }
                }
            }

            // Sampled the same way but stored separately. It is only allocated when a texture is
            // assigned, which is what switches SetPoint to the map branch.
            if (_limitHeightmap != null)
            {
                _limitHeight = new float[_verticesPerMeshZoneSide, _verticesPerMeshZoneSide];
                for (int i = 0; i < _verticesPerMeshZoneSide; i++)
                {
                    for (int j = 0; j < _verticesPerMeshZoneSide; j++)
                    {

                        float hValue = GetPixelProportional(i, j, _limitHeightmap);
                        _limitHeight[i, j] = _maxHeight * hValue;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the height grid as a greyscale PNG scaled so that _maxHeight is white; the
        /// array's first index becomes the pixel column.
        /// </summary>
        IEnumerator FileSavePNG()
        {

            yield return new WaitForEndOfFrame();

            int size = _verticesPerMeshZoneSide;

            Color[] colors = new Color[size * size];

            Texture2D tex = new Texture2D(size, size, TextureFormat.RGB24, false);
            tex.wrapMode = TextureWrapMode.Clamp;

            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {

                    float hValue = _vertexArray[x, y] / _maxHeight;
                    Color col = new Color(hValue, hValue, hValue, 1f);
                    colors[(y * size) + x] = col;
                }
            }

            tex.SetPixels(colors);
            tex.Apply();

            var bytes = tex.EncodeToPNG();

            // The texture is only needed for encoding and is released immediately.
            UnityEngine.Object.Destroy(tex);
            string path = Application.dataPath + "/HeightMaps";
            if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);

            // Picks the first free name from Heightmap1 to Heightmap9. When all nine exist the
            // loop stops at 10, and Heightmap1 is deleted and rewritten, so this method keeps at
            // most nine such files.
            int i = 1;
            i = 1;
            while (i < 10)
            {
                if (!System.IO.File.Exists(path + "/Heightmap"+ i + ".png")) break;

                i++;
            }
            if (i == 10)
            {
                i = 1; 
                if (System.IO.File.Exists(path+ "/Heightmap1.png")) {
                    System.IO.File.Delete(path + "/Heightmap1.png");
                }
            }

            File.WriteAllBytes(path + "/Heightmap" + i + ".png", bytes);

        }

        /// <summary>
        /// Create Tiles Mesh
        /// </summary>
        private void CreateTilesMesh()
        {
            // i is the tile's X step and j its Z step, and meshID = i × _numOfTiles + j, so the
            // row part of an ID follows world X.
            for (int i = 0; i < _numOfTiles; i++)
            {
                for (int j = 0; j < _numOfTiles; j++)
                {
                    auxNewMesh = ObjectUtil.IsNull(_gameObjectCreationService) ?
                        Instantiate(_tilePrefab) : _gameObjectCreationService.Create(_tilePrefab);
                    auxNewMesh.transform.parent = transform;
                    auxNewMesh.transform.localPosition = Vector3.zero;
                    int meshID = i * _numOfTiles + j;

                    // Tiles are spaced _tileSideSize − _squareSize apart so that neighbours share
                    // an edge row of vertices; with 20 and 1 the origins are 0, 19, 38 and 57.
                    auxNewMesh.transform.position += new Vector3(
                        i * _tileSideSize - (i * _squareSize),
                        0,
                        j * _tileSideSize - (j * _squareSize));

                    auxMeshController = auxNewMesh.GetComponent<MeshController>();
                    auxMeshController.Num_X = _verticesPerTileSide;
                    auxMeshController.Num_Y = _verticesPerTileSide;
                    auxMeshController.Mesh_ID = meshID;
                    auxMeshController.Length_X = _squareSize;
                    auxMeshController.Width_Y = _squareSize;
                    auxMeshController.Tiles = _numOfTiles;
                    auxMeshController.MaxVisualFrame = _maxVisualFrame;
                    auxMeshController.MaxColFrame = _maxColFrame;
                    auxMeshController.NormalsRecalculateTime = _normalsRecalculateTime;
                    auxMeshController.ColorModFactor = _colorModFactor;
                    // Marked dirty so the first update builds its geometry.
                    auxMeshController.Set_Dirty(true);
                    auxNewMesh.name = "Mesh" + i + ":" + j;
                    // Each tile receives the shared arrays plus its offsets into them: j × (vpts −
                    // 1) along the first index and i × (vpts − 1) along the second.
                    auxMeshController.Initialize(
                         ref _vertexArray,
                        ref _vertexModified,
                        j * _verticesPerTileSide - j,
                        i * _verticesPerTileSide - i, this
                        );
                    auxMeshController.GraphicMaterial = _graphicMaterial;
                    auxMeshController.PhysicMaterial = _physicMaterial;
                    _arrayMesh[meshID] = auxMeshController;
                }
            }
        }

        /// <summary>
        /// Links each tile to the surrounding tiles in the grid: corner tiles get 3, edge tiles 5
        /// and inner tiles 8. Must run after CreateTilesMesh has filled _arrayMesh.
        /// </summary>
        private void AddTilesNeighbors()
        {
            for (int i = 0; i < _numOfTiles; i++)
            {
                for (int j = 0; j < _numOfTiles; j++)
                {
                    int meshID = i * _numOfTiles + j;
                    auxMeshController = _arrayMesh[meshID];

                    int indexPlusPlus = i - 1;
                    if (i > 0)
                    {
                        auxMeshController.mNeighbors.Add(_arrayMesh[indexPlusPlus * _numOfTiles + j]);
                        if (j > 0) auxMeshController.mNeighbors.Add(_arrayMesh[indexPlusPlus * _numOfTiles + j - 1]);
                        if (j < _numOfTiles - 1) auxMeshController.mNeighbors.Add(_arrayMesh[indexPlusPlus * _numOfTiles + j + 1]);

                    }

                    if (i < _numOfTiles - 1)
                    {
                        indexPlusPlus = i + 1;

                        auxMeshController.mNeighbors.Add(_arrayMesh[indexPlusPlus * _numOfTiles + j]);//Derecha
                        if (j > 0) auxMeshController.mNeighbors.Add(_arrayMesh[indexPlusPlus * _numOfTiles + j - 1]);
                        if (j < _numOfTiles - 1) auxMeshController.mNeighbors.Add(_arrayMesh[indexPlusPlus * _numOfTiles + j + 1]);




                    }
                    if (j > 0)
                    {

                        auxMeshController.mNeighbors.Add(_arrayMesh[i * _numOfTiles + j - 1]);
                    }


                    if (j < _numOfTiles - 1)
                    {
                        auxMeshController.mNeighbors.Add(_arrayMesh[i * _numOfTiles + j + 1]);
                    }
                    _arrayMesh[meshID] = auxMeshController;
                }

            }
        }
#endregion

        /// <summary>
        /// Takes tile-local row and col. With 20 vertices (band 5), row 2 → Mod_Down_Edge, row 17 →
        /// Mod_Up_Edge, row 10 col 3 → Mod_L_Edge, row 10 col 10 → owning tile only. The row bands
        /// are checked first; corners are handled inside Mod_Down_Edge and Mod_Up_Edge.
        /// </summary>
        private void Check_Mesh_Dirty(int col, int row, int meshcol, int meshrow)
        {
            // Mirar los bordes
            if (row < _squareDivNum) /// Si está en borde
            {
                Mod_Down_Edge(col, row, meshcol, meshrow);
            }
            else if (row > _verticesPerTileSide - _squareDivNum)
            {
                Mod_Up_Edge(col, row, meshcol, meshrow);
            }
            else if (col < _squareDivNum)
            {
                Mod_L_Edge(col, row, meshcol, meshrow);
            }
            else if (col > _verticesPerTileSide - _squareDivNum)
            {
                Mod_R_Edge(col, row, meshcol, meshrow);
            }
            else
            { // Si no está en borde
                int index = meshrow * _numOfTiles + meshcol;
                if (index < _numOfTiles * _numOfTiles)
                {
                    _arrayMesh[index].Set_Dirty(true);
                }
            }
        }
        /// <summary>
        /// Dirties the owning tile and the tile one row below, plus both tiles on the left or right
        /// side when the vertex is also near that border.
        /// </summary>
        private void Mod_Down_Edge(int col, int row, int meshcol, int meshrow)
        {
            Update_Mesh(col, row, meshcol, meshrow); //Base
            Update_Mesh(col, row, meshcol, meshrow - 1); //Un poco más para abajo

            if (col < _squareDivNum) //Si toca el extremo izquierdo
            {
                Update_Mesh(col, row, meshcol - 1, meshrow - 1);
                Update_Mesh(col, row, meshcol - 1, meshrow);
            }

            if (col > _verticesPerTileSide - _squareDivNum) //Si toca el extremo derecho es igual que el otro pero cambiando los lados y signos
            {
                Update_Mesh(col, row, meshcol + 1, meshrow - 1);
                Update_Mesh(col, row, meshcol + 1, meshrow);
            }
        }
        /// <summary>
        /// Same as Mod_Down_Edge, but toward the next tile row.
        /// </summary>
        private void Mod_Up_Edge(int col, int row, int meshcol, int meshrow)
        {
            Update_Mesh(col, row, meshcol, meshrow); //Base
            Update_Mesh(col, row, meshcol, meshrow + 1); //Un poco más para arriba

            if (col < _squareDivNum) //Si toca el extremo izquierdo
            {
                Update_Mesh(col, row, meshcol - 1, meshrow + 1);
                Update_Mesh(col, row, meshcol - 1, meshrow);
            }

            if (col > _verticesPerTileSide - _squareDivNum) //Si toca el extremo derecho es igual que el otro pero cambiando los lados y signos
            {
                Update_Mesh(col, row, meshcol + 1, meshrow + 1);
                Update_Mesh(col, row, meshcol + 1, meshrow);
            }
        }
        /// <summary>
        /// Owning tile and the tile one column over.
        /// </summary>
        private void Mod_R_Edge(int col, int row, int meshcol, int meshrow)
        {
            Update_Mesh(col, row, meshcol, meshrow); //Base
            Update_Mesh(col, row, meshcol + 1, meshrow); //Un poco más para la derecha
        }
        /// <summary>
        /// Owning tile and the tile one column back.
        /// </summary>
        private void Mod_L_Edge(int col, int row, int meshcol, int meshrow)
        {
            Update_Mesh(col, row, meshcol, meshrow); //Base
            Update_Mesh(col, row, meshcol - 1, meshrow); //Un poco más para la izquierda
        }
        /// <summary>
        /// Queues the global index whenever smooth is set, whatever Mod_Vertex returned.
        /// </summary>
        private void AddOrRemoveInPoint(int col, int row, int meshcol, int meshrow, float value_of_digg, bool smooth = false)
        {
            Mod_Vertex(col, row, meshcol, meshrow, value_of_digg);

            if (smooth)
            {
                _smoothPoints.Add(new Vector2(meshcol * _verticesPerTileSide + col - meshcol, meshrow * _verticesPerTileSide + row - meshrow));
            }
        }

        /// <summary>
        /// Modify an vertex height
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <param name="meshcol"></param>
        /// <param name="meshrow"></param>
        /// <param name="h_value"></param>
        private bool Mod_Vertex(int col, int row, int meshcol, int meshrow, float h_value)
        {

            // Out-of-range tile or vertex indices return false without touching anything; valid
            // local indices are 0 to _verticesPerTileSide − 1.
            if (meshcol < 0 || meshrow < 0 || meshcol >= _numOfTiles || meshrow >= _numOfTiles) return false;

            if (col < 0 || row < 0 || col >= _verticesPerTileSide || row >= _verticesPerTileSide) return false;
            // Any exception from the write or the colour update is reported as false.
            try
            {
                Vector3 currentpoint = transform.position + new Vector3(col * _tileSideSize, 0, row * _tileSideSize);

                _vertexArray[meshcol * _verticesPerTileSide + col - meshcol, meshrow * _verticesPerTileSide + row - meshrow] = h_value;
                //Use Point
                SetVertexModified(ref _vertexModified, meshcol * _verticesPerTileSide + col - meshcol, meshrow * _verticesPerTileSide + row - meshrow, _paintRadius, true);

                return true;
            }
            catch (Exception)
            {
                return false;
            }


        }

        /// <summary>
        /// Always creates a "Particles" child object; the pool of particlesAmount prefab copies is
        /// built under it only when a prefab is given.
        /// </summary>
        private void InstantiateParticles(ParticleSystem sandParticles)
        {
            GameObject goParticles = new GameObject("Particles");
            goParticles.transform.parent = transform;

            if (sandParticles != null)
            {
                particlesArray = new ParticleSystem[particlesAmount];
                for (int i = 0; i < particlesAmount; i++)
                {
                    particlesArray[i] = Instantiate(sandParticles, goParticles.transform);

                }
            }
        }

        /// <summary>
        /// Moves the next pool entry to pos and starts it unless it is already playing, then
        /// advances round-robin; with 10 entries the cursor goes 0 to 9 and back to 0.
        /// </summary>
        private void PlayParticles(Vector3 pos)
        {

            if (sandParticles != null)
            {
                particlesArray[currentParticle].transform.position = pos;
                if (!particlesArray[currentParticle].isPlaying)
                {
                    particlesArray[currentParticle].Play();
                }

                currentParticle = currentParticle < particlesAmount - 1 ? currentParticle + 1 : (currentParticle = 0);
            }
        }

        /// <summary>
        /// Update one mesh in case
        /// </summary>
        private void Update_Mesh(int col, int row, int meshcol, int meshrow)
        {
            // Combines row and column into a tile index and ignores anything outside 0 to tiles² −
            // 1.
            int index = meshrow * _numOfTiles + meshcol;
            if (index < 0 || index >= _numOfTiles * _numOfTiles) return;
            _arrayMesh[index].Set_Dirty(true);
        }

        /// <summary>
        /// Calculate Mesh Tangents
        /// </summary>
        private void CalculateMeshTangents()
        {

            // Builds per-vertex tangents from triangle position and UV differences. Each
            // triangle's s and t directions are added to its three vertices, and each sum is
            // orthonormalised against the vertex normal; w stores handedness, −1 when the
            // accumulated t direction opposes cross(n, t).
            int[] triangles = _mesh.triangles;
            Vector3[] vertices = _mesh.vertices;
            Vector2[] uv = _mesh.uv;
            Vector3[] normals = _mesh.normals;

            int triangleCount = triangles.Length;
            int vertCount = vertices.Length;

            Vector3[] tan1 = new Vector3[vertCount];
            Vector3[] tan2 = new Vector3[vertCount];

            Vector4[] tangents = new Vector4[vertCount];

            for (long a = 0; a < triangleCount; a += 3)
            {
                long i1 = triangles[a + 0];
                long i2 = triangles[a + 1];
                long i3 = triangles[a + 2];

                Vector3 v1 = vertices[i1];
                Vector3 v2 = vertices[i2];
                Vector3 v3 = vertices[i3];

                Vector2 w1 = uv[i1];
                Vector2 w2 = uv[i2];
                Vector2 w3 = uv[i3];

                float x1 = v2.x - v1.x;
                float x2 = v3.x - v1.x;
                float y1 = v2.y - v1.y;
                float y2 = v3.y - v1.y;
                float z1 = v2.z - v1.z;
                float z2 = v3.z - v1.z;

                float s1 = w2.x - w1.x;
                float s2 = w3.x - w1.x;
                float t1 = w2.y - w1.y;
                float t2 = w3.y - w1.y;

                // Reciprocal of the triangle's UV determinant; it scales both direction vectors.
                float r = 1.0f / (s1 * t2 - s2 * t1);

                Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
                Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

                tan1[i1] += sdir;
                tan1[i2] += sdir;
                tan1[i3] += sdir;

                tan2[i1] += tdir;
                tan2[i2] += tdir;
                tan2[i3] += tdir;
            }

            for (long i = 0; i < vertCount; i++)
            {
                Vector3 n = normals[i];
                Vector3 t = tan1[i];

                Vector3.OrthoNormalize(ref n, ref t);
                tangents[i].x = t.x;
                tangents[i].y = t.y;
                tangents[i].z = t.z;
                tangents[i].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[i]) < 0.0f) ? -1.0f : 1.0f;
            }

            _mesh.tangents = tangents;
        }
        /// <summary>
        /// Sets a 60 × 60 block of heights to 3, starting at the grid's centre index, and marks
        /// colour for each vertex.
        /// </summary>
        private void Make_Hill()
        {
            int min = Mathf.FloorToInt(_verticesPerMeshZoneSide / 2);
            for (int i = min; i < (min + 60); i++)
            {
                for (int j = min; j < (min + 60); j++)
                {
                    _vertexArray[i, j] = 3f;
                    SetVertexModified(ref _vertexModified, (int)i, (int)j, _paintRadius, true);
                }
            }
        }

        /// <summary>
        /// Queues every point from 1 to _verticesPerMeshZoneSide − _verticesPerTileSide − 1 on both
        /// axes for the initial settle; with 80 and 20 that is 1 to 59, or 3481 points.
        /// </summary>
        private void SmoothInit()
        {
            for (int i = 1; i < _verticesPerMeshZoneSide - _verticesPerTileSide; i++)
            {
                for (int j = 1; j < _verticesPerMeshZoneSide - _verticesPerTileSide; j++)
                {
                    _smoothPoints.Add(new Vector2(i, j));
                }
            }


        }
        #region SupportingMethods
        /// <summary>
        /// Sign of the determinant above, twice the signed area of P0, P1, P2; collinear points
        /// give 0 and return 1.
        /// </summary>
        private int signo_area(Vector2 P0, Vector2 P1, Vector2 P2)
        {
            //VECTORIAL_AREA = 1/2 |0 1 1|
            //                     |x1 y1 1|
            //                     |x2 y2 1|
            float outpuy = 1f * (P1.x * P2.y) + 1f * (P2.x * P0.y) + 1f * (P0.x * P1.y) - 1f * (P1.x * P0.y) - 1f * (P0.x * P2.y) - 1f * (P2.x * P1.y);
            if (outpuy >= 0) { return 1; }
            if (outpuy < 0) { return -1; }
            return 0;
        }

        /// <summary>
        /// Check if the point is in the triangle
        /// </summary>
        /// <param name="P"></param>
        /// <param name="P0"></param>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        /// <returns></returns>
        private bool PointInTriangle(Vector2 P, Vector2 P0, Vector2 P1, Vector2 P2)
        {
            // Inside or on an edge when all three orientation signs agree.
            int s1, s2, s3;
            s1 = signo_area(P, P0, P1);
            s2 = signo_area(P, P1, P2);
            s3 = signo_area(P, P2, P0);
            if (s1 >= 0 && s2 >= 0 && s3 >= 0 || s1 <= 0 && s2 <= 0 && s3 <= 0) { return true; } //Perimetro Incluido
            return false;
        }

        /// <summary>
        /// Check if the point is in the line
        /// </summary>
        /// <param name="P"></param>
        /// <param name="P0"></param>
        /// <param name="P1"></param>
        /// <returns></returns>
        private bool PointInLine(Vector2 P, Vector2 P0, Vector2 P1)
        {
            // Tests P against the line through P0 and P1 in slope form, using an exact float
            // comparison.
            float m = (P1.y - P0.y) / (P1.x - P0.x);
            float b = m * P0.x - P0.y;
            if (m * P.x - P.y - b == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// E.g. local (3.2, 0, 7.6) at spacing 1 with 20 vertices gives row 3, col 8; in mesh 5 of
        /// a 4 × 4 zone (tile row 1, col 1) that becomes (1 × 19 + 8, 1 × 19 + 3) = (27, 22).
        /// </summary>
        private Vector2 LocalToLogicPosition(int mesh_ID, Vector3 relativePoint)
        {

            // Rounds local X and Z to the nearest vertex and packs them row-major, so the division
            // below recovers X as the row and Z as the column.
            int logicPoint = Mathf.RoundToInt(relativePoint.x / _squareSize) * _verticesPerTileSide + Mathf.RoundToInt(relativePoint.z / _squareSize);

            int localRow = logicPoint / _verticesPerTileSide;
            int localCol = logicPoint % _verticesPerTileSide;

            int mehsRow = mesh_ID / _numOfTiles;
            int mehsCol = mesh_ID % _numOfTiles;

            return new Vector2(mehsCol * _verticesPerTileSide + localCol - mehsCol, mehsRow * _verticesPerTileSide + localRow - mehsRow);
        }

        /// <summary>
        /// First index goes to Z and second to X, each times _squareSize, offset by the zone origin
        /// at height 0; e.g. (10, 3) at spacing 1 is origin + (3, 0, 10).
        /// </summary>
        private Vector3 InternalPos2WorldPos(Vector2 tPoint2)
        {
            Vector3 p = Vector3.zero;

            float y = tPoint2.y * _squareSize;
            float x = tPoint2.x * _squareSize;

            p.Set(y, 0, x);

            p += transform.position;

            return p;
        }

        /// <summary>
        /// Finds the tile holding a global index by dividing by _verticesPerTileSide; e.g. (25, 45)
        /// with 20 vertices and 4 tiles gives row 2, col 1, so 2 × 4 + 1 = 9.
        /// </summary>
        private int GetPointMeshID(Vector2 pPoint)
        {

            float fRow = (pPoint.y / _verticesPerTileSide);

            float fCol = (pPoint.x / _verticesPerTileSide);


            int row = Mathf.FloorToInt(fRow) * _numOfTiles;
            int col = Mathf.FloorToInt(fCol);
            return row + col;
        }
        #endregion
        /// <summary>
        /// Get pixel from height
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="tex"></param>
        /// <returns></returns>
        private float GetPixelProportional(int x, int y, Texture2D tex)
        {

            // Maps a grid index onto the texture by scaling with width / (side − 1) and rounding
            // to the nearest pixel; width 256 with 80 vertices gives ≈ 3.24, so index 10 samples
            // pixel 32. Both axes scale by the width.
            int size = _verticesPerMeshZoneSide - 1;

            float propornalY = ((float)tex.width / (float)size);

            float px = propornalY * (float)x;
            float py = propornalY * (float)y;

            return tex.GetPixel(Mathf.RoundToInt(px), Mathf.RoundToInt(py)).grayscale;

        }

        /// <summary>
        /// For each vertex, casts a ray down from 100 units above onto layer P_Ground. The hit
        /// height relative to the zone becomes the vertex height, and the owning tile is forced
        /// dirty with visualFrame 1. Vertices with no hit keep their height.
        /// </summary>
        private void Adaptate()
        {
            Vector3 pointToChange = Vector3.zero; //Point of collision
            for (int i = 0; i < _verticesPerMeshZoneSide; i++)
            {
                for (int j = 0; j < _verticesPerMeshZoneSide; j++)
                {
                    // Calculamos donde se encuentra el punto de la malla en la realidad (a un metro por encima)
                    Vector3 position = new Vector3(i * _squareSize, -0.01f, j * _squareSize) + transform.position + Vector3.up * 100;

                    if (Physics.Raycast(position, Vector3.down, out _hit, 1000, 1 << LayerMask.NameToLayer("P_Ground")))
                    {
                        Debug.DrawLine(_hit.point, _hit.point - Vector3.down, Color.red);
                        // Stored as [j, i] because the first grid index runs along Z (j) and the
                        // second along X (i).
                        _vertexArray[j, i] = _hit.point.y - transform.position.y;
                        int ArrayID = GetPointMeshID(new Vector2(j, i));
                        _arrayMesh[ArrayID].visualFrame = 1;

                        _arrayMesh[ArrayID].dirty = true;
                    }
                }
            }
        }
        /// <summary>
        /// Scratch values for SetVertexModified, kept as fields rather than locals.
        /// </summary>
        int limit;
        int Radius2;
        float Dist;
        float alpha;

        /// <summary>
        /// Shared scratch for the public AddOrRemoveInPoint, overwritten on every call.
        /// </summary>
        int row, col, meshrow, meshcol;

        /// <summary>
        /// Main update, only for check inputs
        /// </summary>
        void Update()
        {
            // Polls the inspector trigger flags each frame and runs each action once.
            if (m_adaptate)
            {
                Adaptate(); //Si quieres usar el metodo, mira que no tienes que tener activo el meshmanager
                m_adaptate = false;
            }
            if (m_save)
            {
                Save_Height();
                m_save = false;
            }
        }
    }
}
