// Stand-in for Audiokinetic Wwise's AkSoundEngine (C# API of the native sound engine). There are no sound banks here:
// LoadBank takes any bank name as loaded without reading a bank file, and no sound is output. It keeps what is set on
// it, as the engine does: the playing events (by playing id, with their event and game object), states, switches
// (per game object), RTPC values (global or per game object) and aux sends, and answers the engine's queries on them.
// An event plays until it is stopped (no bank holds a sound that could run out), except one posted with an
// end-of-event callback: it ends at the end of the frame it was posted in. An event with a callback that ends or is
// stopped is called back at the end of the frame, as the engine's AkCallbackManager.PostCallbacks does.
using System.Collections.Generic;
using System.Linq;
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
    static readonly List<PlayingEvent> ended = new List<PlayingEvent>();
    static uint lastPlayingId;

    static AkSoundEngine()
    {
        UnityEngine.StandIn.Engine.FrameEnded += PostCallbacks;
    }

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

    /// <summary>Registers the bank as loaded: any name loads (there are no bank files here).</summary>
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
        PlayingEvent stopped;
        if (playing.TryGetValue(in_playingID, out stopped))
            End(stopped);
    }

    public static void StopAll()
    {
        foreach (var e in playing.Values.ToList())
            End(e);
    }

    /// <summary>The playing ids of the events playing on the game object (io_ruNumIDs: the array's room, then the count).</summary>
    public static AKRESULT GetPlayingIDsFromGameObject(GameObject in_GameObjId, ref uint io_ruNumIDs, uint[] out_aPlayingIDs)
    {
        var ids = playing.Values.Where(e => e.GameObject == in_GameObjId).Select(e => e.PlayingId).ToList();
        if (out_aPlayingIDs != null)
        {
            for (int i = 0; i < ids.Count && i < io_ruNumIDs && i < out_aPlayingIDs.Length; i++)
                out_aPlayingIDs[i] = ids[i];
        }

        io_ruNumIDs = out_aPlayingIDs == null ? (uint)ids.Count : (uint)Mathf.Min(ids.Count, (int)io_ruNumIDs);
        return AKRESULT.AK_Success;
    }

    /// <summary>The event of a playing id (0 when it is not playing).</summary>
    public static uint GetEventIDFromPlayingID(uint in_playingID)
    {
        PlayingEvent e;
        return playing.TryGetValue(in_playingID, out e) ? e.EventId : 0;
    }

    /// <summary>The current state of the group (its id; 0 when none was set).</summary>
    public static AKRESULT GetState(string in_pstrStateGroupName, out uint out_rState)
    {
        string state;
        var found = states.TryGetValue(in_pstrStateGroupName ?? string.Empty, out state);
        out_rState = found ? GetIDFromString(state) : 0;
        return found ? AKRESULT.AK_Success : AKRESULT.AK_Fail;
    }

    /// <summary>The switch of the group set on the game object (its id; 0 when none was set).</summary>
    public static AKRESULT GetSwitch(string in_pstrSwitchGroupName, GameObject in_GameObj, out uint out_rSwitchState)
    {
        string state;
        var found = switches.TryGetValue((Key(in_GameObj), in_pstrSwitchGroupName ?? string.Empty), out state);
        out_rSwitchState = found ? GetIDFromString(state) : 0;
        return found ? AKRESULT.AK_Success : AKRESULT.AK_Fail;
    }

    /// <summary>
    /// The RTPC's value as io_rValueType asks (RTPCValue_type: 0 default, 1 global, 2 game object): the game object's
    /// when it has one set, else the global one; io_rValueType tells which was found.
    /// </summary>
    public static AKRESULT GetRTPCValue(string in_pszRtpcName, GameObject in_gameObjectID, uint in_playingID, out float out_rValue, ref int io_rValueType)
    {
        var name = in_pszRtpcName ?? string.Empty;
        if (io_rValueType != 1 && in_gameObjectID != null && rtpcs.TryGetValue((Key(in_gameObjectID), name), out out_rValue))
        {
            io_rValueType = 2;
            return AKRESULT.AK_Success;
        }

        if (rtpcs.TryGetValue((0, name), out out_rValue))
        {
            io_rValueType = 1;
            return AKRESULT.AK_Success;
        }

        io_rValueType = 4;
        return AKRESULT.AK_Fail;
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

    static void End(PlayingEvent e)
    {
        playing.Remove(e.PlayingId);
        if (e.Callback != null)
            ended.Add(e);
    }

    /// <summary>
    /// End of frame: the events posted with an end-of-event callback have played, and every event with a callback
    /// that ended is called back.
    /// </summary>
    static void PostCallbacks()
    {
        foreach (var e in playing.Values.Where(e => e.Callback != null && (e.Flags & (uint)AkCallbackType.AK_EndOfEvent) != 0).ToList())
            End(e);

        var calls = ended.ToList();
        ended.Clear();
        foreach (var e in calls)
            e.Callback(e.Cookie, AkCallbackType.AK_EndOfEvent, new AkCallbackInfo());
    }

    static int Key(GameObject go) => go == null ? 0 : go.GetInstanceID();
}
