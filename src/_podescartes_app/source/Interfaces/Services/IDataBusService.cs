/*
 * Scene service contract for a shared data bus keyed by DataBusKey. Values are written by key and
 * read directly, as a generic type, or through TryRead, which reports whether a value was found;
 * one TryRead overload takes a string key. Callbacks subscribe per key to writes or to value
 * changes.
 */
using TellaDor.QUAVIVEL;
using System;

namespace TellaDor.Services
{
    public interface IDataBusService : ISceneService
    {
        DataBusObject Read(DataBusKey id);
        T Read<T>(DataBusKey id);
        bool TryRead(DataBusKey id, out DataBusObject data);
        bool TryRead<T>(DataBusKey id, out T data);
        bool TryRead(string key, out DataBusObject data);
        void SubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback);
        void UnsubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback);
        void SubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback);
        void UnsubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback);
        void Write(DataBusKey id, object data);
    }
}
