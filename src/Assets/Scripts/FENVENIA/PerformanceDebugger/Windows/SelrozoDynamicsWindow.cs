using UnityEngine;
using VehiclePhysics;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The dynamics of each vehicle in the scene as its data bus gives them: speed, engine rpm and engaged gear.
	/// </summary>
	public class SelrozoDynamicsWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 200);
		}

		protected override void PrintWindow()
		{
			var vehicles = FindObjectsOfType<VehicleBase>();
			if (vehicles.Length == 0)
			{
				GUILayout.Label("No vehicle");
				return;
			}

			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var vehicle in vehicles)
			{
				var data = vehicle.data;
				GUILayout.BeginVertical(GUI.skin.box);
				GUILayout.Label(vehicle.name);
				GUILayout.Label(string.Format("Speed: {0:0.0} km/h", data.Get(Channel.Vehicle, VehicleData.Speed) / 1000f * 3.6f));
				GUILayout.Label(string.Format("Engine: {0:0} rpm", data.Get(Channel.Vehicle, VehicleData.EngineRpm) / 1000f));
				GUILayout.Label(string.Format("Gear: {0}", data.Get(Channel.Vehicle, VehicleData.GearboxGear)));
				GUILayout.EndVertical();
			}
			GUILayout.EndScrollView();
		}
	}
}
