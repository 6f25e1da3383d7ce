using UnityEngine;

namespace Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts
{
	/// <summary>
	/// Sound of a traffic car (engine, horn), kept on the car's prefab next to its simple car physics.
	/// The traffic spawner looks it up when it initializes a car; nothing else drives it from the scripts.
	/// </summary>
	public class TrafficAudioManager : MonoBehaviour
	{
	}
}
