/*
 * Implements the data bus interface with no storage. Every read reports nothing found and returns
 * null or the type's default. Writes are discarded and subscriptions are dropped, so subscribers
 * are never called. The lifecycle methods do nothing.
 */
using TellaDor;
using TellaDor.Services;
using System;

public class ReplayDataBusService : IDataBusService
{

    #region properties
    public string ServiceName { get; private set; }

    /// <summary>
    /// Always true, so code that waits for readiness goes ahead without InitializeInScene.
    /// </summary>
    public bool IsServiceReady { get { return true; } }

    #endregion

    #region events

    public event ServiceReady OnServiceReady;
    public event ServiceInitializationFailed OnServiceFailed;

    #endregion

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
    }

    public void FinalizeInScene()
    {
    }

    public void OnExerciseEndInScene()
    {
    }

    #region IDataBusService
    public DataBusObject Read(DataBusKey id)
    {
        return null;
    }

    public T Read<T>(DataBusKey id)
    {
        return default(T);
    }

    public bool TryRead(DataBusKey id, out DataBusObject data)
    {        
        data = null;
        return false;
    }

    public bool TryRead<T>(DataBusKey id, out T data)
    {
        data = default(T);
        return false;
    }

    public void SubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback)
    {        
    }

    public void UnsubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback)
    {
    }

    public void SubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback)
    {
    }

    public void UnsubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback)
    {
    }

    public void Write(DataBusKey id, object data)
    {
    }

    public bool TryRead(string key, out DataBusObject data)
    {
        data = null;
        return false;
    }

    #endregion
}
