using UnityEngine;

/// <summary>
/// Scratch state of the vertex loops of the manipulator: the tile vertices being examined and their world positions.
/// </summary>
public partial class SandManipulator
{
    // Manipulator position for the current pass
    private Vector3 position;
    // World position of the tile mesh being examined
    private Vector3 pos;
    // Local vertices of the tile mesh being examined
    private Vector3[] vertices;
    // World position of the current vertex
    private Vector3 m_tPos;
    // Current vertex clamped to the manipulator height (used for the inside-the-box test)
    private Vector3 m_tPos2;
}
