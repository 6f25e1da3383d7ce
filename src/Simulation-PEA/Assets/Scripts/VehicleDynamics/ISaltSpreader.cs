using System;

namespace VehicleDynamics
{
    public interface ISaltSpreader
    {
        float Input { get; }

        bool IsOn { get; }

        event Action OnChangeSaltSpreaderStatus;

        void SetOn(bool isOn);

        void SetSaltSpreaderInput(float input);

        float SpreadAccumulated { get; }

        float SpreadRate { get; }
    }
}
