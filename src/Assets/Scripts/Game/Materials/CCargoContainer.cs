using System;
using UnityEngine;

/// <summary>
/// Base class for material containers details weight and management
/// </summary>
public class CCargoContainer :MonoBehaviour
{

	protected float maxCargo = 100;
	[NonSerialized]
	public float _minCargo = 0;
	protected float _cargo ;
	protected float _prevCargo;
	protected float _prevRatio;
	[NonSerialized]
	public float _ratio ;
	
	public float GetCargo()
	{
		return _cargo;
	}
	
	public virtual float MaxCargo
	{
		get { return maxCargo; }
		set { maxCargo = value; }
	}

	/// <summary>
	/// Allows only to go up min cargo
	/// </summary>
	/// <param name="newCargo"></param>
	public virtual void SetCargo(float newCargo)
	{
		_prevCargo = _cargo;
		_cargo = newCargo;
		_cargo = _cargo > MaxCargo ? MaxCargo : _cargo;
		_cargo = _cargo < _minCargo ? _minCargo : _cargo;
		_prevRatio = _ratio;
		_ratio = _cargo / MaxCargo;
	}
	/// <param name="addCargo">Positive for add </param>
	/// <returns>The added or substracted cargo</returns>
	public float AddCargo(float addCargo)
	{

		var addNum = addCargo + _cargo >= 0 ? addCargo : -_cargo;
		SetCargo(_cargo +  addNum);
		return addNum;
	}

	public float GetCargoRatio
	{
		get { return _ratio; }
	}
}
