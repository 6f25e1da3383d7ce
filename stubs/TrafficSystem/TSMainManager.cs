// Stand-in for iTS (Intelligent Traffic System)'s TSMainManager: holds the scene's traffic network (lanes and their connectors).
using System.Collections.Generic;
using UnityEngine;

public class TSMainManager : MonoBehaviour
{
    public TSLaneInfo[] lanes = new TSLaneInfo[0];

    /// <summary>Names of the vehicle type presets the lanes were authored with.</summary>
    public List<string> vehicleTypePresets = new List<string>();
}
