// Stand-in for Enviro's EnviroAdditionalCamera: marks a camera that also renders the sky; does nothing here.
using UnityEngine;

public class EnviroAdditionalCamera : MonoBehaviour
{
}
