using UnityEngine;

/// <summary>
/// Prefabs contains a group of all available prefabs
/// </summary>
public class TrainingManagerScenePrefabs : MonoBehaviour
{
    #region PUBLIC ATTRIBUTES
    /// <summary>
    /// Assigned in the Inspector; any prefab left unset stays null.
    /// </summary>
    public GameObject SpawnPointPrefab;
    public GameObject TriggerPrefab;
    #endregion
}
