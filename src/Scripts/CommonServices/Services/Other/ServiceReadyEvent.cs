/*
 * Event arguments with no data; the event itself is the signal.
 */
using System;

namespace TellaDor.Services
{
    public class ServiceReadyEvent : EventArgs
    {
        public ServiceReadyEvent()
        {

        }
    }
}
