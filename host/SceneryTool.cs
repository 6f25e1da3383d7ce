using TellaDor.Services;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// A machine's tool that the vehicle database holds once for two sceneries, as each scenery's own prefab would hold
    /// only its own: the variant for the deformable terrains (the Quarry's, whose load is the particles that its cut
    /// frees) and the one for a scenery of DeformableMeshZones (the Mine's, whose load is its material containers'),
    /// each with its dust and load shown. Both are made switched off; as the tool is made in a scenery, that scenery's
    /// variant is switched on.
    /// </summary>
    public class SceneryTool : MonoBehaviour
    {
        public GameObject terrainsVariant;
        public GameObject meshesVariant;

        private void Awake()
        {
            (FindObjectOfType<DeformableMeshZone>() != null ? meshesVariant : terrainsVariant).SetActive(true);
        }
    }
}
