/*
 * Holds the cargo of an unload zone and reports each change in tons through
 * OnCargoVariationInZone. AddCargo checks the cargo type against the zone type before calling
 * SetCargo, and SetCargo compares against the previous cargo to decide whether to raise the event.
 */
using UnityEngine;
using UnityEngine.Serialization;
using VehicleDynamics;

public class UnloadZoneContainer : CCargoContainer
{
    [Tooltip("Este parametro solo aplica a los camiones dumper de descarga")]
    [FormerlySerializedAs("MaxCargo")]
    public float zoneCargo = 100;
    public UnloadZone _unloadZone;
    [Tooltip("Este parametro solo aplica a los camiones dumper de descarga")]
    public bool canBeLoadedWhenFull; 

    float _addedCargo;

    public delegate void CargoVariationInZone(float addedCargo, UnloadZone Zone);
    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check.
    /// </summary>
    public event CargoVariationInZone OnCargoVariationInZone = delegate (float a, UnloadZone b) { };

    private void Start()
    {
        // Sand, rock and both dumper zones are capped at zoneCargo; every other zone has no limit
        // and never reports loads while full.
        if (_unloadZone == UnloadZone.SandDumper || _unloadZone == UnloadZone.RockDumper || _unloadZone == UnloadZone.Sand || _unloadZone == UnloadZone.Rocks)
        {
            maxCargo = zoneCargo;
        }
        else
        {
            maxCargo = float.PositiveInfinity;
            canBeLoadedWhenFull = false;
        }
    }


    float ToTons(float value)
    {
        float valueInTons = value / 1000f;

        return valueInTons;
    }

    #region AddCargo

    /// <summary>
    /// Sand reaches only Sand or SandDumper zones, rock only Rocks or RockDumper zones, and a
    /// Crusher takes any type; otherwise the cargo is left unchanged. Returns the cargo after the
    /// attempt.
    /// </summary>
    public float AddCargo(float addCargo, CargoType tCargo)
    {
        // Remembered so that SetCargo can report the attempted amount when the cargo did not
        // change.
        _addedCargo = addCargo;
        if (tCargo == CargoType.SAND && isSandZone())
        {
            SetCargo(addCargo + _cargo);
        }
        if (tCargo == CargoType.ROCK && isRockZone())
        {
            SetCargo(addCargo + _cargo);
        }
        if (_unloadZone == UnloadZone.Crusher)
        {
            SetCargo(addCargo + _cargo);
        }
        return _cargo;
    }

    private bool isSandZone()
    {
        return _unloadZone == UnloadZone.SandDumper || _unloadZone == UnloadZone.Sand;
    }

    private bool isRockZone()
    {
        return _unloadZone == UnloadZone.RockDumper || _unloadZone == UnloadZone.Rocks;
    }

    #endregion

    public override void SetCargo(float newCargo)
    {
        base.SetCargo(newCargo);
        // Example: going from 500 to 2500 reports 2.0 tons. With no change, a zone with
        // canBeLoadedWhenFull still reports the last AddCargo amount, so loads onto a full zone
        // are still announced.
        if (_prevCargo != _cargo)
        {
            float addedCargo = ToTons(_cargo - _prevCargo);
            OnCargoVariationInZone(addedCargo, _unloadZone);
        }
        else if (canBeLoadedWhenFull)
        {
            float addedCargo = ToTons(_addedCargo);
            OnCargoVariationInZone(addedCargo, _unloadZone);
        }
    }

    void OnDisable()
    {
        // Empties the zone when it is disabled, which reports any removed cargo as a negative
        // amount.
        SetCargo(0);
    }
}
