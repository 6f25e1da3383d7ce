using System;
using UnityEngine;

/// <summary>
/// Store the references to the wheel models of the vehicle, axle by axle, so the vehicle factory can hand
/// them to the physic wheels and the wheel handlers can turn them.
/// </summary>
[DisallowMultipleComponent]
public class WheelsDescriptor : BaseVehicleDescriptor
{
    [Serializable]
    public class WheelDescriptor
    {
        [NotNull]
        public Transform wheel;

        public Transform suspension;

        public Transform caliper;
    }

    [Serializable]
    public class Axle
    {
        /// <summary>
        /// Index of the physic axle these wheels belong to.
        /// </summary>
        public int index;

        /// <summary>
        /// The wheel of an axle with a single centred wheel (motorbikes); left and right are unused then.
        /// </summary>
        public WheelDescriptor uniqueWheel = new WheelDescriptor();

        public WheelDescriptor leftWheel = new WheelDescriptor();

        public WheelDescriptor rightWheel = new WheelDescriptor();
    }

    [NotNull]
    public Axle[] axles = new Axle[0];

    public override bool ValidateDescriptor()
    {
        ValidateMsg = string.Empty;
        foreach (var axle in axles ?? new Axle[0])
        {
            var message = CheckAxle(axle);

            // Check Null Fields
            if (message.Length > 0)
            {
                ValidateMsg += Title();
                ValidateMsg += message;
                return false;
            }
        }

        return base.ValidateDescriptor();
    }

    /// <summary>
    /// An axle needs either its unique wheel or both its left and right wheels.
    /// </summary>
    private static string CheckAxle(Axle axle)
    {
        if (axle == null)
        {
            return "Empty axle. Please fill\n";
        }

        string message;
        if (axle.uniqueWheel != null && !ValidationUtils.AreThereNullFields(axle.uniqueWheel, out message))
        {
            return string.Empty;
        }

        string rightMessage;
        var leftMissing = ValidationUtils.AreThereNullFields(axle.leftWheel, out message);
        var rightMissing = ValidationUtils.AreThereNullFields(axle.rightWheel, out rightMessage);
        if (!leftMissing && !rightMissing)
        {
            return string.Empty;
        }

        return string.Format("Axle {0} has neither a unique wheel nor both side wheels.\n{1}{2}",
            axle.index, leftMissing ? "Left: " + message : string.Empty, rightMissing ? "Right: " + rightMessage : string.Empty);
    }
}
