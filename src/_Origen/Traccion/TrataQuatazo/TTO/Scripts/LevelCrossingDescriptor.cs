/*
 * Stores a lane number set in the inspector.
 */
using UnityEngine;

public class LevelCrossingDescriptor : MonoBehaviour
{
    public int lane;
}
