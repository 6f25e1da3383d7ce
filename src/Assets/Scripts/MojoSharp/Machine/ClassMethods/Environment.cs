/*
 * Script-callable commands that change weather, time of day, intensity and asphalt state through
 * the injected environment service. Each pops one string, upper-cases it with the invariant
 * culture so "rainy" matches RAINY, and parses it into the matching enum on the calling thread. It
 * then queues the service call for the main thread and returns at once without waiting for it to
 * run.
 */
using System;
using System.Collections;
using TellaDor.CTN;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace MojoSharp.Machine
{
    public class Environment : Class
    {
        /// <summary>
        /// Filled by Zenject injection; null until this instance has been injected.
        /// </summary>
        [Inject] private TellaDor.Services.EnvironmentService.IEnvironmentService environment;
        public Environment(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }
        
        [ClassMethod("void", "string selectedWeather", "Set the selected Weather. Values: SUNNY - CLOUDY - RAINY - ICY - HAIL - SNOW")]
        public void ChangeWeather()
        {
            var weather = EnumUtils.ParseValue<EnvironmentParams.TWeather>(Stack.PopString().ToUpperInvariant());
            MainThread.Execute(() => environment.SetModifier(weather));
        }
        
        [ClassMethod("void", "string selectedDayTime", "Set the selected Weather. Values: DAY - DUSK - NIGHT - DAWN .")]
        public void ChangeDayTime()
        {
            var daytime = EnumUtils.ParseValue<EnvironmentParams.TDaytime>(Stack.PopString().ToUpperInvariant());
            MainThread.Execute(() => environment.SetModifier(daytime));
        }
        
        [ClassMethod("void", "string selectedIntensity", "Set the selected Intensity. Values: NONE - LOW - MODERATE - HIGH")]
        public void SetIntensity()
        {
            var intensity = EnumUtils.ParseValue<EnvironmentParams.TIntensity>(Stack.PopString().ToUpperInvariant());
            // Intensity goes through SetIntensity, while the other three commands all use
            // SetModifier with their own enum type.
            MainThread.Execute(() => environment.SetIntensity(intensity));
        }
        
        [ClassMethod("void", "string selectedAsphalt", "Set the selected Asphalt Modifier. Values: AQUAPLANING - OIL - DEGRADEDASPHALT")]
        public void ModifyAsphalt()
        {
            var modifier = EnumUtils.ParseValue<EnvironmentParams.TModifier>(Stack.PopString().ToUpperInvariant());
            MainThread.Execute(() => environment.SetModifier(modifier));
        }
    }
}
