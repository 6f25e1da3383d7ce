using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// A point of a vehicle or scene where the logic camera can be placed.
	/// </summary>
	public class Pivot : MonoBehaviour
	{
	}
}
