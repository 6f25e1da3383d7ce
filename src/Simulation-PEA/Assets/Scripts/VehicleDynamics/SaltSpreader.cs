/*
 * Models a salt spreader whose rate is the normalized input times maxSpread while it is on, and
 * whose total spread is the time integral of that rate. Init must run before UpdateSaltPreader,
 * which integrates over Time.deltaTime and so belongs in a per-frame update.
 */
using System;
using UnityEngine;
using System.ComponentModel;

namespace VehicleDynamics
{

    [Serializable]
    public class SaltSpreader : ISaltSpreader
    {
        [SerializeField]
        float maxSpread;

        [SerializeField]
        float maxSpreadInput;

        [SerializeField]
        float minSpreadInput;

        /// <summary>
        /// Salt spreader is on or off
        /// </summary>
        [DefaultValue(false)]
        public bool IsOn
        {
            get;
            private set;
        }
        public event Action OnChangeSaltSpreaderStatus;
        public void SetOn(bool isOn)
        {
            // Calls that repeat the current state change nothing and raise no
            // OnChangeSaltSpreaderStatus event.
            if (isOn == IsOn)
                return; 

            IsOn = isOn;

            if (OnChangeSaltSpreaderStatus != null)
                OnChangeSaltSpreaderStatus();
        }

        /// <summary>
        /// Salt spreader input from 0 to 1
        /// </summary>
        [DefaultValue(0f)]
        public float Input
        {
            get;
            private set;
        }

        /// <summary>
        /// Current spread rate
        /// </summary>
        [DefaultValue(0f)]
        public float SpreadRate
        {
            get;
            private set;
        }

        /// <summary>
        /// Accumulated spread
        /// </summary>
        [DefaultValue(0f)]
        public float SpreadAccumulated
        {
            get;
            private set;
        }

        TrapezoidalQuadrature integral;

        public void Init()
        {
            integral = new TrapezoidalQuadrature();

        }

        public void UpdateSaltPreader()
        {
            // Example: maxSpread 10 and Input 0.5 give a rate of 5 while on, and 0 while off.
            SpreadRate = 
                IsOn ?
                Input * maxSpread : 0;

            // Frames with the spreader off still feed a zero rate, so the total stops growing but
            // is kept.
            integral.Update(SpreadRate, Time.deltaTime);
            SpreadAccumulated = integral.SumArea;
        }

        public void SetSaltSpreaderInput(float input)
        {
            // InverseLerp clamps to 0..1: with a range of 2..6 an input of 4 gives 0.5 and 8 gives
            // 1; equal bounds give 0.
            Input = Mathf.InverseLerp(minSpreadInput, maxSpreadInput, input);
        }
    }
}
