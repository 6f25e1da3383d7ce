/*
 * Turns joystick input into left and right track commands of −1, 0 or 1. In Double mode each track
 * follows its own axis through a dead zone; in Single mode one stick's forward and sideways axes
 * are combined into straight, pivot or spin commands. A block button overrides both modes and
 * stops the tracks.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class TracksInput : VehicleComponentInput<ITracks>
    {
        public enum JostickMode
        {
            Single,
            Double
        }
        [ActionId(typeof(RewiredActions))]
        public int leftTrackInputId = 0xFF;
        [ActionId(typeof(RewiredActions))]
        public int rightTrackInputId = 0x100;
        [ActionId(typeof(RewiredActions))]
        public int forwardsTrackInputId = 0x122;
        [ActionId(typeof(RewiredActions))]
        public int sidewaysTrackInputId = 0x123;

        [ActionId(typeof(RewiredActions))]
        public int BlockSticksInputId = 426; // Id del botón dle palanquin que bloquea el movimiento de los pies
        [SerializeField]
        JostickMode jostickMode = JostickMode.Double;

        public override void Update()
        {
            // The block button zeroes both tracks and skips mode handling for that frame.
            if (inputService.GetButton(BlockSticksInputId))
            {
                component.SetLeftTrackInput(0);
                component.SetRightTrackInput(0);
                return;
            }

            if (jostickMode == JostickMode.Single)
            {
                GetInputInSingleJostick();
            }
            else
            {
                GetInputInDoubleJostick();
            }
        }

        void GetInputInSingleJostick()
        {
            float forwards = inputService.GetAxis(forwardsTrackInputId);
            float sideways = inputService.GetAxis(sidewaysTrackInputId);

            // Each axis is reduced to −1, 0 or 1 with a ±0.5 dead zone, so only a firm push
            // counts.
            var forwardsJoystick = step(forwards, -0.5f, 0.5f);
            var sidewaysJoystick = step(sideways, -0.5f, 0.5f);
            var right = 0;
            var left = 0;

            // Forward with a sideways push drives one track only, pivoting on the other; e.g.
            // forwards 0.8 and sideways 0.6 give left 1, right 0.
            if (forwardsJoystick > 0)
            {

                if (sidewaysJoystick > 0)
                {
                    left = 1;
                    right = 0;
                }
                else if (sidewaysJoystick < 0)
                {
                    left = 0;
                    right = 1;
                }
                else
                {
                    left = 1;
                    right = 1;
                }
            }
            else if(forwardsJoystick < 0)
            {
                // In reverse, sideways pushes drive only one track backwards: right sideways moves
                // the right track at −1, left sideways moves the left track at −1.
                if (sidewaysJoystick > 0)
                {
                    left = 0;
                    right = -1;
                }
                else if (sidewaysJoystick < 0)
                {
                    left = -1;
                    right = 0;
                }
                else
                {
                    left = -1;
                    right = -1;
                }
            }
            else //forwards = 0
            {
                // With no forward input, a sideways push spins in place by running the tracks in
                // opposite directions; a centered stick leaves both at 0.
                if (sidewaysJoystick > 0)
                {
                    left = 1;
                    right = -1;
                }
                else if (sidewaysJoystick < 0)
                {
                    left = -1;
                    right = 1;
                }
            }
            component.SetLeftTrackInput(left);
            component.SetRightTrackInput(right);
        }

        void GetInputInDoubleJostick()
        {
            // Valor de -1 , 1
            float leftValue = inputService.GetAxis(leftTrackInputId);
            float rightValue = inputService.GetAxis(rightTrackInputId);

            var tressoldLeft = 0.1f;
            var tresholdRight = 0.1f;
            // Si pasa la zona muerta del joypad , es el valor que seteamos
            var left = step(leftValue, -tressoldLeft, tressoldLeft);
            var right = step(rightValue, -tresholdRight, tresholdRight);
            component.SetLeftTrackInput(left);
            component.SetRightTrackInput(right);
        }

        /// <summary>
        /// Queremos imitar la función step de GLSL
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minThreshold"></param>
        /// <param name="maxThreshold"></param>
        /// <returns>-1 , 0 , +1 </returns>
        int step(float value, float minThreshold , float maxThreshold) {
            // Comparisons are strict, so a value exactly at a threshold returns 0.
            if(value > maxThreshold)
                return 1;
            if(value < minThreshold)
                return -1;

            return 0;
        }
   }
}
