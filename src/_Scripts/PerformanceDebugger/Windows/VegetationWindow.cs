/*
 * Debug panel for the vegetation system. At start it copies distance and density settings from the
 * first vegetation system into local fields. Sliders change those copies on each pass, and the
 * copies reach the vegetation service only when Reload is pressed. A separate button flips the
 * enabled state of every vegetation system.
 */
using S4OVR.VR.Debug;
using TellaDor.Services;
using AwesomeTechnologies.VegetationSystem;
using AwesomeTechnologies.VegetationStudio;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{

	public class VegetationWindow : BaseWindow
    {
        private Vector2 scroll = new Vector2(250, 362);
		private Vector2 size = new Vector2(250, 200);

        [Inject]
        private IVegetationService vegetationService;

		/// <summary>
		/// Local copies that the sliders edit. LoadValues replaces these defaults in DoStart.
		/// </summary>
		private float fVegetationDistance = 75f;
		private float fTreeDistance = 300f;
		private float fBillboardDistance = 20000f;
		private float fPlantDensity = 1f;
		private float fTreeDensity = 1f;
		private float fGrassDensity = 1f;
		private float fObjectDensity = 1f;
		private float fLargeObjectDensity = 1f;

		protected override Vector2 WindowSize ( )
		{
			return this.size;
		}

		protected override void DoStart ()
		{
			this.LoadValues();
		}
		
		void LoadValues ()
		{
			// Reads only the first entry of VegetationSystemList, so the list must hold at least
			// one system when the window starts.
			this.fBillboardDistance = VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.AdditionalBillboardDistance;
			this.fTreeDistance = VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.AdditionalTreeMeshDistance;
			this.fVegetationDistance = VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.PlantDistance;
			this.fPlantDensity = VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.PlantDensity;
			this.fTreeDensity = VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.TreeDensity;
			this.fGrassDensity = VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.GrassDensity;
		}
		void SetValues ()
		{
			// Distances are passed in the order plant, tree, billboard. Densities are passed in
			// the order tree, plant, grass, which differs from the order of the fields here.
			vegetationService.UpdateVegetationDistances( this.fVegetationDistance, this.fTreeDistance, this.fBillboardDistance );
			vegetationService.UpdateVegetationDensity( this.fTreeDensity, this.fPlantDensity, this.fGrassDensity );
		}

		protected override void PrintWindow ()
        {
			this.scroll = GUILayout.BeginScrollView(this.scroll); 
			if (GUILayout.Button("Disable Vegetation"))
			{
				foreach (VegetationSystemPro vegetationSystem in VegetationStudioManager.Instance.VegetationSystemList)
				{
					// Flips each system's state rather than forcing it off, so a second press
					// turns vegetation back on.
					vegetationSystem.enabled = !vegetationSystem.enabled;
				}
			}

			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GUILayout.Label(string.Format("VegetationDistance: {0}", this.fVegetationDistance));
			// Slider ranges are 0 to 1000 for plant and tree distance, 0 to 20000 for billboard
			// distance, and 0 to 1 for densities. Changes stay local until Reload is pressed.
			this.fVegetationDistance = GUILayout.HorizontalSlider(this.fVegetationDistance, 0, 1000);
			GUILayout.Label(string.Format("TreeDistance: {0}", this.fTreeDistance));
			this.fTreeDistance = GUILayout.HorizontalSlider(this.fTreeDistance, 0, 1000);
			GUILayout.Label(string.Format("BillboardDistance: {0}", this.fBillboardDistance));
			this.fBillboardDistance = GUILayout.HorizontalSlider(this.fBillboardDistance, 0, 20000);
			GUILayout.Label(string.Format("PlantDensity: {0}", this.fPlantDensity));
			this.fPlantDensity = GUILayout.HorizontalSlider(this.fPlantDensity, 0, 1);
			GUILayout.Label(string.Format("TreeDensity: {0}", this.fTreeDensity));
			this.fTreeDensity = GUILayout.HorizontalSlider(this.fTreeDensity, 0, 1);
			GUILayout.Label(string.Format("GrassDensity: {0}", this.fGrassDensity));
			this.fGrassDensity = GUILayout.HorizontalSlider(this.fGrassDensity, 0, 1);
			GUILayout.EndVertical();

			GUILayout.EndHorizontal();
			if (GUILayout.Button("Reload vegetation"))
			{
				// Pushes all six edited values at once. Nothing is sent while sliders move.
				this.SetValues();
			}

			GUILayout.EndScrollView();
        }
    }
}
