/*
 * Event arguments carrying a read-only reason text, set once in the constructor.
 */
using System;

namespace TellaDor.Services
{
    public class ServiceInitFailEvent : EventArgs
    {
        protected string m_Reason;

        public string Reason
        {
            get { return m_Reason; }
        }

        public ServiceInitFailEvent(string m_Reason)
        {
            this.m_Reason = m_Reason;
        }
    }
}
