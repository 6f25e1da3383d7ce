// Stand-in for the SimpleImpersonation library's Impersonation: a Windows logon as another user to reach a
// file share. There is no Windows logon server here, so every logon fails as with an unreachable server.
using System;
using System.ComponentModel;

namespace SimpleImpersonation
{
    public sealed class Impersonation : IDisposable
    {
        private Impersonation()
        {
        }

        public static Impersonation LogonUser(string domain, string username, string password, LogonType logonType)
        {
            // ERROR_NO_LOGON_SERVERS
            throw new Win32Exception(1311, "SimpleImpersonation: no logon server is available to log on " + username + " at " + domain);
        }

        public void Dispose()
        {
        }
    }
}
