using UnityEngine;

public partial class SceneryData : MonoBehaviour
{
    /// <summary>
    /// Where the scenery parks the assets it is not using (spare traffic cars, crossing entities...), far from
    /// the drivable area.
    /// </summary>
    public Vector3 unusedAssetsPosition;
}
