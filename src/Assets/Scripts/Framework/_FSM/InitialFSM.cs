/*
 * MonoBehaviour with only an empty constructor and no fields or callbacks.
 */
using UnityEngine;

public class InitialFSM : MonoBehaviour
{
    public InitialFSM()
    {
    }

}
