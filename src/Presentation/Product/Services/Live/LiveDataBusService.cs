/*
 * Holds the shared key/value bus in memory: each DataBusKey maps to one DataBusObject, and a write
 * replaces its Value. Write stores the value, then runs on-change subscribers when the value is
 * new or differs, and on-write subscribers on every write. InitializeInScene creates the three
 * dictionaries with one key comparer, and FinalizeInScene clears them and sets them to null.
 * Reads, writes and subscriptions work only between those two calls.
 */
using TellaDor;
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Debug = TellaDor.Util.Debug;

public class LiveDataBusService : MonoService, IDataBusService
{
	public override event ServiceReady OnServiceReady;
	public override event ServiceInitializationFailed OnServiceFailed;

	#region Atributes

	private Dictionary<DataBusKey, DataBusObject> busInfo;
	private Dictionary<DataBusKey, List<Action<DataBusObject>>> busCallbacksOnWrite;
	private Dictionary<DataBusKey, List<Action<DataBusObject>>> busCallbacksOnChange;

	private static readonly string logTag = "Live Data Bus";

	#endregion
	#region Public functions
	public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
	{
		// When CheckInstance returns true, failure is reported and the dictionaries are never
		// created.
		if (CheckInstance())
		{
			if (OnServiceFailed != null)
			{
				OnServiceFailed(this, JALTALORExceptionCode.SCENE_INITIALIZATION_FAULT, SERVICE_INITIALIZED_TWICE, string.Format("Service {0} has been instanced twice", ServiceName));
			}
			return;
		}

		// All three dictionaries share this comparer, so a key that matches in busInfo also
		// matches in the callback tables.
		DataBusKeyComparer dBKeyComparer = new DataBusKeyComparer();
		busInfo = new Dictionary<DataBusKey, DataBusObject>(dBKeyComparer);
		busCallbacksOnWrite = new Dictionary<DataBusKey, List<Action<DataBusObject>>>(dBKeyComparer);
		busCallbacksOnChange = new Dictionary<DataBusKey, List<Action<DataBusObject>>>(dBKeyComparer);

		IsServiceReady = true;
		
		if(ObjectUtil.IsNotNull(OnServiceReady))
			OnServiceReady(this);

	}

	public DataBusObject Read(DataBusKey id)
	{
		//If fails because dont exist, return null;
		try
		{
			return busInfo.ContainsKey(id) ? busInfo[id] : null;		
		}
		catch(Exception)
		{
			// On failure an object with a null Value comes back, not null as for a missing key.
			logger.LogException(new JALTALORException(JALTALORExceptionCode.DATA_BUS_READ_VALUE, 1));
			logger.LogError(logTag, "Live Data Bus Service: " + id + "Not Founded On Bus");
			return new DataBusObject(id, null);
		}
	}

	public T Read<T>(DataBusKey id)
	{
		DataBusObject obj = Read(id);
		// The cast throws when the stored type differs, for example a boxed int read as float;
		// unboxing a null Value into a value type throws as well.
		return obj != null ? (T) obj.Value : default(T);
	}

	public bool TryRead(DataBusKey id, out DataBusObject data)
	{
		data = busInfo.ContainsKey(id) ? busInfo[id] : null;
		return data != null;
	}

	public bool TryRead(string key, out DataBusObject data)
	{
		DataBusKey dataBusKey = null;
		// Linear scan on the key's string field; the first match in dictionary order wins.
		foreach (DataBusKey k1 in busInfo.Keys)
		{
			if (k1.key.Equals(key))
			{
				dataBusKey = k1;
				break;
			}
		}

		data = ObjectUtil.IsNotNull(dataBusKey) ? (busInfo.ContainsKey(dataBusKey) ? busInfo[dataBusKey] : null) : null;
		return data != null;
	}

	public bool TryRead<T>(DataBusKey id, out T data)
	{
		DataBusObject aux;
		bool found = TryRead(id, out aux);
		data = found ? (T) aux.Value : default(T);
		return found;
	}

	public Dictionary<DataBusKey, DataBusObject> GetBusStatus()
	{
		// Returns the live dictionary, not a copy, so a caller's changes alter the bus itself and
		// run no callbacks.
		return busInfo;
	}

	public void Write(DataBusKey id, object data)
	{
		if (busInfo.ContainsKey(id))
		{
			// The existing DataBusObject is updated in place, so anyone holding it from an earlier
			// Read sees the new Value.
			object oldValue = busInfo[id].Value;			
			busInfo[id].Value = data;
			// object.Equals compares boxed values by value, so writing 5f twice fires on-change
			// once.
			if (!object.Equals(oldValue, data))
			{
				Callback(id, busInfo[id], busCallbacksOnChange);
			}
		} else
		{
			// A first write always counts as a change, even when data is null.
			busInfo[id] = new DataBusObject(id, data);
			Callback(id, busInfo[id], busCallbacksOnChange);
		}

		// On-change subscribers always run before on-write subscribers for the same write.
		Callback(id, busInfo[id], busCallbacksOnWrite);
	}

	public void SubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback)
	{
		if (busCallbacksOnWrite.ContainsKey(id))
		{
			busCallbacksOnWrite[id].Add(callback);
		}
		else
		{
			// A callback added twice sits in the list twice and runs twice per event.
			busCallbacksOnWrite[id] = new List<Action<DataBusObject>> { callback };
		}
	}

	public void UnsubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback)
	{
		// Makes unsubscribing after FinalizeInScene do nothing; subscribing has no such guard.
		if (ObjectUtil.IsNull(busCallbacksOnWrite))
		{
			return;
		}

		if (busCallbacksOnWrite.ContainsKey(id) && busCallbacksOnWrite[id].Contains(callback))
		{
			busCallbacksOnWrite[id].Remove(callback);
			// Empty lists are removed, so Callback returns at its ContainsKey check for that key.
			if (!busCallbacksOnWrite[id].Any())
			{
				busCallbacksOnWrite.Remove(id);
			}
		}
	}

	public void SubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback)
	{
		if (busCallbacksOnChange.ContainsKey(id))
		{
			busCallbacksOnChange[id].Add(callback);
		}
		else
		{
			busCallbacksOnChange[id] = new List<Action<DataBusObject>> { callback };
		}
	}

	public void UnsubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback)
	{
		if (ObjectUtil.IsNull(busCallbacksOnChange))
		{
			return;
		}

		if (busCallbacksOnChange.ContainsKey(id) && busCallbacksOnChange[id].Contains(callback))
		{
			busCallbacksOnChange[id].Remove(callback);
			if (!busCallbacksOnChange[id].Any())
			{
				busCallbacksOnChange.Remove(id);
			}
		}
	}

	private void Callback(DataBusKey id, DataBusObject value, Dictionary<DataBusKey, List<Action<DataBusObject>>> dictionaryToCallBack)
	{
		if (!dictionaryToCallBack.ContainsKey(id))
		{
			return;
		}

		foreach (Action<DataBusObject> callback in dictionaryToCallBack[id])
		{
			callback(value);
		}
	}

	public void OnExerciseEndInScene()
	{
		// Only marks the service not ready; stored values and subscribers stay until
		// FinalizeInScene.
		IsServiceReady = false;		
	}

	public void FinalizeInScene()
	{
		busInfo.Clear();		
		// Each callback list is cleared before its dictionary, so any code still holding a list
		// finds it empty.
		for (int i = 0; i < busCallbacksOnWrite.Keys.Count; i++)
		{
			busCallbacksOnWrite[				
				busCallbacksOnWrite.Keys.ToList()[i]
			].Clear();
		}

		busCallbacksOnWrite.Clear();
		for (int i = 0; i < busCallbacksOnChange.Keys.Count; i++)
		{
			busCallbacksOnChange[				
				busCallbacksOnChange.Keys.ToList()[i]
			].Clear();
		}
		busCallbacksOnChange.Clear();

		busInfo = null;
		busCallbacksOnWrite = null;
		busCallbacksOnChange = null;
	}

	 #endregion
}
