/*
 * Central gateway to the AkSoundEngine. GlobalInitialization loads the bank named in the injected
 * configuration's product model, then marks the service ready and raises OnServiceReady. Dispose
 * stops every sound and unloads that bank. In between, the play, stop, state, switch, RTPC and
 * aux-send calls forward directly to the engine, using the names or ids held in the AudioID,
 * AudioGroupID and PlayingAudioId wrappers. The bankLoaded flag is set only when LoadBank
 * succeeds. It gates PlayEvent and StopEvent, which return null or do nothing until a bank is
 * loaded. The other calls are not gated.
 */
using System;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio
{
    public class GlobalAudioService : MonoBehaviour, IGlobalAudioService
    {
        #region Properties

        public string ServiceName => GetType().Name;
        /// <summary>
        /// Becomes true in GlobalInitialization even when no bank is configured or the load fails;
        /// use IsBankLoaded to tell whether sounds can play.
        /// </summary>
        public bool IsServiceReady { get; private set; }

        #endregion

        #region Events

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        #endregion
		
        #region Variables

        [Inject] private IConfiguration configuration;
        /// <summary>
        /// Set only by a successful LoadBank; PlayEvent, StopEvent and UnloadBank all consult it.
        /// </summary>
        private bool bankLoaded;
        private string currentLoadedBank = string.Empty;

        #endregion
				
        #region Methods
        public void GlobalInitialization()
        {
            // A null bank name skips loading, which leaves bankLoaded false, so every PlayEvent
            // then returns null.
            if (ObjectUtil.IsNotNull(configuration.ProductModel.Audiobank))
            {
                LoadBank(configuration.ProductModel.Audiobank);
            }
            
            // Readiness is signalled after the load attempt, whatever its outcome.
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady(this);
            }
        }
        
        public void Dispose()
        {
            // Stops all sounds first, then unloads the configured bank, but only if the earlier
            // load succeeded.
            AkSoundEngine.StopAll();
            if (ObjectUtil.IsNotNull(configuration.ProductModel.Audiobank))
            {
                UnloadBank(configuration.ProductModel.Audiobank);
            }
        }
        
        private void LoadBank(string bank)
        {
            // Uses the default memory pool and discards the bank id it returns. On any result
            // other than AK_Success, both fields keep their defaults, so CurrentAudioBank still
            // returns an empty string.
            if (AkSoundEngine.LoadBank(bank, AkSoundEngine.AK_DEFAULT_POOL_ID, out _) == AKRESULT.AK_Success)
            {
                bankLoaded = true;
                currentLoadedBank = bank;
            }
        }

        private void UnloadBank(string bank)
        {
            if (bankLoaded)
            {
                // Unloading goes through AkBankManager, while loading goes through AkSoundEngine.
                AkBankManager.UnloadBank(bank);
            }
        }  
        
        public string CurrentAudioBank()
        {
            return currentLoadedBank;
        }

        /// <summary>
        /// Posts by the AudioID's Name, so the numeric Id is ignored. Callers must handle a null
        /// return when no bank is loaded.
        /// </summary>
        public PlayingAudioId PlayEvent(AudioID audio, GameObject obj)
        {
            if (!IsBankLoaded())
            {
                return null;
            }

            return new PlayingAudioId(AkSoundEngine.PostEvent(audio.Name, obj));
        }

        public PlayingAudioId PlayEvent(string audio, GameObject obj)
        {
            if (!IsBankLoaded())
            {
                return null;
            }
            
            return new PlayingAudioId(AkSoundEngine.PostEvent(audio, obj));
        }

        /// <summary>
        /// Unlike PlayEvent, this is not gated on a loaded bank. It asks the engine to call back
        /// only at end of event, and always returns a wrapper.
        /// </summary>
        public PlayingAudioId PlayEventWithCallback(string audio, GameObject obj, AkCallbackManager.EventCallback callback)
        {
            return new PlayingAudioId(AkSoundEngine.PostEvent(audio, obj, (uint)AkCallbackType.AK_EndOfEvent, callback, null));
        }
        
        /// <summary>
        /// When a bank is loaded, id must not be null, because its Id is read directly.
        /// </summary>
        public void StopEvent(PlayingAudioId id)
        {
            if (!bankLoaded)
            {
                return;
            }
            
            AkSoundEngine.StopPlayingID(id.Id);
        }

        public void StopAll()
        {
            AkSoundEngine.StopAll();
        }

        /// <summary>
        /// State and switch calls pass the group and value names, so the AudioGroupID must have
        /// been built with names.
        /// </summary>
        public void SetState(AudioGroupID state)
        {
            AkSoundEngine.SetState(state.GroupName, state.Name);
        }

        public void SetSwitch(AudioGroupID state, GameObject go)
        {
            AkSoundEngine.SetSwitch(state.GroupName, state.Name, go);
        }
        
        public void SetSwitch(string group, string state, GameObject go)
        {
            AkSoundEngine.SetSwitch(group, state, go);
        }

        /// <summary>
        /// Without a GameObject the RTPC is set globally; the overload below scopes it to one
        /// object.
        /// </summary>
        public void SetValue(AudioID variable, float value)
        {
            AkSoundEngine.SetRTPCValue(variable.Name, value);
        }
        
        public void SetValue(AudioID variable, float value, GameObject go)
        {
            AkSoundEngine.SetRTPCValue(variable.Name, value, go);
        }
        
        /// <summary>
        /// Builds a one-entry send array from the group's numeric Id, not its name, so the
        /// AudioGroupID must carry an id; the count passed is 1.
        /// </summary>
        public void SetAuxiliarySend(AudioGroupID auxiliary, float setValue, GameObject go)
        {
            var auxArray = new AkAuxSendArray();
            auxArray.Add(auxiliary.Id, setValue);
            AkSoundEngine.SetGameObjectAuxSendValues(go, auxArray, (uint) auxArray.Count());
        }

        public bool IsBankLoaded()
        {
            return bankLoaded;
        }
		#endregion
    }
}
