using UnityEngine;

/// <summary>
/// The position the fly camera is heading to; each update moves it by the input and the camera eases towards it.
/// </summary>
public partial class Fly2DCameraAction
{
    private Vector3 _mPos;
}
