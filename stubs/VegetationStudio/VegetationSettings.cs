// Stand-in for Vegetation Studio Pro's VegetationSettings: draw distances and densities of a vegetation system.
namespace AwesomeTechnologies.VegetationSystem
{
    [System.Serializable]
    public class VegetationSettings
    {
        public float PlantDistance = 75f;
        public float AdditionalTreeMeshDistance = 300f;
        public float AdditionalBillboardDistance = 20000f;
        public float TreeDensity = 1f;
        public float PlantDensity = 1f;
        public float GrassDensity = 1f;
    }
}
