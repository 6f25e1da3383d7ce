// Stand-in for Audiokinetic Wwise's AkSoundEngine (C# API of the native sound engine): it keeps the loaded banks,
// the playing events (by playing id, with their game object), states, switches, RTPC values and aux sends as set;
// no sound is output and an event plays until it is stopped (no end-of-event callback).
using System.Collections.Generic;
using UnityEngine;

public enum AKRESULT
{
    AK_NotImplemented = 0,
    AK_Success = 1,
    AK_Fail = 2,
    AK_InvalidParameter = 31,
}

public static class AkSoundEngine
{
    public const int AK_DEFAULT_POOL_ID = -1;
    public const uint AK_INVALID_PLAYING_ID = 0;

    public class PlayingEvent
    {
        public uint PlayingId;
        public uint EventId;
        public string EventName;
        public GameObject GameObject;
        public uint Flags;
        public AkCallbackManager.EventCallback Callback;
        public object Cookie;
    }

    static readonly Dictionary<string, uint> banks = new Dictionary<string, uint>();
    static readonly Dictionary<uint, PlayingEvent> playing = new Dictionary<uint, PlayingEvent>();
    static readonly Dictionary<string, string> states = new Dictionary<string, string>();
    static readonly Dictionary<(int, string), string> switches = new Dictionary<(int, string), string>();
    static readonly Dictionary<(int, string), float> rtpcs = new Dictionary<(int, string), float>();
    static readonly Dictionary<int, Dictionary<uint, float>> auxSends = new Dictionary<int, Dictionary<uint, float>>();
    static uint lastPlayingId;

    /// <summary>Wwise's id of a name: 32-bit FNV-1 hash of the lower-case name.</summary>
    public static uint GetIDFromString(string in_pszString)
    {
        if (string.IsNullOrEmpty(in_pszString))
            return 0;
        uint hash = 2166136261;
        foreach (var c in in_pszString.ToLowerInvariant())
        {
            hash *= 16777619;
            hash ^= (byte)c;
        }
        return hash;
    }

    /// <summary>Registers the bank as loaded (no bank file is read: the stand-in outputs no sound).</summary>
    public static AKRESULT LoadBank(string in_pszString, int in_memPoolId, out uint out_bankID)
    {
        out_bankID = 0;
        if (string.IsNullOrEmpty(in_pszString))
            return AKRESULT.AK_InvalidParameter;
        out_bankID = GetIDFromString(in_pszString);
        banks[in_pszString] = out_bankID;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT UnloadBank(string in_pszString)
    {
        return in_pszString != null && banks.Remove(in_pszString) ? AKRESULT.AK_Success : AKRESULT.AK_Fail;
    }

    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        return PostEvent(in_pszEventName, in_gameObjectID, 0, null, null);
    }

    /// <summary>Starts the event on the game object and returns its playing id (0 when no bank is loaded or no name is given).</summary>
    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID, uint in_uFlags, AkCallbackManager.EventCallback in_pfnCallback, object in_pCookie)
    {
        if (string.IsNullOrEmpty(in_pszEventName) || banks.Count == 0)
            return AK_INVALID_PLAYING_ID;
        var id = ++lastPlayingId;
        playing[id] = new PlayingEvent
        {
            PlayingId = id, EventId = GetIDFromString(in_pszEventName), EventName = in_pszEventName, GameObject = in_gameObjectID,
            Flags = in_uFlags, Callback = in_pfnCallback, Cookie = in_pCookie
        };
        return id;
    }

    public static void StopPlayingID(uint in_playingID)
    {
        playing.Remove(in_playingID);
    }

    public static void StopAll()
    {
        playing.Clear();
    }

    public static AKRESULT SetState(string in_pszStateGroup, string in_pszState)
    {
        states[in_pszStateGroup ?? string.Empty] = in_pszState;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetSwitch(string in_pszSwitchGroup, string in_pszSwitchState, GameObject in_gameObjectID)
    {
        switches[(Key(in_gameObjectID), in_pszSwitchGroup ?? string.Empty)] = in_pszSwitchState;
        return AKRESULT.AK_Success;
    }

    /// <summary>Sets a global game parameter.</summary>
    public static AKRESULT SetRTPCValue(string in_pszRtpcName, float in_value)
    {
        return SetRTPCValue(in_pszRtpcName, in_value, null);
    }

    public static AKRESULT SetRTPCValue(string in_pszRtpcName, float in_value, GameObject in_gameObjectID)
    {
        rtpcs[(Key(in_gameObjectID), in_pszRtpcName ?? string.Empty)] = in_value;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetGameObjectAuxSendValues(GameObject in_gameObjectID, AkAuxSendArray in_AuxSendValues, uint in_uNumSendValues)
    {
        var sends = new Dictionary<uint, float>();
        for (int i = 0; i < in_uNumSendValues && in_AuxSendValues != null && i < in_AuxSendValues.Count(); i++)
            sends[in_AuxSendValues[i].auxBusID] = in_AuxSendValues[i].fControlValue;
        auxSends[Key(in_gameObjectID)] = sends;
        return AKRESULT.AK_Success;
    }

    static int Key(GameObject go) => go == null ? 0 : go.GetInstanceID();
}
