// Stand-in for Enviro's EnviroZone: a weather zone of the scene.
using UnityEngine;

public class EnviroZone : MonoBehaviour
{
}
