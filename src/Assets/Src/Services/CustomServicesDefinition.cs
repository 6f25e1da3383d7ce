/*
 * Asset naming the traffic and vehicle service implementations as objects and the rearview one as
 * a string.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public class CustomServicesDefinition : ScriptableObject
    {
        public GameObject TrafficServiceImpl;
        public GameObject VehicleServiceImpl;
        public string RearviewServiceImpl;
    }
}
