using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Describes the wheels of a vehicle's 3D model: the visible front and back wheels (that the physics wheels move)
/// and the pivots where random wheel models are instantiated (WheelPivotCreator).
/// </summary>
public class WheelsPivotDescriptor : BaseDescriptor
{
    /// <summary>Texture atlas offsets the wheel shader uses to pick a wheel look.</summary>
    public static class OffsetTextures
    {
        /// <summary>Step between two rows of the wheel texture atlas (_Offset): the atlas has 4 rows (WheelPivotCreator.MaxPos).</summary>
        public static readonly Vector4 OffsetY = new Vector4(0f, 0.25f, 0f, 0f);
    }

    /// <summary>A pivot where one of GosToInstiantate is created.</summary>
    [Serializable]
    public class TransformPivotItem
    {
        public Transform TransformPivot;

        /// <summary>Index in GosToInstiantate of the wheel model created at this pivot.</summary>
        public int GoToInstantiate;

        /// <summary>When true the creator picks the atlas row at random (same row for all such pivots).</summary>
        public bool RandomPositionEnable;

        /// <summary>Atlas row of the wheel's texture.</summary>
        public int ObjectPositionY;
    }

    [SerializeField]
    private List<Transform> _frontWheels = new List<Transform>();

    [SerializeField]
    private List<Transform> _backWheels = new List<Transform>();

    public List<TransformPivotItem> TransformPivots = new List<TransformPivotItem>();

    public List<GameObject> GosToInstiantate = new List<GameObject>();

    /// <summary>Visible front wheels, in the order of the physics descriptor's front wheel colliders.</summary>
    public List<Transform> FrontWheels => _frontWheels;

    /// <summary>Visible back wheels, in the order of the physics descriptor's back wheel colliders.</summary>
    public List<Transform> BackWheels => _backWheels;

    public override bool ValidateDescriptor()
    {
        for (int i = 0; i < TransformPivots.Count; i++)
        {
            if (TransformPivots[i].TransformPivot == null || TransformPivots[i].GoToInstantiate < 0 || TransformPivots[i].GoToInstantiate >= GosToInstiantate.Count)
            {
                ValidateMsg = Title() + "Wheel pivot " + i + " has no transform or points to no wheel model. Please fill";
                return false;
            }
        }
        return base.ValidateDescriptor();
    }
}
