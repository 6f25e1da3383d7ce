// Stand-in for Vegetation Studio Pro's EnvironmentSettings: weather look of the vegetation (snow cover).
namespace AwesomeTechnologies.VegetationSystem
{
    [System.Serializable]
    public class EnvironmentSettings
    {
        public float SnowAmount;
    }
}
