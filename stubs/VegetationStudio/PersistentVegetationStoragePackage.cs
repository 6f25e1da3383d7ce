// Stand-in for Vegetation Studio Pro's PersistentVegetationStoragePackage: the asset of baked vegetation instances
// of a scenery; here an empty asset that a VegetationSetting refers to.
using UnityEngine;

namespace AwesomeTechnologies.Vegetation.PersistentStorage
{
    public class PersistentVegetationStoragePackage : ScriptableObject
    {
    }
}
