using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services;

/// <summary>
/// One kind of light of the trainee's vehicle (and its trailers): the Light components of that kind, and the
/// float of the vehicle shader ("_Dips", "_Beams"...) that lights its lenses on the main skinned meshes.
/// Its status is read each frame from a source (an input button, the brake, the reverse gear); on a change
/// the controller's method for that kind is called (default on/off, blink, warnings, burst).
/// </summary>
public class VehicleLight
{
    private const float BurstTime = 0.3f;

    private readonly VehicleLightsController.LightID id;
    private readonly string shaderKey;
    private readonly List<SkinnedMeshRenderer> renderers;
    private readonly Func<bool> getStatus;
    private readonly Action<VehicleLightsController.LightID> setMethod;
    private readonly List<Light> lights;
    private readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

    private bool enabled = true;
    private float burstEnd = -1f;
    private int forcedFrame = -1;

    public VehicleLight(VehicleLightsController.LightID id, string shaderKey, List<SkinnedMeshRenderer> renderers, Func<bool> getStatus, Action<VehicleLightsController.LightID> setMethod, List<Light> lights)
    {
        this.id = id;
        this.shaderKey = shaderKey;
        this.renderers = renderers ?? new List<SkinnedMeshRenderer>();
        this.getStatus = getStatus;
        this.setMethod = setMethod;
        this.lights = lights ?? new List<Light>();
    }

    public VehicleLightsController.LightID Id => id;

    /// <summary>
    /// Whether the light is asked for (its button, the brake...) and may light (see SetEnable).
    /// </summary>
    public bool CurrentStatus { get; private set; }

    /// <summary>
    /// Reads the status; when it changed (or when forced) keeps it and calls the controller's method for this light.
    /// Also ends a burst whose time is over.
    /// </summary>
    public void DoSetMethod(bool force)
    {
        if (burstEnd >= 0f && Time.time >= burstEnd)
        {
            burstEnd = -1f;
            Show(CurrentStatus);
        }
        bool status = enabled && getStatus != null && getStatus();
        if (!force && status == CurrentStatus)
        {
            return;
        }
        if (force)
        {
            forcedFrame = Time.frameCount;
        }
        CurrentStatus = status;
        setMethod?.Invoke(id);
    }

    /// <summary>
    /// Switches the Light components to the current status.
    /// </summary>
    public void SetLights()
    {
        burstEnd = -1f;
        SetLightComponents(CurrentStatus);
    }

    /// <summary>
    /// Sets the shader float of this light on the vehicle meshes to the current status.
    /// </summary>
    public void SetShader()
    {
        SetShaderValue(CurrentStatus);
    }

    /// <summary>
    /// Blinks the light every half period until the controller stops it (the blinker's switch, or the warnings, off):
    /// the warnings blink the blinkers whose own switches are off.
    /// </summary>
    public IEnumerator<float> Blink(float blinkTime)
    {
        bool on = true;
        while (true)
        {
            Show(on);
            on = !on;
            yield return CoroutineUtils.WaitForSeconds(blinkTime);
        }
    }

    /// <summary>
    /// A flash of the light (the full beams' burst): on for a moment, then back to its status.
    /// Calls made while the lights are forced in the same frame (their first setting) do not flash.
    /// </summary>
    public void Burst()
    {
        if (forcedFrame == Time.frameCount)
        {
            return;
        }
        Show(true);
        burstEnd = Time.time + BurstTime;
    }

    /// <summary>
    /// A light that is not enabled stays off whatever asks for it (its status reads off).
    /// </summary>
    public void SetEnable(bool isEnabled)
    {
        enabled = isEnabled;
        DoSetMethod(true);
    }

    private void Show(bool on)
    {
        SetLightComponents(on);
        SetShaderValue(on);
    }

    private void SetLightComponents(bool on)
    {
        foreach (Light light in lights)
        {
            if (ObjectUtil.IsNotNull(light))
            {
                light.enabled = on;
            }
        }
    }

    private void SetShaderValue(bool on)
    {
        if (string.IsNullOrEmpty(shaderKey))
        {
            return;
        }
        foreach (SkinnedMeshRenderer renderer in renderers)
        {
            if (ObjectUtil.IsNull(renderer))
            {
                continue;
            }
            renderer.GetPropertyBlock(block);
            block.SetFloat(shaderKey, on ? 1f : 0f);
            renderer.SetPropertyBlock(block);
        }
    }
}
