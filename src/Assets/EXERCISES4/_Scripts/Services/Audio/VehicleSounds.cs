using UnityEngine;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// The sounds of a vehicle of the database (the "vehicleSounds" asset of its static info): the prefab of the audio
    /// managers that sound it, which the scene audio service has made once the exercise has loaded.
    /// </summary>
    public class VehicleSounds : ScriptableObject
    {
        [SerializeField] private string _managersPrefab;

        /// <summary>Resources path of the prefab that holds the vehicle's audio managers.</summary>
        public string ManagersPrefab
        {
            get { return _managersPrefab; }
        }
    }
}
