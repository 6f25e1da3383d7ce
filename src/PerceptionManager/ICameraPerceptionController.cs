using System;

namespace Perception
{
    /// <summary>
    /// Perception of a camera: whether it is under a ceiling (in a tunnel), so that lighting and weather
    /// effects can follow.
    /// </summary>
    public interface ICameraPerceptionController
    {
        event Action<bool> OnCeilingChanged;

        bool IsRoofed { get; }

        bool IsCeilingSensorEnabled { get; set; }

        void OnTunnel(bool force = false);
    }
}
