// Stand-in for Enviro's directional volume light: holds the sun's Light.
using UnityEngine;

public class EnviroVolumeLight : MonoBehaviour
{
    public Light Light;
}
