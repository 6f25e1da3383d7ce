/*
 * Lets a script show or hide a registered SmartObject's GameObject by name.
 */
using MojoSharp.SmartObjects;
using MojoSharp.Utils;
using UnityEngine;

namespace MojoSharp.Machine
{
    public class Asset : Class
    {
        public Asset(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }
        
        [ClassMethod("void", "string assetName, bool enable", "Set Asset to enable Status")]
        public void Enable()
        {
            // Arguments come off the stack in reverse: the script pushes the name first, then the
            // flag.
            var status = Stack.PopBoolean();
            var assetName = Stack.PopString();
            
            MainThread.Execute(() => { SetEnabled(assetName, status); });
            // Gives the main thread a frame to run the queued SetActive before the script
            // continues.
            WaitUntilNextFrame();
        }

        private void SetEnabled(string assetName, bool status)
        {
            Context.GetSmartObject(assetName).gameObject.SetActive(status);
        }
    }
}
