/*
 * At startup, registers every active DeformableTerrain and TerrainModifier in the scene with the
 * first Manager found. If no Manager exists, FindObjectOfType returns null and any registration
 * call throws.
 */
using System;
using UnityEngine;
using Sirenix.Serialization;
using Obi;

namespace TellaDor.Services.DeformableTerrains
{
    public class FakeService : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            Manager manager = FindObjectOfType<Manager>();

            foreach(DeformableTerrain terrain in UnityEngine.Object.FindObjectsOfType<DeformableTerrain>())
            {
                manager.RegisterTerrain(terrain);
            }

            foreach (TerrainModifier modifier in UnityEngine.Object.FindObjectsOfType<TerrainModifier>())
            {
                manager.RegisterTerrainModifier(modifier);
            }
        }
    }

}
