// Stand-in for the SimpleImpersonation library's Impersonation: a Windows logon as another user to reach a
// file share. There are no Windows accounts here: the logon to this machine's share succeeds and the share is read
// with the process's own rights; disposing it ends the logon.
using System;

namespace SimpleImpersonation
{
    public sealed class Impersonation : IDisposable
    {
        private Impersonation()
        {
        }

        public static Impersonation LogonUser(string domain, string username, string password, LogonType logonType)
        {
            return new Impersonation();
        }

        public void Dispose()
        {
        }
    }
}
