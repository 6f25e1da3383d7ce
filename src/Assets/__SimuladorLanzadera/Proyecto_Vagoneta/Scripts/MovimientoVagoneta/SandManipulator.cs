/*
 * Deforms terrain tile meshes under a manipulator's box trigger and turns the vertex changes into
 * cargo for the parent SandContainer. The trigger callbacks keep an age counter for each touched
 * mesh. FixedUpdate ages those counters through PurgeMeshes, so only meshes touched in recent
 * physics steps are edited, and the same set drives IsInSand and the holder layer. Each physics
 * step FixedUpdate picks a per-vertex rate from the container state. Manipulate then lowers
 * vertices while holding or pushing and raises them while throwing, returning a cargo delta for
 * AddCargo. IsPusher must be called before Start, because Start picks the shovel height from it.
 */
using TellaDor.Services;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Zenject;

public partial class SandManipulator : MonoBehaviour
{
    [Tooltip("Es un trigger que se setea en una capa determinada cuando el manipulador que lo tiene seteado está tocando la arena. Se utiliza para bloquear el desmoronamiento en la zona que cubre el trigger mientras está trabajando con la arena.")]
    public GameObject _holder;
    [Tooltip("La capa que detectan los vértices para bloquear el desmoronamiento")]
    public string _holderLayer;
    [Tooltip("Afecta tanto a la altura que se añade o sustrae a los vertices como a la cantidad de arena que se recoje en cada iteración del manipulator.")]
    public float m_SandModifier = 10f;
    [Tooltip("Especifico de los manipulatores de tipo DIGGER. Es el SandModifier que se aplica cuando el manipulador está empujando arena en vez de absorverla.")]
    public float m_SandPushModifier = 0.001f;
    [Tooltip("Al tocar este valor se aumenta o disminiuye la cantidad de arena que el manipulator va a devolver al subir o bajar vértices. No afecta a la modificación de los vértices")]
    public float m_loadModifier = 100;
    [Tooltip("Marca el límite de altura al que un manipulator puede mover los vértices. En los de tipo THROW marca una altura máxima y en los de DIGG una mínima.")]
    public Transform _floorRef;
    [Tooltip("Si está desactivado el manipulador hará operaciones con la arena pero NO modificará la altura de los vértices.")]
    public bool manipulateMeshes = true;
    /// <summary>
    /// Backing field for IsInSand; it is set through the property so that the holder layer follows
    /// it.
    /// </summary>
    private bool _inSand;
    /// <summary>
    /// True while inside a RockDumper or SandDumper unload trigger; while it is set, Manipulate and
    /// VertexAverageInManipulator leave every mesh untouched.
    /// </summary>
    private bool isInDumperZone = false;
    public TContainerState _containerState = TContainerState.HOLD;

    [System.NonSerialized]
    public bool closedPusher = false;
    [System.NonSerialized]
    public bool hasPushedMeshes = false;

    /// <summary>
    /// Maps each terrain mesh in contact to the number of PurgeMeshes passes since its last trigger
    /// report; 0 means it was reported this step.
    /// </summary>
    Dictionary<MeshController, int> _meshLifeCounter = new Dictionary<MeshController, int>();
    string terrainTag = "TileMesh";
    [System.NonSerialized]
    public bool isPusher = false;

    /// <summary>
    /// Per-vertex height change for the current step, reassigned by FixedUpdate from the container
    /// state before each Manipulate call.
    /// </summary>
    float AmmountPerSec = 0;
    /// <summary>
    /// Height treated as a full shovel when summed vertex heights are turned into
    /// manipulatorFillLevelRatio.
    /// </summary>
    float _shovelHeight;
    [System.NonSerialized]
    public float SpeedBasedMod;
    [System.NonSerialized]
    public float pushManipulatorFillLevelModifier;
    float manipulatorFillLevelRatio = 0;

    SandContainer _sandContainer;

    /// <summary>
    /// A trigger report resets the counter to 0 and each purge adds one, so a mesh with no further
    /// report is dropped on the fourth purge, when its count reaches 4.
    /// </summary>
    private const int MESH_MAX_LIFE_IN_FRAMES = 3;

    private MeshRenderer _debugMeshR;

    [Inject] VehicleDynamics.IVehicleService vehicleService;

    private float radius;
    private float d_x;
    private float d_y;

    private void Start()
    {
        _sandContainer = GetComponentInParent<SandContainer>();
        // Stores a squared distance, compared later with sqrMagnitude: 1.5 times the squared
        // distance from the pivot to the collider bounds' max corner. Example: a corner 2 units
        // away gives 4 * 1.5 = 6, so vertices within about 2.45 units pass.
        radius = (GetComponent<Collider>().bounds.max - transform.position).sqrMagnitude * 1.5f;
        // Half extents of the box on x and z, passed to WorldOperators.Contains for the in-box
        // test.
        d_x = GetComponent<BoxCollider>().size.x / 2;
        d_y = GetComponent<BoxCollider>().size.z / 2;

        AmmountPerSec = m_SandModifier;
        // Unsubscribed in OnDestroy.
        vehicleService.OnCompletedSpawn += OnRespawn;

        // check dbg mesh renderer
        _debugMeshR = GetComponent<MeshRenderer>();

        if (_sandContainer._shovelTopRerefence != null)
        {
            _shovelHeight = Vector3.Distance(_sandContainer._shovelTopRerefence.position, _sandContainer.ShovelFrontFloor());
        }
        // A pusher replaces the shovel height with the vertical gap between _floorRef and the
        // shovel front floor; isPusher is only true here if IsPusher ran before Start.
        if (isPusher)
        {
            _shovelHeight = Mathf.Abs(_floorRef.position.y - _sandContainer.ShovelFrontFloor().y);
        }
    }

    /// <summary>
    /// After a vehicle respawn, forgets the dumper zone and every tracked mesh so stale contacts
    /// are not edited, and puts the holder on the holder layer. The next PurgeMeshes, if the
    /// container is awake, sets IsInSand to false and moves the holder to this object's layer.
    /// </summary>
    private void OnRespawn()
    {
        isInDumperZone = false;
        _meshLifeCounter.Clear();
        if (_holder != null)
        {
            _holder.layer = LayerMask.NameToLayer(_holderLayer);
        }
    }

    void FixedUpdate()
    {
        // Everything, including purging, runs only while the container is awake, so tracked meshes
        // do not age while it sleeps.
        if (!_sandContainer.isSleeping)
        {
            

            hasPushedMeshes = false;
            if (_containerState == TContainerState.HOLD || _containerState == TContainerState.THROW)
            {
                if (_containerState == TContainerState.THROW)
                {
                    if (isPusher)
                    {
                        // Pushers throw at a rate scaled by pushManipulatorFillLevelModifier,
                        // which is set from outside.
                        AmmountPerSec = m_SandModifier * pushManipulatorFillLevelModifier;
                    }
                    else
                    {
                        AmmountPerSec = m_SandModifier;
                    }
                }
                if (_containerState == TContainerState.HOLD)
                {
                    AmmountPerSec = m_SandModifier;
                }
                // Manipulate returns the negated load sum: positive while digging (cargo in) and
                // negative while throwing (cargo out). A zero result skips AddCargo.
                float sand = Manipulate();
                if (sand != 0)
                {
                    _sandContainer.AddCargo(sand);
                }

            }
            else if (_containerState == TContainerState.PUSH)
            {
                // Pushing moves vertices at a speed-scaled rate, but the returned load is
                // discarded, so the container's cargo is not changed.
                AmmountPerSec = m_SandPushModifier * SpeedBasedMod;

                Manipulate();

            }
            else if (isPusher & !closedPusher)
            {
                // In any other state, an open pusher only measures its fill level from the average
                // vertex height above the front floor.
                float avgHeight = VertexAverageInManipulator();
                // Negative ratios, and NaN from an empty vertex set, fail the > 0 test and become
                // 0. Example: an average of 0.3 over a shovel height of 0.6 gives 0.5.
                manipulatorFillLevelRatio = avgHeight / _shovelHeight > 0 ? avgHeight / _shovelHeight : 0;
            }
            else
            {
                manipulatorFillLevelRatio = 0;
            }
            // Ages every tracked mesh once per step.
            PurgeMeshes();
        }
    }

    private void OnDestroy()
    {
        vehicleService.OnCompletedSpawn -= OnRespawn;
    }

    /// <summary>
    /// Registers a newly touched terrain mesh and marks the manipulator as in sand; a mesh that is
    /// already tracked is handed to OnTriggerStay to reset its age. Entering a RockDumper or
    /// SandDumper unload zone sets isInDumperZone.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        UnloadZoneContainer uzc = col.GetComponent<UnloadZoneContainer>();
        if (ObjectUtil.IsNotNull(uzc))
        {
            if (uzc._unloadZone == UnloadZone.RockDumper || uzc._unloadZone == UnloadZone.SandDumper)
            {
                isInDumperZone = true;
            }
        }

        if (col.tag.Equals(terrainTag))
        {
            MeshController meshC = col.GetComponent<MeshController>();

            if (meshC != null)
            {
                if (!_meshLifeCounter.ContainsKey(meshC))
                {
                    _meshLifeCounter[meshC] = 0;
                    IsInSand = true;
                }
                else
                {
                    OnTriggerStay(col);
                }
            }
        }
    }

     /// <summary>
     /// Resets a tracked mesh's age to 0 on each physics step it stays in contact. An untracked
     /// mesh, for example after OnRespawn cleared the set, goes through OnTriggerEnter. Each
     /// callback defers to the other only in the opposite key state, so the pair recurses at most
     /// once.
     /// </summary>
     void OnTriggerStay(Collider col)
    {
        if (col.tag.Equals(terrainTag))
        {
            MeshController meshC = col.GetComponent<MeshController>();

            if (meshC == null)
            {
                return;
            }

            if (_meshLifeCounter.ContainsKey(meshC))
            {
                _meshLifeCounter[meshC] = 0;
            }
            else
            {
                OnTriggerEnter(col);
            }
        }
    }

    /// <summary>
    /// Leaving any collider that has a MeshController removes it at once, whatever its tag;
    /// IsInSand is only recomputed by the next PurgeMeshes.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        UnloadZoneContainer uzc = col.GetComponent<UnloadZoneContainer>();
        if (ObjectUtil.IsNotNull(uzc))
        {
            if (uzc._unloadZone == UnloadZone.RockDumper || uzc._unloadZone == UnloadZone.SandDumper)
            {
                isInDumperZone = false;
            }
        }

        MeshController meshC = col.GetComponent<MeshController>();

        if (meshC == null)
        {
            return;
        }

        _meshLifeCounter.Remove(meshC);
    }

    void PurgeMeshes()
    {
        // Increments go through a copied key list and removals through a copied array, so the
        // dictionary is never changed while it is being enumerated.
        foreach (MeshController item in _meshLifeCounter.Keys.ToList())
        {
            _meshLifeCounter[item]++;
        }

        foreach (KeyValuePair<MeshController, int> meshControllerInfo in _meshLifeCounter.Where(pair => pair.Value > MESH_MAX_LIFE_IN_FRAMES).ToArray())
        {
            _meshLifeCounter.Remove(meshControllerInfo.Key);
        }

        // IsInSand follows whether any mesh survived, which also moves the holder layer.
        IsInSand = _meshLifeCounter.Count > 0;
    }

    #region ShovelFloorMethods

    /// <summary>
    /// Averages, over the vertices inside the manipulator box, their height above the shovel front
    /// floor; vertices below that floor are counted but add 0. Vertex world positions come from
    /// adding only the mesh object's position. With no tracked mesh, inside a dumper zone or with
    /// manipulateMeshes off, nothing is counted.
    /// </summary>
    public float VertexAverageInManipulator()
    {
        position = transform.position;
        float avgHeight = 0;
        int tempVertices = 0;
        if (_meshLifeCounter.Count > 0 && !isInDumperZone && manipulateMeshes)
        {
            foreach (MeshController meshC in _meshLifeCounter.Keys)
            {
                auxMeshFilter = meshC.getHighResMeshFilter();
                auxMesh = auxMeshFilter.mesh;
                vertices = auxMesh.vertices;
                lenght = vertices.Length;
                pos = auxMeshFilter.transform.position;

                for (int i = 0; i < lenght; i++)
                {
                    m_tPos = vertices[i] + pos;

                    // A vertex higher than the manipulator is tested for the box at the
                    // manipulator's height instead of its own; the squared-radius check still uses
                    // its real position.
                    if (m_tPos.y > position.y)
                    {
                        m_tPos2.Set(m_tPos.x, position.y, m_tPos.z);
                    }
                    else
                    {
                        m_tPos2 = m_tPos;
                    }

                    if ((m_tPos - position).sqrMagnitude < radius && WorldOperators.Contains(m_tPos2, out distance, base.transform, d_x, d_y))
                    {
                        tempVertices++;
                        if (m_tPos.y > _sandContainer.ShovelFrontFloor().y)
                        {
                            avgHeight += (m_tPos.y - _sandContainer.ShovelFrontFloor().y);
                        }
                    }


                }
            }
        }
        return avgHeight / tempVertices;
    }

    /// <summary>
    /// Receives two shovel limit positions and the position of a vertex and returns a correction to take into account the connection of both planes 
    /// </summary>
    private float DynamicFloor(Vector3 frontShovelLimit, Vector3 rearShovelLimit, Vector3 vertexPosition)
    {

        // Limits and vertex are compared along the manipulator's local z, while the heights stay
        // in world y.
        float frontLocalZ = transform.InverseTransformPoint(frontShovelLimit).z;
        float rearLocalZ = transform.InverseTransformPoint(rearShovelLimit).z;
        float vertexLocalZ = transform.InverseTransformPoint(vertexPosition).z;




        float frontHeight = frontShovelLimit.y;
        float rearHeight = rearShovelLimit.y;

        float correctedHeight = frontHeight;

        // Cut the plane by half if it is out of the limits (because we need to check only from the manipulator position)
        if (vertexLocalZ >= rearLocalZ || vertexLocalZ <= frontLocalZ)
        {
            correctedHeight = MathUtils.Scale(vertexLocalZ, rearLocalZ, frontLocalZ, rearHeight, frontHeight);
        }

        // cut the half of the plane correction to only apply it to the rear half 
        if (vertexLocalZ < rearLocalZ)
        {
            // These clamps win over Scale: a vertex behind the rear limit takes the rear height,
            // and one past the front limit takes the front height. Example with rear z 0, front z
            // 2 and heights 1 and 3: z -0.5 gives 1 and z 2.5 gives 3.
            correctedHeight = rearHeight;
        }

        if (vertexLocalZ > frontLocalZ)
        {
            correctedHeight = frontHeight;
        }

        return correctedHeight;

    }

    /// <summary>
    /// Scratch state reused across Manipulate calls; accDigg is the load sum for the current call.
    /// </summary>
    float sandManipulated = 0;
    float accDigg = 0;
    float distance;
    private int lenght;

    MeshFilter auxMeshFilter;
    Mesh auxMesh;

    /// <summary>
    /// Edits every vertex inside the box once per call and returns the negated load sum. For each
    /// vertex it takes a floor from DynamicFloor, picks a signed height change from the state,
    /// writes the change to the mesh and adds change times m_loadModifier to accDigg. The averaged
    /// heights give the fill ratio. Example: holding, one vertex lowered by 0.05 with
    /// m_loadModifier 100 adds -5, so the call returns 5, scaled by the fill ratio when a shovel
    /// top reference exists.
    /// </summary>
    private float Manipulate()
    {
        sandManipulated = 0;
        accDigg = 0;

        manipulatorFillLevelRatio = 0;
        hasPushedMeshes = false;
        position = transform.position;
        float avgHeight = 0;
        int tempVertices = 0;

        float modifiedAmmount = 0;
        float shovelTotalHeight = 0;
        Vector3 rearLimitPosition = _sandContainer.ShovelFrontFloor();
        // The floor interpolated by DynamicFloor is bounded by the shovel front floor and the rear
        // floor reference, or by the front floor again when no rear reference is set.
        Vector3 frontLimitPosition = _sandContainer._shovelRearFloorRerefence != null ? _sandContainer._shovelRearFloorRerefence.position : rearLimitPosition;
        float currentHeightCorrected = 0;
        if (_meshLifeCounter.Count > 0 && !isInDumperZone && manipulateMeshes)
        {
            foreach (MeshController meshC in _meshLifeCounter.Keys)
            {
                auxMeshFilter = meshC.getHighResMeshFilter();
                auxMesh = auxMeshFilter.mesh;
                vertices = auxMesh.vertices;
                lenght = vertices.Length;
                pos = auxMeshFilter.transform.position;

                for (int i = 0; i < lenght; i++)
                {
                    m_tPos = vertices[i] + pos;

                    if (m_tPos.y > position.y)
                    {
                        m_tPos2.Set(m_tPos.x, position.y, m_tPos.z);
                    }
                    else
                    {
                        m_tPos2 = m_tPos;
                    }

                    if ((m_tPos - position).sqrMagnitude < radius && WorldOperators.Contains(m_tPos2, out distance, base.transform, d_x, d_y))
                    {
                        
                        tempVertices++;
                        currentHeightCorrected = DynamicFloor(rearLimitPosition, frontLimitPosition, m_tPos);
                        m_tPos2.Set(m_tPos2.x, m_tPos2.y - distance, m_tPos2.z);

                        if (_containerState == TContainerState.THROW && isPusher == false)
                        {
                            modifiedAmmount = AmmountPerSec;

                            // Throwing raises a vertex by AmmountPerSec but never above _floorRef,
                            // which acts as a ceiling here. Example: y 4.95, rate 0.1 and floor
                            // ref 5 give a change of 0.05.
                            if (m_tPos.y + modifiedAmmount > _floorRef.transform.position.y)
                            {
                                modifiedAmmount = _floorRef.transform.position.y - m_tPos.y;
                            }

                            //Nos vale con comprobar la altura del punto, ya que sólo utilizamos las alturas en el cálculo de la caja de colisión
                            if (m_tPos.y - currentHeightCorrected > 0)
                            {
                                avgHeight += (m_tPos.y - currentHeightCorrected);
                            }

                        }

                        if (_containerState == TContainerState.HOLD || _containerState == TContainerState.PUSH)
                        {
                            if (IsInSand)
                            {
                                // Digging lowers a vertex by AmmountPerSec but not below the
                                // corrected floor; a vertex already under the floor gets 0 rather
                                // than being raised. Example: y 1.05, floor 1.0 and rate 0.1 give
                                // -0.05, and the removed depth 0.05 is added to avgHeight.
                                modifiedAmmount = -AmmountPerSec;

                                if (m_tPos.y + modifiedAmmount < currentHeightCorrected)
                                {
                                    modifiedAmmount = currentHeightCorrected - m_tPos.y;
                                }
                                if (modifiedAmmount > 0)
                                {
                                    modifiedAmmount = 0;
                                }
                                avgHeight += -modifiedAmmount;
                            }
                        }



                        // Only vertices still at or below _floorRef when throwing, or above the
                        // floor when holding or pushing, are written and counted.
                        if ((GetContainerState() == TContainerState.THROW && m_tPos.y <= _floorRef.position.y) || ((_containerState == TContainerState.HOLD || _containerState == TContainerState.PUSH) && m_tPos.y > currentHeightCorrected))
                        {
                            // Changes of 0.005 or less are not written to the mesh, yet they still
                            // add to accDigg.
                            if (Mathf.Abs(modifiedAmmount) > 0.005f && manipulateMeshes)
                            {
                                meshC.SetPointInMesh(vertices[i], vertices[i].y + modifiedAmmount, true, _isBehaviourInsideContainer:true);
                            }

                            sandManipulated = modifiedAmmount;
                            accDigg += sandManipulated * m_loadModifier;
                        }
                        
                    }
                }
            }
            if (_sandContainer._shovelTopRerefence != null)
            {
                // The fill ratio is the mean height above the floor (or the mean depth removed)
                // divided by _shovelHeight, and it is only computed when the container has a
                // shovel top reference.
                shovelTotalHeight = avgHeight / tempVertices;
                manipulatorFillLevelRatio = shovelTotalHeight / _shovelHeight > 0 ? shovelTotalHeight / _shovelHeight : 0;

                if (!Mathf.Approximately(manipulatorFillLevelRatio, 0) && _containerState == TContainerState.PUSH)
                {
                    hasPushedMeshes = true;
                }

                if (_containerState == TContainerState.HOLD)
                {
                    // While holding, the load is scaled by the fill ratio, so a ratio of 0 yields
                    // no cargo.
                    accDigg *= manipulatorFillLevelRatio;
                }
            }
        }
        else if (_containerState == TContainerState.THROW)
        {
            // Throwing with no mesh to edit (no contact, inside a dumper zone or with
            // manipulateMeshes off) pours a fixed load. With the default values, 10 * 100 * 20 =
            // 20000, which is returned as -20000.
            sandManipulated = AmmountPerSec;
            accDigg += sandManipulated * m_loadModifier * 20;
        }
        // Negated so that lowered vertices, which are negative changes, become positive cargo.
        return -accDigg;
    }
    #endregion

    public void SetContainerState(TContainerState state)
    {
        this._containerState = state;
    }

    public TContainerState GetContainerState()
    {
        return this._containerState;
    }

    /// <summary>
    /// Setting this moves _holder to the holder layer while in sand, and to this object's own layer
    /// otherwise.
    /// </summary>
    public bool IsInSand
    {
        get
        {
            return _inSand;
        }
        set
        {
            _inSand = value;
            if (_holder != null)
            {
                if (_inSand)
                {
                    _holder.layer = LayerMask.NameToLayer(_holderLayer);
                }
                else
                {
                    _holder.layer = gameObject.layer;
                }
            }
        }
    }

    /// <summary>
    /// Last ratio written by Manipulate or FixedUpdate; both reset it to 0 on paths that do not
    /// compute it.
    /// </summary>
    public float ManipulatorFillRatio
    {
        get
        {
            return manipulatorFillLevelRatio;
        }
    }

    /// <summary>
    /// Must run before Start for the pusher shovel height to be used. It also switches THROW to the
    /// pusher rate and skips the throw height rule in Manipulate.
    /// </summary>
    public void IsPusher()
    {
        isPusher = true;
    }    
}
