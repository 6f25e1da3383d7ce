using Sirenix.OdinInspector;

public class DeformableMeshStatusData
{
    public int ZoneId;
    public int TileIndex;
    public float[] HeightsArray;

    ~DeformableMeshStatusData()
    {
        HeightsArray = null;
    }
}
