// Stand-in for Vegetation Studio Pro's VegetationCell: a square of the world whose vegetation is spawned as a unit.
namespace AwesomeTechnologies.VegetationSystem
{
    public class VegetationCell
    {
        public bool Spawned;
    }
}
