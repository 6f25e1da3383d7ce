using System;
using System.Collections.Generic;

namespace TellaDor.Configuration
{
    public interface IHardwareConfiguration
    {
        Dictionary<String, Param> HardwareParameters { get; }
    }
}
