/*
 * Zenject signal type whose single parameter is a Transform.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Signals
{
	public class SpawnRequestedSignalByTransform : Signal<SpawnRequestedSignalByTransform, Transform> { }
}
