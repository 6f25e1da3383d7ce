/*
 * Places one instantiated prefab under each pivot of the wheels descriptor and gives each one
 * shader values through a property block. CreateGOs fills the object list in pivot order, and
 * SetSettings reads that list by the same index, so SetSettings needs CreateGOs to have run first.
 */
using System.Collections.Generic;
using TellaDor.SimulatorModes;
using UnityEngine;

public class WheelPivotCreator : DescriptorCreators<WheelsPivotDescriptor, WheelPivotCreator>, IDescriptorCreators
{
    List<GameObject> _gos = new List<GameObject>();
    private const int MaxPos = 4;
    int _positionX = 1;

    public override void CreateGOs(Mode mode)
    {
        _gos.Clear();
        // One value from 0 to 3 is drawn per call and shared by every pivot with random
        // positioning enabled. It is written back into the descriptor's pivot data.
        var yPos = Random.Range(0, MaxPos);
        for (int i = 0; i < Descriptor.TransformPivots.Count; i++)
        {
            if (Descriptor.TransformPivots[i].RandomPositionEnable)
            {
                Descriptor.TransformPivots[i].ObjectPositionY = yPos;
            }
            var transformItem = Descriptor.TransformPivots[i];
            _gos.Add(Object.Instantiate(Descriptor.GosToInstiantate[transformItem.GoToInstantiate], transformItem.TransformPivot));
        }
        SetSettings();
    }

    public void SetSettings()
    {
       var _materialPropertyBlock = new
     MaterialPropertyBlock();
        for (int i = 0; i < Descriptor.TransformPivots.Count; i++)
        {
            // Only a Renderer on the instance's root object is used; instances without one keep
            // their default material values.
            Renderer r = _gos[i].GetComponent<Renderer>();

            if (r)
            {
                r.GetPropertyBlock(_materialPropertyBlock);
                _materialPropertyBlock.SetVector("_Offset", WheelsPivotDescriptor.OffsetTextures.OffsetY);
                _materialPropertyBlock.SetVector("_RandomValue", new Vector2(_positionX, Descriptor.TransformPivots[i].ObjectPositionY));
                r.SetPropertyBlock(_materialPropertyBlock);
            }
        }
    }
}
