/*
 * Base class for scene audio managers. Start registers the manager with the scene audio service,
 * which later calls Init. Init runs the InitManager hook, listens for the start-spawn signal and
 * sets initialized. Update forwards to UpdateManager only while initialized is set. Finish clears
 * the flag, stops every sound this manager posted, then runs FinalizeManager. OnDestroy calls
 * Finish if it has not run yet. The PlayEvent helpers record each returned id so that
 * StopAllSounds can stop them on spawn or on Finish.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BaseAudioManager : MonoBehaviour, ISceneAudioManager
    {
		
        public enum CollisionMaterial
        {
            Concrete,
            Container,
            Shelving,
            Can,
            Box
        }

        [Inject]
        protected IGlobalAudioService globalAudioService;
        [Inject]
        protected ISceneAudioService sceneAudioService;
        [Inject] private StartSpawnSignal _startSpawnSignal;

        /// <summary>
        /// Can hold nulls, because the PlayEvent helpers add whatever the global service returns,
        /// including null when no bank is loaded.
        /// </summary>
        private List<PlayingAudioId> playingAudios = new List<PlayingAudioId>();

        protected bool initialized;
        #region Methods

        protected virtual void InitManager()
        {
        }
        
        protected virtual void FinalizeManager()
        {
        }
        
        protected virtual void UpdateManager()
        {

        }
        
        protected virtual void Start()
        {
            sceneAudioService.RegisterManager(this);
        }

        public void Init()
        {
            InitManager();
            _startSpawnSignal.Listen(HandleStartSpawn);
            // Set last, so UpdateManager never runs before InitManager has finished.
            initialized = true;
        }

        private void HandleStartSpawn()
        {
            // A new spawn silences everything this manager started.
            StopAllSounds();
        }

        public void Finish()
        {
            // Cleared first so Update stops calling UpdateManager while teardown runs.
            initialized = false;
            StopAllSounds();
            FinalizeManager();
        }

        private void Update()
        {
            if (!initialized)
            {
                return;
            }
            UpdateManager();
        }

        private void OnDestroy()
        {
            // Destroying an initialised manager still stops its sounds and runs its
            // FinalizeManager.
            if (initialized)
            {
                Finish();
            }
        }

        #region AudioServiceRelatedMethods
        protected PlayingAudioId PlayEvent(AudioID audioId)
        {
            return PlayEvent(audioId, gameObject);
        }

        protected PlayingAudioId PlayEvent(AudioID audioId, GameObject go)
        {
            // A null AudioID posts nothing and records nothing.
            if (ObjectUtil.IsNull(audioId))
            {
                return null;
            }
            var id = globalAudioService.PlayEvent(audioId, go);
            if(ObjectUtil.IsNull(playingAudios))
                return null;
            playingAudios.Add(id);
            return id;
        }

        protected PlayingAudioId PlayEvent(string audioId, GameObject go)
        {
            var id = globalAudioService.PlayEvent(audioId, go);
            playingAudios.Add(id);
            return id;
        }
        
        /// <summary>
        /// Passes a local copy by reference, so the caller's variable is not nulled and the caller
        /// must clear it itself.
        /// </summary>
        protected void StopEvent(PlayingAudioId audioId, bool remove = true)
        {
            StopEvent(ref audioId, remove);
        }
        
        protected void StopEvent(ref PlayingAudioId audioId, bool remove = true)
        {
            if (ObjectUtil.IsNull(audioId))
                return;
			
            globalAudioService.StopEvent(audioId);
            // StopAllSounds passes remove false, because removing from the list during its foreach
            // would throw.
            if(ObjectUtil.IsNotNull(playingAudios) && playingAudios.Contains(audioId) && remove)
                playingAudios.Remove(audioId);
			
            audioId = null;
        }
        
        protected void SetState(AudioGroupID state)
        {
            globalAudioService.SetState(state);
        }

        protected void SetSwitch(AudioGroupID state)
        {
            globalAudioService.SetSwitch(state, gameObject);
        }

        protected void SetSwitch(AudioGroupID state, GameObject go)
        {
            globalAudioService.SetSwitch(state, go);
        }

        protected void SetValue(AudioID variable, float value)
        {
            globalAudioService.SetValue(variable, value);
        }

        protected void SetValue(AudioID variable, float value, GameObject go)
        {
            globalAudioService.SetValue(variable, value, go);
        }
        
        protected void SetAuxiliarySend(AudioGroupID auxiliary, float setValue, GameObject go)
        {
            globalAudioService.SetAuxiliarySend(auxiliary, setValue, go);
        }
        
        /// <summary>
        /// Calls that pass only a ref argument bind here rather than to the overload with the
        /// optional flag, so the id is stopped and nulled but stays in playingAudios until
        /// StopAllSounds clears it.
        /// </summary>
        protected void StopEvent(ref PlayingAudioId audioId)
        {
            if (audioId == null)
                return;
			
            globalAudioService.StopEvent(audioId);
            audioId = null;
        }

        private void StopAllSounds()
        {
            if(ObjectUtil.IsNull(playingAudios))
                return;
            
            CollectionUtils.RemoveAllNulls(playingAudios);
			
            // Each entry is stopped with remove false, so the list is not changed during the loop;
            // it is then cleared in one step.
            foreach (var elem in playingAudios)
            {
                StopEvent(elem, false);
            }
            playingAudios.Clear();
        }
        #endregion
        #endregion
    }
}
