using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The physics settings (gravity, fixed step, solver iterations) and how many rigidbodies are simulated.
	/// </summary>
	public class PhysicsWindow : BaseWindow
	{
		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 220);
		}

		protected override void PrintWindow()
		{
			Physics.gravity = PrintVector3("Gravity", Physics.gravity, 1f);
			Time.fixedDeltaTime = PrintFloat("Fixed step", Time.fixedDeltaTime, 0.01f, true);
			Physics.autoSimulation = GUILayout.Toggle(Physics.autoSimulation, "Simulate");
			GUILayout.Label(string.Format("Solver iterations: {0} / {1}", Physics.defaultSolverIterations, Physics.defaultSolverVelocityIterations));
			GUILayout.Label(string.Format("Rigidbodies: {0}", FindObjectsOfType<Rigidbody>().Length));
		}
	}
}
