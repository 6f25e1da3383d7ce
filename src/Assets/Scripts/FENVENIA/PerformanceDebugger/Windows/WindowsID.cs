/*
 * Central registry of debug windows. The Id enum names each window and is also its GUI window id,
 * and Category groups ids for the manager's menu. Two static maps, built once in the static
 * constructor, give the component type for each id and the ids for each category. The manager uses
 * AllIds for sizing, AllCategories and GetIdsForCategory for its menu, and GetTypeForId to create
 * a window. Both lookups index the maps directly, so an id or category with no entry throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENVENIA.PerformanceDebugger.Windows
{

	public class WindowsID
	{

		/// <summary>
		/// None means no category is expanded, and it has no entry in categories.
		/// </summary>
		public enum Category
		{

			System,
			Settings,
			Services,
			Debug,
			Others,
			None

		}

		/// <summary>
		/// Values start at 1 and follow declaration order. Saved layouts store these ints, so
		/// inserting or reordering members changes which windows a saved file reopens.
		/// </summary>
		public enum Id
		{

			FPS = 1,
			Resolution,
			SystemInfo,
			QualitySettings,
			RenderSettings,
			Cameras,
			CamerasPosition,
			RearviewsPosition,
			Rearviews,
			LODGroups,
			Shaders,
			Vegetation,
			VegetationLOD,
			Bundle,
			LoadedBundles,
			Memory,
			Materials,
			Scenes,
			Input,
			VR,
			Culling,
			GlobalShaderVariables,
			VRCalibration,
			UserVehicle,
			SelrozoDynamic,
			Audio,
			Babel,
			Physics,
			Help,
			Save,
			Terrain,
			Traffic,
			Environment,
			Locution,
			Registry,
			VehicleDynamics,
			PostProcessV2,
			Lights,

		}

		/// <summary>
		/// Maps ids to BaseWindow subclasses. Shaders and VegetationLOD have no entry here.
		/// </summary>
		private static Dictionary<Id, Type> windows;
		/// <summary>
		/// Holds each category's ids in button order. LODGroups has a type but appears in no
		/// category, so it gets no menu button.
		/// </summary>
		private static Dictionary<Category, List<Id>> categories;

		/// <summary>
		/// Runs once before the first use of WindowsID, so both maps exist before any lookup.
		/// </summary>
		static WindowsID()
		{
			FillDictionary();
		}

		private static void FillDictionary()
		{
            FillWindowsIds();

            categories = new Dictionary<Category, List<Id>>
			{
				{Category.System, new List<Id>{Id.FPS, Id.Memory, Id.SystemInfo, Id.Resolution}},
				{Category.Settings, new List<Id>{Id.QualitySettings, Id.RenderSettings}},
				{Category.Services, new List<Id>{Id.Bundle, Id.Audio, Id.Locution, Id.Rearviews, Id.RearviewsPosition, Id.Cameras,
												 Id.CamerasPosition, Id.Culling, Id.Environment, Id.Vegetation, Id.Terrain, Id.UserVehicle, Id.Traffic,
												 Id.VR, Id.Registry, Id.Save}},
				{Category.Debug, new List<Id>{Id.Input, Id.Babel, Id.Scenes, Id.Physics, Id.LoadedBundles, Id.Materials, Id.GlobalShaderVariables, Id.PostProcessV2, Id.Lights, Id.Help}},
				{Category.Others, new List<Id>{Id.VRCalibration, Id.SelrozoDynamic, Id.VehicleDynamics}}
			};
		}

		private static void FillWindowsIds()
		{
			windows = new Dictionary<Id, Type>();

			// Dictionary.Add throws on a duplicate key. Registering an id twice would fail the
			// static constructor, and every later use of WindowsID would then throw
			// TypeInitializationException.
			windows.Add(Id.FPS, typeof(FPSWindow));
			windows.Add(Id.Help, typeof(HelpWindow));
			windows.Add(Id.Resolution, typeof(ResolutionWindow));
			windows.Add(Id.SystemInfo, typeof(SystemInfoWindow));

			windows.Add(Id.QualitySettings, typeof(QualitySettingsWindow));
			windows.Add(Id.RenderSettings, typeof(RenderSettingsWindow));

			windows.Add(Id.Cameras, typeof(CamerasWindow));
			windows.Add(Id.CamerasPosition, typeof(CamerasPositionWindow));
			windows.Add(Id.Rearviews, typeof(RearviewsWindow));
			windows.Add(Id.RearviewsPosition, typeof(RearviewPositionsWindow));

			windows.Add(Id.LODGroups, typeof(LODGroupWindow));
			windows.Add(Id.Vegetation, typeof(VegetationWindow));
            windows.Add(Id.Terrain, typeof(TerrainWindow));

			windows.Add(Id.Bundle, typeof(BundleWindow));
			windows.Add(Id.LoadedBundles, typeof(LoadedBundleWindow));

			windows.Add(Id.Memory, typeof(MemoryWindow));

			windows.Add(Id.Scenes, typeof(ScenesWindow));
			windows.Add(Id.Input, typeof(InputWindow));
			windows.Add(Id.VR, typeof(VRWindow));
			windows.Add(Id.Culling, typeof(CullingWindow));
			windows.Add(Id.GlobalShaderVariables, typeof(GlobalShaderVariablesWindow));

			windows.Add(Id.VRCalibration, typeof(VRCalibrationWindow));

			windows.Add(Id.UserVehicle, typeof(UserVehicleWindow));
			windows.Add(Id.SelrozoDynamic, typeof(SelrozoDynamicsWindow));
			windows.Add(Id.Materials, typeof(MaterialsWindow));
			windows.Add(Id.Audio, typeof(AudioWindow));
			windows.Add(Id.Babel, typeof(BabelWindow));
			windows.Add(Id.Registry, typeof(RegistryWindow));
			windows.Add(Id.Traffic, typeof(TrafficWindow));
			windows.Add(Id.Environment, typeof(EnvironmentWindow));
			windows.Add(Id.Locution, typeof(LocutionWindow));

			windows.Add(Id.Save, typeof(SaveWindow));

            windows.Add(Id.VehicleDynamics, typeof(VehicleDynamicsWindow));
            windows.Add(Id.Physics, typeof(PhysicsWindow));
            windows.Add(Id.PostProcessV2, typeof(PostProcessV2Window));

            windows.Add(Id.Lights, typeof(LightsWindow));

        }

		/// <summary>
		/// Builds a new list on each call, in enum value order. It includes ids that have no type
		/// or category.
		/// </summary>
		public static List<Id> AllIds()
		{
			return Enum.GetValues(typeof(Id)).Cast<Id>().ToList();
		}

		public static List<Category> AllCategories()
		{
			return Enum.GetValues(typeof(Category)).Cast<Category>().ToList();
		}

		public static Type GetTypeForId(Id id)
		{
			return windows[id];
		}

		/// <summary>
		/// Returns the stored list itself, so a caller that changes it changes the menu for every
		/// later call.
		/// </summary>
		public static List<Id> GetIdsForCategory(Category category)
		{
			return categories[category];
		}

	}

}
