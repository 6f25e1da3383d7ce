using System;
using UnityEngine;
using TellaDor.SimulatorModes;
using TellaDor.Configuration;
using Zenject;

/// <summary>
/// Shows its optional objects only in instructor mode with a billboard. Apply always installs IsPi,
/// so a condition passed to Apply(Func&lt;bool&gt;) is replaced by it.
/// </summary>
public class PIDescriptor : OptionalGameObjectsDescriptor
{
    [Inject]
    private ISimulatorModes         simMode;
    [Inject]
    private IConfiguration          _configuration;

    public override void Apply()
    {
        condition = IsPi;
        base.Apply();
    }

    private bool IsPi()
    {
        return simMode.IsInstructorMode() && IsInstructorWithBillboard();
    }

    private bool IsInstructorWithBillboard()
    {
        // True when the configuration is missing, or when Product_InstVehicle_Billboard is
        // anything other than NONE.
        return !ObjectUtil.IsNotNull(_configuration)
               || !_configuration
                   .GetStrValue("Product_InstVehicle_Billboard")
                   .Equals("NONE");
    }
}
