using System;

namespace TellaDor.Services
{
    /// <summary>
    /// Typed form of the change subscriptions: T names the type the key carries (the callback casts Value to it).
    /// The same callback is handed to the bus, so unsubscribing with it removes it.
    /// </summary>
    public static class DataBusServiceExtensions
    {
        public static void SubscribeOnChangeValue<T>(this IDataBusService dataBus, DataBusKey id, Action<DataBusObject> callback)
        {
            dataBus.SubscribeOnChangeValue(id, callback);
        }

        public static void UnsubscribeOnChangeValue<T>(this IDataBusService dataBus, DataBusKey id, Action<DataBusObject> callback)
        {
            dataBus.UnsubscribeOnChangeValue(id, callback);
        }
    }
}
