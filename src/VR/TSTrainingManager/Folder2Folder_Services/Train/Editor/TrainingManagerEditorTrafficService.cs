/*
 * Draws the lanes of the scenery's traffic network as line meshes and point markers, and answers
 * lane queries against that network. InitializeInScene takes the spawner from the injected scenery
 * service and its manager, then TMDrawLanes builds one LineRendererPro object per lane, child
 * objects for the lane's connectors and a cube for each lane point. It starts with all of them
 * hidden until RenderTrafficLanes or RenderTrafficPoints enables them. Lane objects are named by
 * their index in the manager's lanes array, so raycast lookups can turn a hit back into a lane
 * index. NearestPoint and GetNeightbours read the same array, so they need InitializeInScene to
 * have run first.
 */
using System;
using System.Collections.Generic;
using TellaDor;
using TellaDor.Services;
using JALTALOR;
using JALTALOR.ND.Traffic2;
using JALTALOR.ND.Traffic2.Traffic;
using TheKnightsOfUnity.LineRendererPro;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

public partial class TrainingManagerEditorTrafficService : MonoService, ITrafficService
{
    /// <summary>
    /// Chooses which lane data becomes line points: Min uses conectorA, each middle point and
    /// conectorB; Max uses every entry of the lane's points list.
    /// </summary>
    public enum TrafficDrawerQuality
    {
        Min,
        Max
    }

    /// <summary>
    /// Read only while the meshes are built in TMDrawLanes, so it must be set before
    /// InitializeInScene to take effect.
    /// </summary>
    public TrafficDrawerQuality Quality;
    /// <summary>
    /// Assigned to every lane and connector renderer. Lanes then recolour it through
    /// Renderer.material, which gives each lane its own material instance.
    /// </summary>
    public Material LrMaterial;
    public Color CarColour = Color.yellow;
    public Color PedestrianColour = Color.red;
    public Color CarConnectorColour = Color.green;
    public Color PedestrianConnectorColour = Color.cyan;

    /// <summary>
    /// Filled by Zenject, so it must be injected before InitializeInScene reads SceneryData from
    /// it.
    /// </summary>
    [Inject]
    private IGlobalSceneryService _globalSceneryService;

    private SMKTrafficSpawner _trafficSpawner;
    public SMKTrafficSpawner TrafficSpawner { get; private set; }
    public VehicleFactory.ITrafficVehicleFactoryService FactoryService { get; set; }

    /// <summary>
    /// Holds the lanes array that drawing and all lane queries index into; lane GameObject names
    /// equal these indices.
    /// </summary>
    private TSMainManager _tsMainManager;

    /// <summary>
    /// Parent of the point cubes; lane meshes are parented to this service's transform instead.
    /// </summary>
    private GameObject _trafficPointsGo;
    /// <summary>
    /// Lane and connector renderers, toggled together by RenderTrafficLanes.
    /// </summary>
    private List<Renderer> _trafficLineRenderers = new List<Renderer>();
    /// <summary>
    /// Point cube renderers, toggled by RenderTrafficPoints.
    /// </summary>
    private List<Renderer> _trafficPointRenderers = new List<Renderer>();
    private List<GameObject> _lanes = new List<GameObject>();
    private List<GameObject> _connectors = new List<GameObject>();

    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed OnServiceFailed;
    
    #region Init

    /// <summary>
    /// A second instance raises OnServiceFailed with ServiceAlreadyInit and returns before drawing
    /// anything, so IsServiceReady stays unchanged.
    /// </summary>
    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        if(CheckInstance())
        {
            if (OnServiceFailed != null)
            {
                OnServiceFailed(this, ErrorCode.ServiceAlreadyInit, ErrorType.Error,
                    string.Format("Service {0} has been instanced twice", ServiceName));
            }
            return;
        }

        _trafficSpawner = _globalSceneryService.SceneryData.trafficSpawner;
        _tsMainManager = _trafficSpawner.manager;
        
        // Drawing happens before the ready flag and event, so OnServiceReady listeners find the
        // lane objects already built.
        TMDrawLanes();

        IsServiceReady = true;
        if (ObjectUtil.IsNotNull(OnServiceReady))
        {
            OnServiceReady(this);
        }
    }
    
    public void FinalizeInScene()
    {
        
    }

    /// <summary>
    /// Marks the service ready and notifies listeners without reading the spawner or drawing lanes.
    /// </summary>
    private void OnLoad(UnityEngine.Object[] objects)
    {
        IsServiceReady = true;
        if (ObjectUtil.IsNotNull(OnServiceReady))
        {
            OnServiceReady(this);
        }
    }

    public void OnExerciseEndInScene()
    {
        IsServiceReady = false;
    }

    #endregion

    #region Private

    /// <summary>
    /// Casts straight down from one unit above pos, hitting only the traffic drawer layer. It
    /// returns -1 on a miss. The first token of the hit object's name, split on
    /// NameTemplates.Delimiter, is parsed as the lane index, so a lane object named "4" yields 4.
    /// Convert.ToInt32 throws if that token is not numeric.
    /// </summary>
    public int GetTrafficLaneId(Vector3 pos)
    {
        RaycastHit hit;
        if (Physics.Raycast(new Ray(pos + Vector3.up, Vector3.down * 1000f)
            , out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer(NameTemplates.TrafficDrawerLayer)))
        {
            int laneId = Convert.ToInt32(hit.transform.name.Split(NameTemplates.Delimiter)[0]);

            return laneId;
        }
        return -1;
    }
    /// <summary>
    /// Same lookup as the position overload, but along a caller-supplied ray such as one from a
    /// camera. It still returns -1 when nothing on the drawer layer is hit.
    /// </summary>
    public int GetTrafficLaneId(Ray ray)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray
            , out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer(NameTemplates.TrafficDrawerLayer)))
        {
            int laneId = Convert.ToInt32(hit.transform.name.Split(NameTemplates.Delimiter)[0]);

            return laneId;
        }
        return -1;
    }
    /// <summary>
    /// laneId indexes the manager's lanes array directly, so an out-of-range id such as a -1 from
    /// GetTrafficLaneId throws.
    /// </summary>
    public void GetLaneInfo(int laneId, out float maxSpeed)
    {
        maxSpeed = _tsMainManager.lanes[laneId].maxSpeed;
    }

    private void TMDrawLanes()
    {
        // Point cubes go under this container, which is itself a child of the service's transform.
        _trafficPointsGo = new GameObject("TrafficPoints");
        _trafficPointsGo.transform.SetParent(transform);

        for (int i = 0; i < _tsMainManager.lanes.Length; i++)
        {
            DrawLanePoints(_tsMainManager.lanes[i], i);
        }
        
        // Update the presentation once the mesh is generated and assigned to the object in order to display the points correctly 
        foreach (var lane in _lanes)
        {
            lane.SetActive(false);
            lane.SetActive(true);
        }

        foreach (var lane in _lanes)
        {
            lane.SetActive(false);
            lane.SetActive(true);
        }

        // Everything starts hidden; callers enable lanes and points separately.
        RenderTrafficLanes(false);
        RenderTrafficPoints(false);
    }

    /// <summary>
    /// Pedestrians' enum value is used as a bit position in vehicleType. A lane whose type has that
    /// bit set gets PedestrianColour, and any other combination, including none, gets CarColour.
    /// </summary>
    private LineRendererPro.LinePoint CreateLineRendererProLinePoint(float width, TSLaneInfo.VehicleType vehicleType, Vector3 position)
    {
        var linePoint = new LineRendererPro.LinePoint();
        linePoint.width = width;

        if (((int)vehicleType & (1 << (int)TSLaneInfo.VehicleType.Pedestrians)) > 0)
        {
            linePoint.color = PedestrianColour;
        }
        else
        {
            linePoint.color = CarColour;
        }

        linePoint.position = position;

        return linePoint;
    }

    /// <summary>
    /// Adds a 3-unit cube marker at the point, named from its x and z through the template. Its
    /// renderer is registered for RenderTrafficPoints. It goes on the UI layer, so lane raycasts on
    /// the drawer layer do not hit it.
    /// </summary>
    private void StoreMiddlePoint(Vector3 point)
    {
        var pos = point;

        var provisionalPoint = GameObject.CreatePrimitive(PrimitiveType.Cube);
        provisionalPoint.transform.position = pos;

        provisionalPoint.transform.localScale = new Vector3(3f, 3f, 3f);
        provisionalPoint.transform.SetParent(_trafficPointsGo.transform);
        var goName = string.Format(NameTemplates.MiddlePointName, point.x, point.z);
        provisionalPoint.name = goName;
        // Changing sharedMaterial recolours the material shared by the primitive cubes, not just
        // this one.
        provisionalPoint.GetComponent<Renderer>().sharedMaterial.color = Color.red;
        _trafficPointRenderers.Add(provisionalPoint.GetComponent<Renderer>());
        provisionalPoint.tag = NameTemplates.TrafficPointTag;
        provisionalPoint.layer = LayerMask.NameToLayer("UI");
    }

    /// <summary>
    /// Builds one lane object whose name is lineId, which is the index GetTrafficLaneId later
    /// parses back. It is offset by IconsOffset and placed on the drawer layer. It then adds the
    /// lane's connectors as children.
    /// </summary>
    private void DrawLanePoints(TSLaneInfo laneInfo, int lineId)
    {
        var newGo = new GameObject(lineId.ToString());
        newGo.transform.SetParent(this.transform);
        newGo.transform.localPosition = IconsOffset;
        newGo.layer = LayerMask.NameToLayer(NameTemplates.TrafficDrawerLayer);

        var laneMesh = newGo.AddComponent<LineRendererPro>();
        laneMesh.doubleSided = true;
        // Clears any default points so the mesh contains only the lane's own points.
        laneMesh.linePoints.Clear();
        var laneRenderer = newGo.GetComponent<Renderer>();
        // Reading Renderer.material after the assignment gives this lane its own material, so the
        // colour set below does not spread to other lanes.
        laneRenderer.material = LrMaterial;
        if (((int)laneInfo.vehicleType & (1 << (int)TSLaneInfo.VehicleType.Pedestrians)) > 0)
        {
            laneRenderer.material.color = PedestrianColour;
        }
        else
        {
            laneRenderer.material.color = CarColour;
        }

        _trafficLineRenderers.Add(laneRenderer);

        if (Quality == TrafficDrawerQuality.Min)
        {
            laneMesh.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.vehicleType, laneInfo.conectorA));
            // Every point placed on the line also gets a cube marker, so the markers match the
            // chosen Quality.
            StoreMiddlePoint(laneInfo.conectorA);
            foreach (var middlePoint in laneInfo.middlePoints)
            {
                laneMesh.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.vehicleType, middlePoint));
                StoreMiddlePoint(middlePoint);
            }
            laneMesh.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.vehicleType, laneInfo.conectorB));
            StoreMiddlePoint(laneInfo.conectorB);
        }
        else if (Quality == TrafficDrawerQuality.Max)
        {
            foreach (var point in laneInfo.points)
            {
                laneMesh.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.vehicleType, point.point));
                StoreMiddlePoint(point.point);
            }
        }

        // The collider gives GetTrafficLaneId something to hit; the mesh is generated right after,
        // and TMDrawLanes then toggles each lane to refresh the display.
        newGo.AddComponent<MeshCollider>();
        laneMesh.UpdateMesh();
        laneMesh.SetDirty();
        _lanes.Add(newGo);

        DrawLaneConnector(newGo, laneInfo);
    }

    /// <summary>
    /// Creates one child per connector, named with the lane name, "_" and the connector index. Each
    /// child uses the lane's width but the connector's own vehicle type for colour. Its renderer
    /// shares LrMaterial without recolouring it and casts and receives no shadows. No cube markers
    /// are made for connectors.
    /// </summary>
    private void DrawLaneConnector(GameObject laneGo, TSLaneInfo laneInfo)
    {
        for (int i = 0; i < laneInfo.connectors.Length; i++)
        {
            var newConnector = new GameObject(laneGo.name + "_" + i);
            newConnector.transform.SetParent(laneGo.transform);
            newConnector.transform.localPosition = IconsOffset;
            newConnector.layer = LayerMask.NameToLayer(NameTemplates.TrafficDrawerLayer);
            newConnector.AddComponent<MeshCollider>();

            var connectorLr = newConnector.AddComponent<LineRendererPro>();
            connectorLr.doubleSided = true;
            connectorLr.linePoints.Clear();
            var currentGoRenderer = newConnector.GetComponent<Renderer>();
            _trafficLineRenderers.Add(currentGoRenderer);
            currentGoRenderer.material = LrMaterial;
            currentGoRenderer.receiveShadows = false;
            currentGoRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            if (Quality == TrafficDrawerQuality.Min)
            {
                connectorLr.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.connectors[i].vehicleType, laneInfo.connectors[i].conectorA));
                foreach (var middlePoint in laneInfo.connectors[i].middlePoints)
                {
                    connectorLr.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.connectors[i].vehicleType, middlePoint));
                }
                connectorLr.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.connectors[i].vehicleType, laneInfo.connectors[i].conectorB));
            }
            else if (Quality == TrafficDrawerQuality.Max)
            {
                foreach (var point in laneInfo.connectors[i].points)
                {
                    connectorLr.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.connectors[i].vehicleType, point.point));
                }
            }

            connectorLr.loop = false;
            connectorLr.doubleSided = true;

            connectorLr.UpdateMesh();
            connectorLr.SetDirty();
            _connectors.Add(newConnector);
        }
    }

    /// <summary>
    /// Finds the closest candidate by strict less-than, so on ties the first one checked wins. The
    /// search order is: each connector's two ends, the connector ends of each connected next lane,
    /// the lane's own conectorA and conectorB, then its middle points. Only middle points report
    /// their index as PointId; every other candidate reports 0. If nothing is nearer than 9999, the
    /// result keeps Vector3.zero and PointId -1.
    /// </summary>
    public TrafficPoint NearestPoint(Vector3 myPosition, int laneNumber)
    {
        int pointId = -1;
        int pointRealId = 0;
        float minDistance = 9999f;
        Vector3 nearestPosition = Vector3.zero;

        foreach (TSLaneConnector connector in _tsMainManager.lanes[laneNumber].connectors)
        {
            float dist = Vector3.Distance(myPosition, connector.conectorA);
            if (dist < minDistance)
            {
                nearestPosition = connector.conectorA;
                minDistance = dist;
                pointId = 0;
            }

            dist = Vector3.Distance(myPosition, connector.conectorB);
            if (dist < minDistance)
            {
                nearestPosition = connector.conectorB;
                minDistance = dist;
                pointId = 0;
            }

            // connector.nextLane is an index into the same lanes array, so connected lanes'
            // connector ends also compete.
            foreach (var tsLaneConnector in _tsMainManager.lanes[connector.nextLane].connectors)
            {
                dist = Vector3.Distance(myPosition, tsLaneConnector.conectorA);
                if (dist < minDistance)
                {
                    nearestPosition = tsLaneConnector.conectorA;
                    minDistance = dist;
                    pointId = 0;
                }

                dist = Vector3.Distance(myPosition, tsLaneConnector.conectorB);
                if (dist < minDistance)
                {
                    nearestPosition = tsLaneConnector.conectorB;
                    minDistance = dist;
                    pointId = 0;
                }
            }
        }

        float distA = Vector3.Distance(myPosition, _tsMainManager.lanes[laneNumber].conectorA);
        if (distA < minDistance)
        {
            nearestPosition = _tsMainManager.lanes[laneNumber].conectorA;
            minDistance = distA;
            pointId = 0;
        }
        float distB = Vector3.Distance(myPosition, _tsMainManager.lanes[laneNumber].conectorB);
        if (distB < minDistance)
        {
            nearestPosition = _tsMainManager.lanes[laneNumber].conectorB;
            minDistance = distB;
            pointId = 0;
        }

        // Example: a position 5 from conectorA and 3 from middlePoints[2] ends here with Position
        // middlePoints[2] and PointId 2.
        foreach (var middlePoint in _tsMainManager.lanes[laneNumber].middlePoints)
        {
            float dist = Vector3.Distance(myPosition, middlePoint);
            if (dist < minDistance)
            {
                nearestPosition = _tsMainManager.lanes[laneNumber].middlePoints[pointRealId];
                minDistance = dist;
                pointId = pointRealId;
            }
            pointRealId++;
        }

        var trafficPoint = new TrafficPoint { LineId = laneNumber, PointId = pointId, Position = nearestPosition, Angle = 0f };

        return trafficPoint;
    }

    /// <summary>
    /// Matches mPoint.Position against lane positions with Unity's approximate Vector3 equality,
    /// checking middle points first, then conectorA, conectorB and connector ends. The returned
    /// points carry only Position and LineId. A position matching none of these gives an empty
    /// list.
    /// </summary>
    public List<TrafficPoint> GetNeightbours(TrafficPoint mPoint, int mLaneNumber)
    {
        var l = new List<TrafficPoint>();
        Vector3 conA = _tsMainManager.lanes[mLaneNumber].conectorA;
        Vector3 conB = _tsMainManager.lanes[mLaneNumber].conectorB;
        List<Vector3> middlepoints = _tsMainManager.lanes[mLaneNumber].middlePoints;
        TSLaneConnector[] connectors = _tsMainManager.lanes[mLaneNumber].connectors;
        int i = 0;
        foreach (Vector3 midpoint in middlepoints)
        {
            if (mPoint.Position == midpoint)
            {
                // A middle point leads to the next middle point; the last one leads to the lane's
                // conectorB.
                if (i != middlepoints.Count - 1)
                {
                    var trafficPoint = new TrafficPoint();
                    trafficPoint.Position = middlepoints[i + 1];
                    trafficPoint.LineId = mLaneNumber;
                    l.Add(trafficPoint);
                }
                else if (i == middlepoints.Count - 1)
                {
                    var trafficPoint = new TrafficPoint();
                    trafficPoint.Position = _tsMainManager.lanes[mLaneNumber].conectorB;
                    trafficPoint.LineId = mLaneNumber;
                    l.Add(trafficPoint);
                }
                return l;
            }
            i++;
        }

        // Calculem el pròxim si es el conectorA
        if (mPoint.Position == conA)
        {
            var trafficPoint = new TrafficPoint();
            // Indexes middlepoints[0] directly, so a lane without middle points throws here.
            trafficPoint.Position = middlepoints[0];
            trafficPoint.LineId = mLaneNumber;
            l.Add(trafficPoint);
            return l;
        }
	    
        // Calculem el pròxim si es el conectorB
        if (mPoint.Position == conB)
        {
            // Returns one point per connector: the conectorA of each connected lane, tagged with
            // that lane's index.
            foreach (var connector in _tsMainManager.lanes[mLaneNumber].connectors)
            {
                var trafficPoint = new TrafficPoint();
                trafficPoint.Position = _tsMainManager.lanes[connector.nextLane].conectorA;
                trafficPoint.LineId = connector.nextLane;
                l.Add(trafficPoint);
            }
            return l;
        }

        foreach (TSLaneConnector connector in connectors)
        {
            if (mPoint.Position == connector.conectorB)
            {
                var trafficPoint = new TrafficPoint();
                // A connector's far end leads to the first middle point of the lane it joins.
                trafficPoint.Position = _tsMainManager.lanes[connector.nextLane].middlePoints[0];
                trafficPoint.LineId = connector.nextLane;
                l.Add(trafficPoint);
            }
        }
        
        return l;
    }

    #endregion

    #region Public

    public void RenderTrafficLanes(bool render)
    {
        foreach (var laneRenderer in _trafficLineRenderers)
        {
            laneRenderer.enabled = render;
        }
    }

    public void RenderTrafficPoints(bool render)
    {
        foreach (var pointRenderer in _trafficPointRenderers)
        {
            pointRenderer.enabled = render;
        }
    }

    #endregion

    #region ITrafficService Implementation

    public event Action OnTrafficCleared;
    public event Action OnCrossingEntityCleared;
    public bool TrafficIntensityLocked { get; set; }
    public float TrafficIntensity { get; set; }

    public float GetUserLaneSpeed()
    {
        return 0;
    }

    #endregion

    #region Events

    public event Action<TCrossingEntityType> OnCrossingEntitySpawned;
    public event Action OnSpawnAccident;
    public event Action OnSpawnBrokenCar;
    public event Action<TVehicleType> OnVehicledSpawned;
    public event Action<float> OnTrafficIntensityChanged;
    public event Action<TSLaneInfo> OnUserLaneChange;
    public event Action<TSLaneInfo, int> OnUserStopSpot;
    public event Action<TSLaneInfo, int> OnUserStopNextNodeEnter;
    public event Action<TSTrafficLight, int> OnUserTrafficLightEnter;
    public event Action<TSTrafficLight, int> OnUSerTrafficLightNextNodeEnter;
    public event Action<TSLaneInfo, int> OnReservedNodeStep;
    public event Action<TSLaneInfo, int> OnUserYieldSpot;
    public event Action<TSLaneInfo, int> OnUserYieldNextNodeEnter;
    public event Action<TSPoints> PlacedInPriorityNode;
    public event Action<TSPoints> StopWatched;
    public event Action<TSPoints> StopCrossed;
    public event Action<TSPoints> StopFinished;
    public event Action<TSTrafficLight> TrafficLightWatched;
    public event Action<TSTrafficLight> TrafficLightCrossed;
    public event Action<TSTrafficLight> TrafficLightFinished;

    public event Action<LaneInfo> NewNodeReached;

    public event Action<VehicleAroundEventsArg> VehicleBehind;

    #endregion
    
    #region ITrafficService

    public event Action<LaneInfo> UpdatedLaneInfo;

    #endregion

    #region Traffic

    public TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane, TSLaneInfo endLane)
    {
        return null;
    }

    #endregion
}
