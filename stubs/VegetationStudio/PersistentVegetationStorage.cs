// Stand-in for Vegetation Studio Pro's PersistentVegetationStorage: the scene component holding the baked
// vegetation of a scenery, swapped by giving it another storage package.
using UnityEngine;

namespace AwesomeTechnologies.Vegetation.PersistentStorage
{
    public class PersistentVegetationStorage : MonoBehaviour
    {
        public PersistentVegetationStoragePackage PersistentVegetationStoragePackage;

        public void SetPersistentVegetationStoragePackage(PersistentVegetationStoragePackage package)
        {
            PersistentVegetationStoragePackage = package;
        }
    }
}
