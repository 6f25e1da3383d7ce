/*
 * Builds a visual and physical overlay of the traffic network held by the scenery's traffic
 * spawner, and answers queries about it. InitializeInScene fetches the spawner and its manager.
 * TMDrawLanes then creates one LineRendererPro object per lane, named by the lane's array index,
 * plus child objects for the lane's connectors and a sphere for each point drawn on a lane. The
 * renderers are stored so they can be shown or hidden in bulk. Lane and connector objects carry
 * MeshColliders on the traffic drawer layer, which lets GetTrafficLaneId map a position or ray
 * back to a lane index. NearestPoint and GetNeightbours read geometry straight from the manager's
 * lane array, so they need InitializeInScene to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using TellaDor;
using TellaDor.Services;
using TheKnightsOfUnity.LineRendererPro;
using UnityEngine;
using Zenject;
using TellaDor.Utils;
using JALTALOR.ND.Traffic2.Traffic;

/// <summary>
/// Class dedicated to draw the traffic lanes, their connectors and their middle points.
/// </summary>
public partial class TrainingManagerTrafficService : MonoService, ITrafficService
{
    /// <summary>
    /// Selects which geometry each lane and connector is drawn from. Min uses the two end
    /// connectors plus the middle points; Max uses the full point list.
    /// </summary>
    public enum TrafficDrawerQuality
    {
        Min,
        Max
    };
    /// <summary>
    /// Read only while lanes are being built, so changing it afterwards does not redraw existing
    /// lanes.
    /// </summary>
    public TrafficDrawerQuality Quality;
    /// <summary>
    /// Assigned to every lane and connector renderer. Lanes then read Renderer.material, which
    /// gives each lane its own copy, so their colour changes leave this asset untouched.
    /// </summary>
    public Material LrMaterial;
    /// <summary>
    /// Car and pedestrian colours are picked per line point by the pedestrian bit of the vehicle
    /// type, and they also tint the whole lane material.
    /// </summary>
    public Color CarColour = Color.yellow;
    public Color PedestrianColour = Color.red;
    public Color CarConnectorColour = Color.green;
    public Color PedestrianConnectorColour = Color.cyan;
    

    #region inject

    [Inject] private IGlobalSceneryService _globalSceneryService;
    /// <summary>
    /// Set in InitializeInScene from the scenery data; every lane query below goes through its
    /// manager.
    /// </summary>
    SMKTrafficSpawner _trafficSpawner;
    /// <summary>
    /// Its lanes array is indexed by the same ids that the lane objects are named with.
    /// </summary>
    TSMainManager _tsMainManager;

    #endregion inject

    /// <summary>
    /// Parent of all point spheres, created under this service in TMDrawLanes.
    /// </summary>
    private GameObject _trafficPointsGo;
    /// <summary>
    /// Holds the renderers of both lanes and connectors, so RenderTrafficLanes toggles them
    /// together.
    /// </summary>
    private List<Renderer> _trafficLineRenderers = new List<Renderer>();
    private List<Renderer> _trafficPointRenderers = new List<Renderer>();
    /// <summary>
    /// Lane objects in lane index order; connectors are kept in _connectors and also sit as
    /// children of their lane.
    /// </summary>
    private List<GameObject> _lanes = new List<GameObject>();
    private List<GameObject> _connectors = new List<GameObject>();

    /// <summary>
    /// Draws the traffic lanes of the scenery.
    /// </summary>
    /// <param name="exerciseConfiguration"></param>
    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // A second instance reports a duplicate-service error and stops before touching the
        // scenery, leaving IsServiceReady unchanged.
        if (CheckInstance())
        {
            if (OnServiceFailed != null)
                OnServiceFailed(this, ServicesErrors.DUPLICATED_SERVICE, ServicesSeverity.ERROR, String.Format("Service {0} has been instanced twice", ServiceName));
            return;
        }

        // The spawner and its manager must be read before drawing, because TMDrawLanes iterates
        // the manager's lanes.
        _trafficSpawner = _globalSceneryService.SceneryData.trafficSpawner;
        _tsMainManager = _trafficSpawner.manager;

        TMDrawLanes();

        // Readiness is signalled only after all lane objects exist, so listeners can query lanes
        // right away.
        IsServiceReady = true;

        if (ObjectUtil.IsNotNull(OnServiceReady))
            OnServiceReady(this);

    }

    public void FinalizeInScene()
    {

    }

    /// <summary>
    /// Signals readiness without fetching the spawner or drawing lanes.
    /// </summary>
    void OnLoad(UnityEngine.Object[] objects)
    {
        IsServiceReady = true;

        if (ObjectUtil.IsNotNull(OnServiceReady))
            OnServiceReady(this);

    }

    /// <summary>
    /// Only clears the ready flag; the drawn objects and the collected renderers are kept.
    /// </summary>
    public void OnExerciseEndInScene()
    {
        IsServiceReady = false;
    }

    public override event ServiceReady OnServiceReady;

    public override event ServiceInitializationFailed OnServiceFailed;

    /// <summary>
    /// Gets the traffic lane where the given position is placed, filters 
    /// by layer TrafficDrawer to only selected traffic lanes
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public int GetTrafficLaneId(Vector3 pos)
    {
        RaycastHit hit;
        // Casts straight down from one unit above pos, so a point lying on a lane's surface is
        // still hit. The mask holds only the traffic drawer layer, which excludes the point
        // spheres on the UI layer.
        if (Physics.Raycast(new Ray(pos + Vector3.up, Vector3.down * 1000f), out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer(NameTemplates.TrafficDrawerLayer)))
        {
            // The hit object's name, up to the first delimiter, is parsed as the lane id; lane
            // objects are named with their index. Convert.ToInt32 throws if that leading text is
            // not an integer.
            return Convert.ToInt32(hit.transform.name.Split(NameTemplates.Delimiter)[0]);
        }
        // -1 means nothing on the traffic drawer layer was hit.
        return -1;
    }

    /// <summary>
    /// Gets the traffic lane where the given position is placed
    /// </summary>
    /// <param name="ray"></param>
    /// <returns></returns>
    public int GetTrafficLaneId(Ray ray)
    {
        RaycastHit hit;
        // Same lookup as the position overload, but along the caller's ray with unlimited length.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer(NameTemplates.TrafficDrawerLayer)))
        {
            return Convert.ToInt32(hit.transform.name.Split(NameTemplates.Delimiter)[0]);
        }
        return -1;
    }

    /// <summary>
    /// Gets the traffic lane info for the given lane id
    /// </summary>
    /// <param name="laneId"></param>
    /// <param name="maxSpeed"></param>
    public void GetLaneInfo(int laneId, out float maxSpeed)
    {
        //return information about the lane
        maxSpeed = _tsMainManager.lanes[laneId].maxSpeed;
    }

    /// <summary>
    /// Method to instanciade the meshes for rendering the traffic lines
    /// </summary>
    private void TMDrawLanes()
    {
        // All point spheres are parented here rather than under the lane objects.
        _trafficPointsGo = new GameObject("TrafficPoints");
        _trafficPointsGo.transform.SetParent(this.transform);

        // Lane index i becomes the object's name, which GetTrafficLaneId later parses back into an
        // index into this same lanes array.
        for (var i = 0; i < _tsMainManager.lanes.Length; i++)
        {
            this.DrawLanePoints(_tsMainManager.lanes[i], i);
        }
        
        // Deactivating and reactivating each lane runs its components' OnDisable and OnEnable once
        // all lanes and connectors have been built.
        foreach(var lane in _lanes)
        {
            lane.SetActive(false);
            lane.SetActive(true);
        }
        

        foreach (var connector in _lanes)
        {
            connector.SetActive(false);
            connector.SetActive(true);
        }

        //the commands below hide the quads that represent the lanes and the middle points
        RenderTrafficLanes(false);
        RenderTrafficPoints(false);
    }

    /// <summary>
    /// Builds one vertex of a lane or connector line; width and position pass through unchanged.
    /// Colour comes from testing the bit 1 &lt;&lt; Pedestrians in the vehicle type flags, so any
    /// type that includes pedestrians, even combined with others, gets PedestrianColour.
    /// </summary>
    private LineRendererPro.LinePoint CreateLineRendererProLinePoint(float width, TSLaneInfo.VehicleType vehicleType, Vector3 position)
    {
        LineRendererPro.LinePoint p = default(LineRendererPro.LinePoint);
        p.width = width;
        if (((int)vehicleType & (1 << (int)TSLaneInfo.VehicleType.Pedestrians)) > 0)
        {
            p.color = PedestrianColour;
        }
        else
        {
            p.color = CarColour;
        }
        p.position = position;

        return p;
    }

    /// <summary>
    /// Creates a 3-unit sphere at a drawn point, named from its x and z coordinates, tagged as a
    /// traffic point and put on the UI layer. Its renderer is stored so that RenderTrafficPoints
    /// can hide it.
    /// </summary>
    private void StoreMiddlePoint(Vector3 point)
    {
        var position = point;
        GameObject p = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        p.transform.position = position;
        p.transform.localScale = new Vector3(3f, 3f, 3f);
        p.transform.SetParent(_trafficPointsGo.transform);
        var name = String.Format(NameTemplates.MiddlePointName, point.x, point.z);
        p.name = name;
        p.GetComponent<Renderer>().sharedMaterial.color = Color.red;
        _trafficPointRenderers.Add(p.GetComponent<Renderer>());
        p.tag = NameTemplates.TrafficPointTag;
        p.layer = LayerMask.NameToLayer("UI");
    }

    /// <summary>
    /// Builds one lane: a LineRendererPro under this service, offset by IconsOffset and placed on
    /// the traffic drawer layer, with points and colour taken from laneInfo. It then draws the
    /// lane's connectors as children.
    /// </summary>
    private void DrawLanePoints(TSLaneInfo laneInfo, int lineId)
    {
        GameObject go = new GameObject(lineId.ToString());
        go.transform.SetParent(this.transform);
        go.transform.localPosition = IconsOffset;
        go.layer = LayerMask.NameToLayer(NameTemplates.TrafficDrawerLayer);

        LineRendererPro lineRenderer = go.AddComponent<LineRendererPro>();
        lineRenderer.doubleSided = true;
        lineRenderer.linePoints.Clear();
        var renderer = go.GetComponent<Renderer>();
        // Reading renderer.material after this assignment yields a per-renderer copy, so the
        // colour set below applies to this lane only.
        renderer.material = LrMaterial;
        if (((int)laneInfo.vehicleType & (1 << (int)TSLaneInfo.VehicleType.Pedestrians)) > 0)
        {
            renderer.material.color = PedestrianColour;
        }
        else
        {
            renderer.material.color = CarColour;
        }
        _trafficLineRenderers.Add(renderer);

        // Min draws conectorA, then the middle points, then conectorB. A lane with n middle points
        // therefore gets n + 2 line points and n + 2 spheres. Max draws every entry of
        // laneInfo.points.
        if (Quality == TrafficDrawerQuality.Min)
        {
            lineRenderer.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.vehicleType, laneInfo.conectorA));
            StoreMiddlePoint(laneInfo.conectorA);
            foreach (var point in laneInfo.middlePoints)
            {
                lineRenderer.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.vehicleType, point));
                StoreMiddlePoint(point);
            }
            lineRenderer.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.vehicleType, laneInfo.conectorB));
            StoreMiddlePoint(laneInfo.conectorB);
        }
        else
        {
            foreach (var point in laneInfo.points)
            {
                lineRenderer.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.vehicleType, point.point));
                StoreMiddlePoint(point.point);
            }
        }
        // This collider is what GetTrafficLaneId's raycast hits; the line mesh is rebuilt right
        // after it is added.
        go.AddComponent<MeshCollider>();
        lineRenderer.UpdateMesh();
        lineRenderer.SetDirty();
        
        // Added after drawing, so _lanes keeps lane index order.
        _lanes.Add(go);

        // Connectors are drawn after the lane object exists because they are parented to it and
        // named from it.
        DrawLaneConnector(go, laneInfo);
    }

    /// <summary>
    /// Creates one child object per connector leaving this lane, named laneName_i, where i is the
    /// connector's index in laneInfo.connectors. Each connector takes its colour from its own
    /// vehicle type but its width from the owning lane.
    /// </summary>
    private void DrawLaneConnector(GameObject laneGo, TSLaneInfo laneInfo)
    {

        //we need to iterate through all connectors of the line starting in laneInfo
        for (var i = 0; i < laneInfo.connectors.Length; i++)
        {
            GameObject go = new GameObject(laneGo.name + "_" + i);
            go.transform.SetParent(laneGo.transform);
            go.transform.localPosition = IconsOffset;
            go.layer = LayerMask.NameToLayer(NameTemplates.TrafficDrawerLayer);

            go.AddComponent<MeshCollider>();
            LineRendererPro lineRenderer = go.AddComponent<LineRendererPro>();
            lineRenderer.doubleSided = true;
            lineRenderer.linePoints.Clear();
            var renderer = go.GetComponent<Renderer>();
            _trafficLineRenderers.Add(renderer);
            renderer.material = LrMaterial;
            // Shadows are turned off on connector lines only; lane renderers keep their defaults.
            renderer.receiveShadows = false;
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            // Uses the same point selection as lanes, taken from the connector: Min uses its two
            // ends and middle points, Max its full point list. No spheres are created for
            // connector points.
            if (Quality == TrafficDrawerQuality.Min)
            {
                lineRenderer.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.connectors[i].vehicleType, laneInfo.connectors[i].conectorA));
                foreach (var point in laneInfo.connectors[i].middlePoints)
                {
                    lineRenderer.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.connectors[i].vehicleType, point));
                }
                lineRenderer.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.connectors[i].vehicleType, laneInfo.connectors[i].conectorB));
            }
            else
            {
                foreach (var point in laneInfo.connectors[i].points)
                {
                    lineRenderer.linePoints.Add(CreateLineRendererProLinePoint(laneInfo.laneWidth, laneInfo.connectors[i].vehicleType, point.point));
                }
            }
            lineRenderer.loop = false;
            lineRenderer.doubleSided = true;
            lineRenderer.UpdateMesh();
            lineRenderer.SetDirty();

            _connectors.Add(go);
        }
    }

    /// <summary>
    /// Gets the nearest middle point of the lane with given number
    /// </summary>
    /// <param name="myPosition"></param>
    /// <param name="laneNumber"></param>
    /// <returns></returns>
    public TrafficPoint NearestPoint(Vector3 myPosition, int laneNumber)
    {
        // pointId stays -1, and nearestPoint stays Vector3.zero, only if no candidate is closer
        // than the starting distance of 9999.
        int pointId = -1;
        int tempId = 0;
        float distance = 9999;
        Vector3 nearestPoint = Vector3.zero;
        // First pass: both ends of every connector leaving this lane, then both ends of every
        // connector leaving each lane those connectors lead to. Any end point that wins gets
        // pointId 0.
        foreach (var connector in _tsMainManager.lanes[laneNumber].connectors)
        { //check all the lane connectors to see if they are near/in front of us

            float thisDistance = Vector3.Distance(myPosition, connector.conectorA);
            if (thisDistance < distance)
            {
                nearestPoint = connector.conectorA;
                distance = thisDistance;
                pointId = 0;
            }

            thisDistance = Vector3.Distance(myPosition, connector.conectorB);
            if (thisDistance < distance)
            {
                nearestPoint = connector.conectorB;
                distance = thisDistance;
                pointId = 0;
            }

            // Looks one lane ahead through connector.nextLane, which must be a valid index into
            // lanes.
            foreach (var nextConnector in _tsMainManager.lanes[connector.nextLane].connectors)
            { //check all the lane connectors to see if they are near/in front of us

                float thisDis = Vector3.Distance(myPosition, nextConnector.conectorA);
                if (thisDis < distance)
                {
                    nearestPoint = nextConnector.conectorA;
                    distance = thisDis;
                    pointId = 0;
                }

                thisDis = Vector3.Distance(myPosition, nextConnector.conectorB);
                if (thisDis < distance)
                {
                    nearestPoint = nextConnector.conectorB;
                    distance = thisDis;
                    pointId = 0;
                }
            }
        }

        // The lane's own start and end are compared after the connectors. Because the test is a
        // strict less-than, a tie keeps the earlier candidate.
        float startingConnectorDistance = Vector3.Distance(myPosition, _tsMainManager.lanes[laneNumber].conectorA);
        if (startingConnectorDistance < distance)
        {
            nearestPoint = _tsMainManager.lanes[laneNumber].conectorA;
            distance = startingConnectorDistance;
            pointId = 0;
        }

        float endConnectorDistance = Vector3.Distance(myPosition, _tsMainManager.lanes[laneNumber].conectorB);
        if (endConnectorDistance < distance)
        {
            nearestPoint = _tsMainManager.lanes[laneNumber].conectorB;
            distance = endConnectorDistance;
            pointId = 0;
        }

        //loop that check middle points distances
        foreach (var myPoint in _tsMainManager.lanes[laneNumber].middlePoints)
        {
            // A middle point reports its index in middlePoints as pointId, so index 0 and every
            // end point share pointId 0. Example: middle points at distances 5, 2 and 7, with
            // every other candidate at 3 or more, give the point at index 1 with pointId 1.
            float thisDistance = Vector3.Distance(myPosition, myPoint);
            if (thisDistance < distance)
            {
                nearestPoint = _tsMainManager.lanes[laneNumber].middlePoints[tempId];
                distance = thisDistance;
                pointId = tempId;
            }
            tempId++;
        }

        // Angle is always 0; only LineId, PointId and Position carry results.
        return new TrafficPoint() { LineId = laneNumber, PointId = pointId, Position = nearestPoint, Angle = 0f };
    }


    /// <summary>
    /// Gets the neightboor points of a given point specifed by its position. Using the lane defined by
    /// the given lane number
    /// </summary>
    /// <param name="mPoint"></param>
    /// <param name="mLaneNumber"></param>
    /// <returns></returns>
    public List<TrafficPoint> GetNeightbours(TrafficPoint mPoint, int mLaneNumber)
    {
        // Returns the point or points that follow mPoint in travel order: conectorA, the middle
        // points, conectorB, then on into the next lanes. Matching uses Vector3 ==, which
        // tolerates tiny differences, so mPoint should come from this lane's data, for example
        // from NearestPoint.
        List<TrafficPoint> trafficNeightbours = new List<TrafficPoint>();
        Vector3 conectorAPosition = _tsMainManager.lanes[mLaneNumber].conectorA;
        Vector3 conectorBPosition = _tsMainManager.lanes[mLaneNumber].conectorB;
        List<Vector3> middlePoints = _tsMainManager.lanes[mLaneNumber].middlePoints;
        TSLaneConnector[] mLaneConnectors = _tsMainManager.lanes[mLaneNumber].connectors;
        int i = 0;

        // A middle point yields the next middle point, or conectorB when it is the last one.
        // Example: with three middle points, a match at index 1 returns index 2, and a match at
        // index 2 returns conectorB.
        foreach (Vector3 v in middlePoints)
        {
            if (mPoint.Position == v)
            {
                if (i != middlePoints.Count - 1)
                {
                    var newTrafficPoint = new TrafficPoint();
                    newTrafficPoint.Position = middlePoints[i + 1];
                    newTrafficPoint.LineId = mLaneNumber;
                    trafficNeightbours.Add(newTrafficPoint);
                }
                else if (i == middlePoints.Count - 1)
                {
                    var newTrafficPoint = new TrafficPoint();
                    newTrafficPoint.Position = _tsMainManager.lanes[mLaneNumber].conectorB;
                    newTrafficPoint.LineId = mLaneNumber;
                    trafficNeightbours.Add(newTrafficPoint);
                }
                return trafficNeightbours;
            }
            i++;
        }
        // The start connector leads to the first middle point, which requires the lane to have at
        // least one middle point.
        if (mPoint.Position == conectorAPosition)
        {
            var newTrafficPoint = new TrafficPoint();
            newTrafficPoint.Position = middlePoints[0];
            newTrafficPoint.LineId = mLaneNumber;
            trafficNeightbours.Add(newTrafficPoint);

            return trafficNeightbours;
        }
        else if (mPoint.Position == conectorBPosition)
        {
            // The end connector fans out to the start of every lane reachable through this lane's
            // connectors. There is one result per connector, each carrying that next lane as
            // LineId.
            foreach (TSLaneConnector tlc in _tsMainManager.lanes[mLaneNumber].connectors)
            {
                var newTrafficPoint = new TrafficPoint();
                newTrafficPoint.Position = _tsMainManager.lanes[tlc.nextLane].conectorA;
                newTrafficPoint.LineId = tlc.nextLane;
                trafficNeightbours.Add(newTrafficPoint);
            }
            return trafficNeightbours;
        }

        // Last case: mPoint is the far end of one of this lane's connectors, which leads to the
        // first middle point of that connector's next lane. An unmatched point falls through to an
        // empty list. PointId is left at its default on every returned point.
        foreach (TSLaneConnector tlc in mLaneConnectors)
        {
            if (mPoint.Position == tlc.conectorB)
            {
                var newTrafficPoint = new TrafficPoint();
                newTrafficPoint.Position = _tsMainManager.lanes[tlc.nextLane].middlePoints[0];
                newTrafficPoint.LineId = tlc.nextLane;
                trafficNeightbours.Add(newTrafficPoint);
            }
        }
        return trafficNeightbours;
    }


    /// <summary>
    /// This one is used to avoid calling the SetActive method for each single connector and lane. Passing the information
    /// directly to the Renderer component.
    /// </summary>
    /// <param name="render"></param>
    public void RenderTrafficLanes(bool render)
    {
        // Disabling renderers instead of deactivating objects keeps the MeshColliders active, so
        // GetTrafficLaneId still finds hidden lanes and connectors.
        foreach (var trafficLineRenderer in _trafficLineRenderers)
        {
            trafficLineRenderer.enabled = render;
        }
    }

    /// <summary>
    /// This one is used to avoid calling the SetActive method for each single traffic point
    /// </summary>
    /// <param name="render"></param>
    public void RenderTrafficPoints(bool render)
    {
        // Covers the spheres from StoreMiddlePoint, which sit on the UI layer with the colliders
        // their primitives were created with.
        foreach (var trafficPointRenderer in _trafficPointRenderers)
        {
            trafficPointRenderer.enabled = render;
        }
    }

    public event Action OnTrafficCleared;

    public event Action OnCrossingEntityCleared;

    public bool TrafficIntensityLocked { get; set; }

    public float TrafficIntensity { get; set; }

    public float GetUserLaneSpeed()
    {
        return 0;
    }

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

    public event Action<LaneInfo> UpdatedLaneInfo;

    public SMKTrafficSpawner TrafficSpawner { get; private set; }

    public VehicleFactory.ITrafficVehicleFactoryService FactoryService { get; set; }

    public TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane, TSLaneInfo endLane)
    {
        return null;
    }
}
