// Stand-in for iTS (Intelligent Traffic System)'s TSTrafficVolume: a box of the scene that caps how many traffic cars may be in it.
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficVolume : MonoBehaviour
{
    /// <summary>Size of the box, centred on the transform.</summary>
    public Vector3 size = new Vector3(100f, 50f, 100f);

    /// <summary>Most cars the box may hold.</summary>
    public int maxCars = 10;

    public List<TSTrafficAI> carsOnThisSection = new List<TSTrafficAI>();

    public bool Contains(Vector3 position)
    {
        return new Bounds(transform.position, size).Contains(position);
    }

    public bool HasRoom()
    {
        carsOnThisSection.RemoveAll(car => car == null || !car.gameObject.activeInHierarchy);
        return carsOnThisSection.Count < maxCars;
    }
}
