/*
 * Holds per-scene settings edited in the Unity inspector: a radius, an infraction filter, a group
 * of camera settings, a vertical range, a forest flag, the allowed ground physic materials and a
 * traffic spawner. CameraSceneryData and SceneryHeight are serializable, so their fields appear
 * nested under this component.
 */
using TellaDor.Services.Infraction;
using UnityEngine;

public partial class SceneryData : MonoBehaviour
{
    #region Global Attributes
    [Tooltip("Half of the upper side of the scene.")]
    public float SceneryRadius;
    public TellaDor.Services.Infraction.InfractionFilter InfractionFilter;
    public CameraSceneryData cameraSceneryData;
    public SceneryHeight Height;
    public bool IsForestScene;
    #endregion

    #region Variables

    public PhysicMaterial[] allowedGrounds;

    public SMKTrafficSpawner trafficSpawner;

    /// <summary>
    /// Unity fills the public fields itself. The constructor only sets unusedAssetsPosition to
    /// (5000, 5000, 5000).
    /// </summary>
    public SceneryData ()
    {
        unusedAssetsPosition = new Vector3 (5000, 5000, 5000);
    }

    #endregion
}

[System.Serializable]
public class CameraSceneryData
{
    public TellaDor.Services.LogicCameraSetting SimulationCameraSetting;
    public TellaDor.Services.LogicCameraSetting SimulationExternalCameraSetting;
    public TellaDor.Services.LogicCameraSetting PICameraSetting;
    public TellaDor.Services.LogicCameraSetting POCameraSetting;
    public TellaDor.Services.LogicCameraSetting PIReplayDrivingCameraSetting;
    public TellaDor.Services.LogicCameraSetting POReplayDrivingCameraSetting;
    public TellaDor.Services.LogicCameraSetting VRCameraSetting;
}

[System.Serializable]
public class SceneryHeight
{
    /// <summary>
    /// These defaults give a symmetric span of 110 units, from -55 to 55. Values set in the
    /// inspector replace them.
    /// </summary>
    public float min = -55;
    public float max = 55;   
}
