// Stand-in for iTS (Intelligent Traffic System)'s TSTrafficLight: cycles green, yellow and red, and while not green holds the connectors it rules so traffic cars stop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficLight : MonoBehaviour
{
    public enum LightType
    {
        Red,
        Yellow,
        Green
    }

    [Serializable]
    public class TSLightState
    {
        public LightType lightType;

        /// <summary>Seconds the light stays in this state.</summary>
        public float lightTime = 10f;
    }

    [Serializable]
    public class TSLaneConnectorRef
    {
        public int lane;
        public int connector;
    }

    /// <summary>Light cycle, in order.</summary>
    public List<TSLightState> lights = new List<TSLightState>
    {
        new TSLightState { lightType = LightType.Green, lightTime = 15f },
        new TSLightState { lightType = LightType.Yellow, lightTime = 3f },
        new TSLightState { lightType = LightType.Red, lightTime = 15f }
    };

    /// <summary>Connectors this light rules.</summary>
    public List<TSLaneConnectorRef> lanesConnectors = new List<TSLaneConnectorRef>();

    public TSMainManager manager;

    /// <summary>When true the light keeps its state until SetState is called again.</summary>
    public bool freezeLight;

    private int _currentIndex;
    private float _timer;
    private bool _initialized;

    public LightType CurrentLight
    {
        get { return lights.Count == 0 ? LightType.Green : lights[_currentIndex].lightType; }
    }

    /// <summary>Seconds spent in the current state.</summary>
    public float CurrentTime
    {
        get { return _timer; }
    }

    public event Action<LightType> OnLightChanged;

    public void Initialize()
    {
        if (manager == null)
        {
            manager = FindObjectOfType<TSMainManager>();
        }
        _currentIndex = 0;
        _timer = 0f;
        _initialized = true;
        ApplyToConnectors();
    }

    /// <summary>Puts the light in the given state (first state of that colour in the cycle) and restarts its timer.</summary>
    public void SetState(LightType lightType)
    {
        int index = lights.FindIndex(l => l.lightType == lightType);
        if (index < 0)
        {
            lights.Add(new TSLightState { lightType = lightType });
            index = lights.Count - 1;
        }
        SetState(index, 0f);
    }

    /// <summary>Puts the light in the given state, already elapsed seconds into it.</summary>
    public void SetState(LightType lightType, float elapsed)
    {
        SetState(lightType);
        _timer = elapsed;
    }

    private void SetState(int index, float elapsed)
    {
        bool changed = index != _currentIndex;
        _currentIndex = index;
        _timer = elapsed;
        ApplyToConnectors();
        if (changed && OnLightChanged != null)
        {
            OnLightChanged(CurrentLight);
        }
    }

    protected virtual void Update()
    {
        if (!_initialized || freezeLight || lights.Count == 0)
        {
            return;
        }
        _timer += Time.deltaTime;
        if (_timer >= lights[_currentIndex].lightTime)
        {
            SetState((_currentIndex + 1) % lights.Count, 0f);
        }
    }

    private void ApplyToConnectors()
    {
        if (manager == null || manager.lanes == null)
        {
            return;
        }
        bool hold = CurrentLight != LightType.Green;
        foreach (var reference in lanesConnectors)
        {
            if (reference.lane < 0 || reference.lane >= manager.lanes.Length)
            {
                continue;
            }
            var lane = manager.lanes[reference.lane];
            if (lane == null || reference.connector < 0 || reference.connector >= lane.connectors.Length)
            {
                continue;
            }
            lane.connectors[reference.connector].connectorReservedByTrafficLight = hold;
        }
    }
}
