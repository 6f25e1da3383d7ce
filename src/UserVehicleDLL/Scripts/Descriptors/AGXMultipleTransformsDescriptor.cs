/*
 * Holds a list of Transforms set in the inspector; Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AGXMultipleTransformsDescriptor : MonoBehaviour
{
    public List<Transform> Transforms;

    // Use this for initialization
    void Start()
    {
    }
}
