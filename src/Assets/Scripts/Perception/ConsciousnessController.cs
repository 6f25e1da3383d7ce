/*
 * Stores stimuli in one list per StimulusBase.Type and lets callers add, refresh, look up and
 * remove them by type and source. Init must run before stimuli are added or looked up by type, so
 * that every type has a list; otherwise the dictionary indexer throws KeyNotFoundException. Each
 * frame, Update drops the stimuli that report they should be forgotten and updates the rest. The
 * typed getters return one list cast to its matching subclass, and OnDestroy empties the storage
 * and sets it to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Perception.Stimulus;

namespace Perception
{
    public class ConsciousnessController : MonoBehaviour
    {
        public void Init()
        {
            CreateCollection();
        }

        /// <summary>
        /// Assigns a fresh empty list to every StimulusBase.Type value, so calling it again
        /// discards every stimulus stored so far.
        /// </summary>
        public void CreateCollection()
        {
            foreach (StimulusBase.Type stimulus in EnumUtils.GetValues<StimulusBase.Type>())
            {
                stimuli[stimulus] = new List<StimulusBase>();
            }
        }

        void Update()
        {
            foreach (var kvPair in stimuli)
            {
                List<StimulusBase> typeCollection = kvPair.Value;

                // Pruning runs before the update loop, so a stimulus forgotten this frame does not
                // get its Update called.
                typeCollection.RemoveAll(stimulus => stimulus.ShouldBeForgotten());

                for (int i = 0; i < typeCollection.Count; i++)
                {
                    typeCollection[i].Update();
                }
            }
        }

        public void RefreshStimulus<T>(T stimulus) where T : StimulusBase
        {
            // Looks for an entry of the same type whose IsSameSource matches. If one exists, the
            // incoming instance only feeds Refresh and is not stored, so repeated refreshes from
            // one source update one entry instead of adding more.
            StimulusBase visualCortexStimulus = GetStimulus(stimulus.type, stimulus.Source);

            if (ObjectUtil.IsNotNull(visualCortexStimulus))
            {
                visualCortexStimulus.Refresh(stimulus);
            }
            else
            {
                AddStimulus(stimulus);
            }
        }

        public void AddStimulus<T>(T stimulus) where T : StimulusBase
        {
            // Appends without checking for an existing entry from the same source; RefreshStimulus
            // is the path that reuses an existing entry.
            stimuli[stimulus.type].Add(stimulus);
        }

        public void AddSingleStimulus<T>(T stimulus) where T : StimulusBase
        {
            // Clearing first leaves this stimulus as the only entry of its type.
            stimuli[stimulus.type].Clear();
            AddStimulus(stimulus);
        }

        public void RemoveStimulus(StimulusBase stimulus)
        {
            // List.Remove drops only the first equal entry and does nothing if none matches.
            stimuli[stimulus.type].Remove(stimulus);
        }

        public void RemoveStimulusBySource(StimulusBase.Type type, object source)
        {
            // Only the first stimulus matching the source is removed; nothing happens when none
            // matches.
            StimulusBase stimulus = GetStimulus(type, source);

            if (ObjectUtil.IsNotNull(stimulus))
            {
                RemoveStimulus(stimulus);
            }

            return;
        }

        public StimulusBase GetStimulus(StimulusBase.Type type, object source)
        {
            // Returns null when no stimulus of this type matches the source.
            return stimuli[type].FirstOrDefault(st => st.IsSameSource(source));
        }

        public T GetStimulus<T>(StimulusBase.Type type, object source) where T : StimulusBase
        {
            // A null result passes through the cast, while a match of another class throws
            // InvalidCastException.
            return (T)stimuli[type].FirstOrDefault(st => st.IsSameSource(source));
        }

        public IEnumerable<T> GetStimuliByType<T>(StimulusBase.Type type) where T : StimulusBase
        {
            // Cast is deferred: the list is read and each element cast only when the result is
            // enumerated, so the caller sees the list as it is at that moment.
            return stimuli[type].Cast<T>();
        }

        public IEnumerable<StimulusBase> GetAllStimuli()
        {
            return stimuli.SelectMany(k => k.Value);
        }

        public IEnumerable<SightStimulus> GetSightStimuli()
        {
            // Each typed getter pairs one Type value with the subclass its list is cast to; a
            // stimulus of another class stored under that Type makes enumeration throw
            // InvalidCastException.
            return GetStimuliByType<SightStimulus>(StimulusBase.Type.Sight);
        }

        public IEnumerable<BusStopStimulus> GetBusStopStimuli()
        {
            return GetStimuliByType<BusStopStimulus>(StimulusBase.Type.BusStop);
        }

        public IEnumerable<PrioritySignalStimulus> GetTrafficSignalStimuli()
        {
            return GetStimuliByType<PrioritySignalStimulus>(StimulusBase.Type.Traffic_Signal);
        }

        public IEnumerable<TrafficVehicleStimulus> GetTrafficVehicleStimuli()
        {
            return GetStimuliByType<TrafficVehicleStimulus>(StimulusBase.Type.Traffic_Vehicle);
        }

        public IEnumerable<RoadStimulus> GetTrafficRoadStimuli()
        {
            return GetStimuliByType<RoadStimulus>(StimulusBase.Type.Traffic_Road);
        }

        public IEnumerable<TrafficReservedNodeStimulus> GetTrafficNodeStimuli()
        {
            return GetStimuliByType<TrafficReservedNodeStimulus>(StimulusBase.Type.Traffic_Node);
        }

        void OnDestroy()
        {
            DestroyStimuli();
        }

        private void DestroyStimuli()
        {
            // Each list is cleared before the dictionary. Afterwards stimuli is null, so any later
            // call that indexes it throws NullReferenceException.
            foreach (var kvPair in stimuli)
            {
                kvPair.Value.Clear();
            }

            stimuli.Clear();
            stimuli = null;
        }

        public Dictionary<StimulusBase.Type, List<StimulusBase>> stimuli = new Dictionary<StimulusBase.Type, List<StimulusBase>>();
    }
}
