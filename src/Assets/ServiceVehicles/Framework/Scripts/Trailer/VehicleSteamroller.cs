/*
 * Flattens terrain meshes under a roller while the vehicle presses on its wheels. Terrain
 * MeshControllers touching the trigger are kept with a counter of frames since their last contact.
 * Each frame, if the average vertical tire force is above 2000, Crumble collects qualifying
 * vertices of each tracked mesh and hands them to CrumbleMesh. PurgeMeshes then ages every counter
 * and drops meshes that have gone more than three frames without contact.
 */
using UnityEngine;
using Zenject;
using System.Linq;
using System.Collections.Generic;
using VehicleDynamics;
using TellaDor.Services;

public partial class VehicleSteamroller : MonoBehaviour
{
	[Inject] protected IVehicleService vehicleService;

	[SerializeField] private float steamrollFactor;
	[SerializeField] private Transform _floorRef;
	[SerializeField] private Transform pivot;

	/// <summary>
	/// Stay resets a mesh's counter to 0 and PurgeMeshes adds 1 per frame. A mesh is dropped on the
	/// fourth frame without contact.
	/// </summary>
	private Dictionary<MeshController,int> _meshLifeCounter = new Dictionary<MeshController, int>();
	private const int MESH_MAX_LIFE_IN_FRAMES = 3;
	private MeshController mesh;

	private string terrainTag = "TileMesh";
	private float radius;
	private float d_x, d_y;
	private float distance;

	MeshFilter auxMeshFilter;
	Mesh auxMesh;
	int lenght;

	public VehicleSteamroller()
	{
		vertexesToCrumble = new List<Vector3>();
	}

	void Start()
	{
		// This is a squared distance scaled by 1.5 and is compared with squared distances in
		// Crumble. For example, a bounds corner 2 units away gives 4 × 1.5 = 6.
		radius = (GetComponent<Collider>().bounds.max - transform.position).sqrMagnitude * 1.5f;
		// Half the box size in local X and Z, the half-extents that Contains expects.
		d_x = GetComponent<BoxCollider>().size.x/2f;
		d_y = GetComponent<BoxCollider>().size.z/2f;

		vehicleService.OnCompletedSpawn += OnRespawn;

		Transform wheelTransform = ((Vehicle) vehicleService.MainVehicle.Dynamics).VehicleBase.cachedTransform;
		if (pivot == null) { pivot = transform;}
		// The pivot, or this object if none is set, is re-parented under the vehicle base so the
		// roller follows the chassis.
		TransformUtils.AddChildAndResetItsLocalPositionAndRotation(wheelTransform, pivot);
	}

	void Update()
	{
		if (AreWheelsMoving())
		{
			Crumble();
		}
		PurgeMeshes();
	}

    void OnTriggerEnter( Collider col )
	{
		mesh = col.GetComponent<MeshController>();

		if (mesh == null) { return; }

		// Enter accepts any MeshController, while Stay also requires the terrain tag. The two call
		// each other at most once, because Enter adds a missing key instead of calling back.
		if (!_meshLifeCounter.ContainsKey(mesh))
		{
			_meshLifeCounter[mesh] = 0;
		}
		else
		{
			OnTriggerStay(col);
		}
	}

	void OnTriggerStay(Collider col)
	{
		if ( col.tag.Equals(terrainTag) )
		{
			mesh = col.GetComponent<MeshController>();

			if (mesh == null) { return; }

			if (_meshLifeCounter.ContainsKey(mesh))
			{
				_meshLifeCounter[mesh] = 0;
			}
			else
			{
				OnTriggerEnter(col);
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		mesh = col.GetComponent<MeshController>();

		if (mesh == null) { return; }

		_meshLifeCounter.Remove(mesh);
	}

	protected void OnRespawn()
	{
		_meshLifeCounter.Clear();
	}

	protected void Crumble()
	{
		position = transform.position;

		if ( _meshLifeCounter.Count > 0 )
		{
			foreach (var mesh in _meshLifeCounter.Keys)
			{
                auxMeshFilter = mesh.getHighResMeshFilter();
				auxMesh = auxMeshFilter.mesh;
				vertices = auxMesh.vertices;
				lenght = vertices.Length;
				pos = auxMeshFilter.transform.position;
				for (int i =0;i<lenght;i++)
				{
					// Only the mesh's position is added, so the mesh's rotation and scale are
					// ignored.
					m_tPos = vertices[i]+pos;
					// Vertices above the roller are clamped to its height. Contains only uses X
					// and Z, so this clamp only affects the floor check.
					if (m_tPos.y > position.y)
					{
						m_tPos2.Set(m_tPos.x, position.y, m_tPos.z);
					}
					else
					{
						m_tPos2 = m_tPos;
					}
					if ((m_tPos - position).sqrMagnitude < radius
					&&  WorldOperators.Contains(m_tPos2, out distance, transform, d_x, d_y)
					&&  m_tPos2.y > _floorRef.position.y)
               		{
                    	vertexesToCrumble.Add(vertices[i]);
                	}	
				}
                // The vertices handed over are in mesh-local space. The list is cleared afterwards
                // so each mesh receives only its own vertices.
                mesh.CrumbleMesh(vertexesToCrumble, steamrollFactor);
				vertexesToCrumble.Clear();
			}
		}
	}

	private bool AreWheelsMoving () {
		float sum = 0;

		foreach ( var wheel in vehicleService.MainVehicle.Dynamics.Wheels.WheelStates() ) {
			sum += wheel.tireForce.y;
		}

		// An example of the average: four wheels at 9000 each averages 9000, which is above 2000.
		// Its absolute value is used, so strong force in either direction counts.
		return Mathf.Abs(sum / vehicleService.MainVehicle.Dynamics.Wheels.WheelStates().Length) > 2000f;
	}

	protected void PurgeMeshes()
	{
		// The keys are copied with ToList, and the stale pairs are copied with ToArray, so the
		// dictionary can be changed without breaking the running enumeration.
		foreach (MeshController mesh in _meshLifeCounter.Keys.ToList())
		{
			_meshLifeCounter[mesh]++;
		}

		foreach (KeyValuePair<MeshController, int> pair in _meshLifeCounter.Where(pair => pair.Value > MESH_MAX_LIFE_IN_FRAMES).ToArray())
		{
			_meshLifeCounter.Remove(pair.Key);
		}
	}
}
