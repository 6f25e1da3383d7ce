namespace TellaDor.Services
{
	/// <summary>
	/// Scene service of the vegetation (Vegetation Studio): applies the draw distances and densities
	/// of the scenery's VegetationSetting (simulation or VR) and the snow cover of the weather.
	/// </summary>
	public interface IVegetationService : ISceneService
	{
		/// <summary>Applies the scenery's distances and densities for the current mode.</summary>
		void UpdateVegetation();

		void UpdateVegetationDistances(float vegetationDist, float treeDist, float billboardDist);

		void UpdateVegetationDensity(float treeDens, float plantDens, float grassDens);
	}
}
