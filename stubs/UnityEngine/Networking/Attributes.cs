// Stand-in for UNET's method attributes: [Command] (a client call run on the server) and [ClientRpc] (a server
// call run on the clients). Unity's weaver turns such calls into messages; here a command is a plain call (the
// server is the host) and weaver/ makes a [ClientRpc] send itself to the clients of other processes.
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public int channel = 0;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
        public int channel = 0;
    }
}
