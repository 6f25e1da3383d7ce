// Stand-in for iTS (Intelligent Traffic System)'s TSEventTrigger: a scripted traffic event that a set of spawned cars take part in.
using System.Collections.Generic;
using UnityEngine;

public class TSEventTrigger : MonoBehaviour
{
    /// <summary>Cars the spawner handed to this event.</summary>
    public List<TSTrafficAI> cars = new List<TSTrafficAI>();

    /// <summary>How many cars the event wants.</summary>
    public int carsNeeded = 1;
}
