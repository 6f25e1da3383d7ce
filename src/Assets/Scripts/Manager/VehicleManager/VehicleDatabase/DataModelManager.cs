using System.IO;
using System.Text.Json;
using UnityEngine;
using VehicleDatabase.DataModel;

namespace VehicleDatabase
{
    /// <summary>
    /// Holds the vehicle database, read once from its data file (JSON of UserData under the application data):
    /// every vehicle's fields, and each object-valued member of a vehicle kept as the serialized data of one of its
    /// assets.
    /// </summary>
    public class DataModelManager : ScriptableObject
    {
        public const string DEFAULT_DATA_FILE = "/configuration/data/VehicleDatabase.json";

        [SerializeField] private string dataFile = DEFAULT_DATA_FILE;

        private UserData _userData;

        public UserData userData
        {
            get
            {
                if (_userData == null)
                {
                    _userData = Load(Application.dataPath + dataFile);
                }

                return _userData;
            }
        }

        private static UserData Load(string path)
        {
            string json = File.ReadAllText(path);
            UserData data = JsonUtility.FromJson<UserData>(json) ?? new UserData();

            using (JsonDocument document = JsonDocument.Parse(json))
            {
                JsonElement vehicles;
                if (!document.RootElement.TryGetProperty("userVehicles", out vehicles) || vehicles.ValueKind != JsonValueKind.Array)
                {
                    return data;
                }

                int index = 0;
                foreach (JsonElement vehicle in vehicles.EnumerateArray())
                {
                    if (index >= data.userVehicles.Count)
                    {
                        break;
                    }

                    foreach (JsonProperty member in vehicle.EnumerateObject())
                    {
                        if (member.Value.ValueKind == JsonValueKind.Object)
                        {
                            data.userVehicles[index].assets[member.Name] = member.Value.GetRawText();
                        }
                    }

                    index++;
                }
            }

            return data;
        }
    }
}
