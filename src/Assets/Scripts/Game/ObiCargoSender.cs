using TellaDor.Audio;
using UnityEngine;

public class ObiCargoSender : MonoBehaviour
{
    public CCargoContainer cargoContainer;
    public float particleWeight;
    public LayerMask layerMask;

    private int lastParticlesAmount;
    private int CURRENTPARTICLES = 0;

    void Update()
    {
        if (CURRENTPARTICLES != lastParticlesAmount)
        {
            cargoContainer.AddCargo((CURRENTPARTICLES - lastParticlesAmount) * particleWeight);
            lastParticlesAmount = CURRENTPARTICLES;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var objectLayer = other.gameObject.layer;
        if (LayerMaskExtensions.IsLayerInLayerMask(layerMask, objectLayer))
        {
            CURRENTPARTICLES++;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        var objectLayer = other.gameObject.layer;
        if (LayerMaskExtensions.IsLayerInLayerMask(layerMask, objectLayer))
        {
            CURRENTPARTICLES--;
        }
    }
}
