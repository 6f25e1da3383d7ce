/*
 * Flashes a car's emergency lights while the car has a traffic vehicle graphics descriptor. On
 * enable it takes the descriptor's chassis renderer and starts a coroutine that alternates the
 * shader float "_Emergency" between 8 and 0 through a material property block. With the default
 * 0.4 s, one on-off cycle takes 0.8 s.
 */
using System.Collections;
using TellaDor.Services;
using UnityEngine;

public class EmergencyCarLightsController : MonoBehaviour
{
    [SerializeField]
    private float _blinkingTime = 0.4f;

    private Renderer _carRenderer;
    private bool _enabled;
    private SMKTrafficVehicleGraphicsDescriptor _simpleCar;
    MaterialPropertyBlock _block;

    public void OnEnable()
    {
        _simpleCar = GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
        if (_simpleCar != null)
        {
            _carRenderer = _simpleCar.ChasisRenderer;
            _block = new MaterialPropertyBlock();
            StartCoroutine(EmergencyLights());
        }
    }

    public void OnDestroy()
    {
        _block?.Clear();
        _block = null;
        StopAllCoroutines();
    }

    private IEnumerator EmergencyLights()
    {
        while (true)
        {
            _enabled = !_enabled;
            if (_carRenderer != null)
            {
                // The block is read back from the renderer before setting the value, so other
                // properties already on the renderer's block are kept.
                _carRenderer.GetPropertyBlock(_block);
                _block.SetFloat("_Emergency", _enabled ? 8.0f : 0.0f);
                _carRenderer.SetPropertyBlock(_block);
            }
            yield return new WaitForSeconds(_blinkingTime);
        }
    }
}
