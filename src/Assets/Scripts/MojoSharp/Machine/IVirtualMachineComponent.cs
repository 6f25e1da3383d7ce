using System.Collections.Generic;

namespace MojoSharp.Machine
{
    // A part of the virtual machine (stack, variable set, instruction set, objective set...) that is created,
    // emptied and dumped for the debug log the same way
    public interface IVirtualMachineComponent
    {
        // Creates the empty component
        void Init();

        // Releases what the component holds
        void Destroy();

        // One line per held item, the first one being the number of items
        List<string> Log();
    }
}
