using System;
using UnityEngine;

/// <summary>
/// The descriptor of the vehicle's 3D model: its main skinned mesh (body, glass and light materials) and the skins
/// (material sets) it can wear.
/// </summary>
public class VehicleMeshDescriptor : BaseVehicleDescriptor
{
    [Serializable]
    public class Skin
    {
        public int id;
        public Material[] materials;
    }

    [NotNull]
    public SkinnedMeshRenderer mainSkinnedMesh;

    public Skin[] skins = new Skin[0];

    /// <summary>Puts on the main mesh the materials of the skin with this id; the model keeps its own materials if there is none.</summary>
    public void SetSkinById(int id)
    {
        foreach (Skin skin in skins)
        {
            if (skin != null && skin.id == id && skin.materials != null && skin.materials.Length > 0)
            {
                mainSkinnedMesh.sharedMaterials = skin.materials;
                return;
            }
        }
    }
}
