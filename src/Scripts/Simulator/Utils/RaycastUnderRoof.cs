/*
 * Casts a ray straight up from a caster transform at a fixed real-time interval to tell whether it
 * sits under a collider tagged as a no-weather zone, and raises OnUnderRoof only when that state
 * flips. A caller sets CasterTransform and RaycastIntervalInSeconds, subscribes to the event, then
 * runs RayCastForCeiling as a coroutine. Paused skips casting without leaving the loop, and Stop
 * ends the loop the next time it wakes.
 */
using System.Collections;
using UnityEngine;

namespace TellaDor.Vehicles
{
    public class RaycastUnderRoof
    {
        private WaitForSecondsRealtime _waitForSeconds;
        /// <summary>
        /// One-slot hit buffer reused on every cast so no array is allocated; only the hit stored
        /// in slot 0 is inspected.
        /// </summary>
        private readonly RaycastHit[] _results;
        private bool _isStarted;
        /// <summary>
        /// Last state reported through the event, so the event fires on transitions only.
        /// </summary>
        private bool _inside;

        private float _raycastIntervalInSeconds;

        public RaycastUnderRoof()
        {
            _results = new RaycastHit[1];            
        }

        public event System.Action<bool> OnUnderRoof;

        public Transform CasterTransform { get; set; }

        public bool Paused { get; set; }

        public float RaycastIntervalInSeconds
        {
            get => _raycastIntervalInSeconds;
            set
            {
                _raycastIntervalInSeconds = value;
                // Rebuilt whenever the interval changes; a real-time wait ignores Time.timeScale.
                _waitForSeconds = new WaitForSecondsRealtime(_raycastIntervalInSeconds);
            }
        }

        public IEnumerator RayCastForCeiling()
        {
            if (_isStarted) yield return null;
            _isStarted = true;

            LayerMask mask = 1 << LayerMask.NameToLayer("Default");
            while (_isStarted)
            {
                if (!Paused)
                {
                    // Ray goes up to 20 units along the caster's up axis, against the Default
                    // layer only.
                    if (Physics.RaycastNonAlloc(CasterTransform.position, CasterTransform.up, _results, 20, mask) > 0)
                    {
                        if (_results[0].collider.gameObject.CompareTag("NO_WEATHER_PARTICLE_ZONE"))
                        {
                            if (!_inside) OnUnderRoof?.Invoke(true);
                            _inside = true;
                        }
                        else if (_inside)
                        {
                            _inside = false;
                            OnUnderRoof?.Invoke(false);
                        }
                    }
                    else if (_inside)
                    {
                        _inside = false;
                        OnUnderRoof?.Invoke(false);
                    }
                }

                yield return _waitForSeconds;
            }
        }

        public void Stop()
        {
            _isStarted = false;
        }
    }
}
