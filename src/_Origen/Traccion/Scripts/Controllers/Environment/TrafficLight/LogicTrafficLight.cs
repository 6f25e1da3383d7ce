using UnityEngine;

/// <summary>
/// Ties a traffic light of the traffic network (TSTrafficLight, which holds the cars) to its scenery model
/// (GraphicTrafficLight: the lamps under its halo, and the barrier of a level crossing). On the simulator it
/// follows its own cycle; on the instructor's side it is disabled and follows the simulator's messages.
/// </summary>
public class LogicTrafficLight : MonoBehaviour
{
	#region class properties

	/// <summary>Id shared with the GraphicTrafficLight and the network messages.</summary>
	public int _id;

	public TSTrafficLight tsTrafficLight;

	/// <summary>Lamps of the model; found under the graphic light's halo when not set.</summary>
	public GameObject redLight;
	public GameObject yellowLight;
	public GameObject greenLight;

	/// <summary>Barrier of a level crossing (null on road traffic lights).</summary>
	public GameObject barrier;

	[Tooltip("Barrier angle around X, degrees, when closed (red or yellow) and when open (green).")]
	public float barrierClosedAngle = 0f;
	public float barrierOpenAngle = 85f;

	[Tooltip("Degrees per second the barrier turns.")]
	public float barrierSpeed = 30f;

	private GraphicTrafficLight _graphic;
	private bool _followNetwork;
	private float _networkTime;

	#endregion

	/// <summary>Seconds spent in the current light.</summary>
	public float currentTime
	{
		get { return _followNetwork || tsTrafficLight == null ? _networkTime : tsTrafficLight.CurrentTime; }
	}

	#region class methods

	/// <summary>Links the model and starts showing the light's state on it.</summary>
	public void InitializeTrafficLight(GraphicTrafficLight graphic)
	{
		_graphic = graphic;
		if (_graphic != null && _graphic._Halo != null)
		{
			FindLamps(_graphic._Halo.transform);
		}
		if (tsTrafficLight != null)
		{
			tsTrafficLight.OnLightChanged -= ShowLight;
			tsTrafficLight.OnLightChanged += ShowLight;
		}
		ShowLight(LightOn());
	}

	/// <summary>The light stops running its own cycle and waits for SetTrafficLightOn (instructor side).</summary>
	public void DisableTrafficLight()
	{
		_followNetwork = true;
		if (tsTrafficLight != null)
		{
			tsTrafficLight.freezeLight = true;
		}
	}

	public TSTrafficLight.LightType LightOn()
	{
		return tsTrafficLight != null ? tsTrafficLight.CurrentLight : TSTrafficLight.LightType.Green;
	}

	/// <summary>Applies the state the simulator sent: light, seconds in it and barrier angle.</summary>
	public void SetTrafficLightOn(TSTrafficLight.LightType lightOn, int timer, int rotX)
	{
		_networkTime = timer;
		if (tsTrafficLight != null)
		{
			tsTrafficLight.SetState(lightOn, timer);
		}
		ShowLight(lightOn);
		if (barrier != null)
		{
			Vector3 angles = barrier.transform.localEulerAngles;
			barrier.transform.localEulerAngles = new Vector3(rotX, angles.y, angles.z);
		}
	}

	private void Update()
	{
		if (_followNetwork)
		{
			_networkTime += Time.deltaTime;
			return;
		}
		if (barrier == null)
		{
			return;
		}
		float target = LightOn() == TSTrafficLight.LightType.Green ? barrierOpenAngle : barrierClosedAngle;
		Vector3 angles = barrier.transform.localEulerAngles;
		float x = angles.x + Mathf.MoveTowards(0f, Mathf.DeltaAngle(angles.x, target), barrierSpeed * Time.deltaTime);
		barrier.transform.localEulerAngles = new Vector3(x, angles.y, angles.z);
	}

	private void ShowLight(TSTrafficLight.LightType lightType)
	{
		if (redLight != null) redLight.SetActive(lightType == TSTrafficLight.LightType.Red);
		if (yellowLight != null) yellowLight.SetActive(lightType == TSTrafficLight.LightType.Yellow);
		if (greenLight != null) greenLight.SetActive(lightType == TSTrafficLight.LightType.Green);
	}

	/// <summary>Lamps by name (red, yellow/amber, green) among the halo's children, else in that order.</summary>
	private void FindLamps(Transform halo)
	{
		for (int i = 0; i < halo.childCount; i++)
		{
			var child = halo.GetChild(i).gameObject;
			string childName = child.name.ToLowerInvariant();
			if (redLight == null && (childName.Contains("red") || childName.Contains("rojo"))) redLight = child;
			else if (yellowLight == null && (childName.Contains("yellow") || childName.Contains("amber") || childName.Contains("ambar") || childName.Contains("amarillo"))) yellowLight = child;
			else if (greenLight == null && (childName.Contains("green") || childName.Contains("verde"))) greenLight = child;
		}
		if (redLight == null && halo.childCount > 0) redLight = halo.GetChild(0).gameObject;
		if (yellowLight == null && halo.childCount > 1) yellowLight = halo.GetChild(1).gameObject;
		if (greenLight == null && halo.childCount > 2) greenLight = halo.GetChild(2).gameObject;
	}

	private void OnDestroy()
	{
		if (tsTrafficLight != null)
		{
			tsTrafficLight.OnLightChanged -= ShowLight;
		}
	}

	#endregion
}
