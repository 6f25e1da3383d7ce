using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scratch state of the steamroller's vertex loop: the tile vertices examined and the ones under the roller.
/// </summary>
public partial class VehicleSteamroller
{
	// Roller position for the current pass
	private Vector3 position;
	// World position of the tile mesh being examined
	private Vector3 pos;
	// Local vertices of the tile mesh being examined
	private Vector3[] vertices;
	// World position of the current vertex
	private Vector3 m_tPos;
	// Current vertex clamped to the roller height (used for the inside-the-box test)
	private Vector3 m_tPos2;
	// Local vertices of the current tile that lie under the roller, flattened together by MeshController.CrumbleMesh
	private List<Vector3> vertexesToCrumble;
}
