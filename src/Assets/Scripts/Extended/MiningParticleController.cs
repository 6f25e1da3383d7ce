using UnityEngine;

public class MiningParticleDescriptor : MonoBehaviour
{
    public ParticleSystem ParticleEmmiter;
    public TMiningParticleSystem ParticleEmmiterType;
    public bool isBackArm;
}
