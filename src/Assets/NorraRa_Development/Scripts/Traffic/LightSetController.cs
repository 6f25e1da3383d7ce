/*
 * Switches a group of Unity lights on or off together by enabling or disabling each wrapped Light.
 * The serialized array can be edited by hand, and Reset rebuilds it from the Light components on
 * this object and its children.
 */
using UnityEngine;

public class LightSetController : MonoBehaviour
{
    [SerializeField]
    private LightController[] lightControllers;

    public void TurnOn()
    {
        foreach (var lightController in lightControllers)
        {
            lightController.TurnOn();
        }
    }

    public void TurnOff()
    {
        foreach (var lightController in lightControllers)
        {
            lightController.TurnOff();
        }
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, and any hand-made list
    /// is replaced.
    /// </summary>
    private void Reset()
    {
        var controllers = new System.Collections.Generic.List<LightController>();
        Light[] lights = GetComponentsInChildren<Light>();
        foreach (var light in lights)
        {
            controllers.Add(new LightController(light));
        }

        lightControllers = controllers.ToArray();
    }

    [System.Serializable]
    public class LightController
    {
        [SerializeField]
        private Light light;

        public LightController(Light light)
        {
            this.light = light;
        }

        public void TurnOn()
        {
            light.enabled = true;
        }

        public void TurnOff()
        {
            light.enabled = false;
        }
    }
}
