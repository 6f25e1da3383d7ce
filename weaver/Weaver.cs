// Stand-in for Unity's UNET weaver: Unity rewrites the [ClientRpc] methods of NetworkBehaviours so that a call on the
// server goes to the clients as a message. This one puts at the start of each such method of the assembly a call to
// NetworkBehaviour.SendRPCInternal with the method's name and arguments (the server sends them to the clients of other
// processes, which run the method); the body then runs here, as on the host's own client.
using System;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace Weaver
{
    public static class Program
    {
        const string NetworkBehaviour = "UnityEngine.Networking.NetworkBehaviour";

        public static int Main(string[] args)
        {
            var path = args[0];
            var resolver = new DefaultAssemblyResolver();
            foreach (var directory in args.Skip(1).Where(Directory.Exists))
            {
                resolver.AddSearchDirectory(directory);
            }

            bool symbols = File.Exists(Path.ChangeExtension(path, ".pdb"));
            byte[] image = File.ReadAllBytes(path);
            using var assembly = AssemblyDefinition.ReadAssembly(new MemoryStream(image), new ReaderParameters
            {
                AssemblyResolver = resolver,
                ReadSymbols = symbols,
                SymbolStream = symbols ? new MemoryStream(File.ReadAllBytes(Path.ChangeExtension(path, ".pdb"))) : null
            });
            var module = assembly.MainModule;
            if (module.Types.Any(t => t.Name == "<UNetWoven>"))
            {
                return 0;
            }

            int woven = 0;
            foreach (var method in module.GetTypes().Where(IsNetworkBehaviour).SelectMany(t => t.Methods))
            {
                if (method.HasBody && !method.IsStatic && method.CustomAttributes.Any(a => a.AttributeType.FullName == "UnityEngine.Networking.ClientRpcAttribute"))
                {
                    SendToClients(module, method);
                    woven++;
                }
            }

            module.Types.Add(new TypeDefinition("", "<UNetWoven>", TypeAttributes.NotPublic | TypeAttributes.Abstract | TypeAttributes.Sealed, module.TypeSystem.Object));
            assembly.Write(path, new WriterParameters { WriteSymbols = symbols });
            Console.WriteLine("UNET weaver: " + woven + " [ClientRpc] methods in " + Path.GetFileName(path));
            return 0;
        }

        static bool IsNetworkBehaviour(TypeDefinition type)
        {
            for (var baseType = type.BaseType; baseType != null; baseType = baseType.Resolve()?.BaseType)
            {
                if (baseType.FullName == NetworkBehaviour)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>this.SendRPCInternal("Name", new object[] { arguments... }) before the body.</summary>
        static void SendToClients(ModuleDefinition module, MethodDefinition method)
        {
            var behaviour = method.DeclaringType;
            while (behaviour.BaseType.FullName != NetworkBehaviour)
            {
                behaviour = behaviour.BaseType.Resolve();
            }

            var send = module.ImportReference(behaviour.BaseType.Resolve().Methods.Single(m => m.Name == "SendRPCInternal"));
            var il = method.Body.GetILProcessor();
            var first = method.Body.Instructions[0];
            il.InsertBefore(first, il.Create(OpCodes.Ldarg_0));
            il.InsertBefore(first, il.Create(OpCodes.Ldstr, method.Name));
            il.InsertBefore(first, il.Create(OpCodes.Ldc_I4, method.Parameters.Count));
            il.InsertBefore(first, il.Create(OpCodes.Newarr, module.TypeSystem.Object));
            foreach (var parameter in method.Parameters)
            {
                il.InsertBefore(first, il.Create(OpCodes.Dup));
                il.InsertBefore(first, il.Create(OpCodes.Ldc_I4, parameter.Index));
                il.InsertBefore(first, il.Create(OpCodes.Ldarg, parameter));
                if (parameter.ParameterType.IsValueType || parameter.ParameterType.IsGenericParameter)
                {
                    il.InsertBefore(first, il.Create(OpCodes.Box, parameter.ParameterType));
                }

                il.InsertBefore(first, il.Create(OpCodes.Stelem_Ref));
            }

            il.InsertBefore(first, il.Create(OpCodes.Call, send));
        }
    }
}
