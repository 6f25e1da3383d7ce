// Stand-in for Developers Hub's Realistic Traffic System: its traffic light component (the colour it shows). The simulator's scripts only import the namespace; their traffic lights are the iTS ones (TSTrafficLight).
using UnityEngine;

namespace DevelopersHub.RealisticTrafficSystem
{
    public class TrafficLight : MonoBehaviour
    {
        public enum State
        {
            Red,
            Yellow,
            Green
        }

        public State state = State.Red;

        public bool IsRed
        {
            get { return state == State.Red; }
        }
    }
}
