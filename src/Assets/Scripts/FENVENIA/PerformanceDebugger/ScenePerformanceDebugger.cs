/*
 * Exposes a scene's injected Zenject container so debug windows can be injected from it.
 */
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger
{
	public class ScenePerformanceDebugger : MonoBehaviour
	{
		[Inject]
		public DiContainer sceneContainer;
	}
}
