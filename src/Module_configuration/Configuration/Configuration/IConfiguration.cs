using System;
using System.Collections.Generic;
using TellaDor.Services;

namespace TellaDor.Configuration
{
    /// <summary>
    /// Global configuration of the simulator: the values of Application.xml (overridden by the product model,
    /// SimFleet and the command line), the product model and the parameter databases of the data folder.
    /// </summary>
    public interface IConfiguration : IGlobalService
    {
        IProductModel ProductModel { get; }

        String Language { get; }

        String Country { get; }

        string[] ProductExercises { get; }

        Dictionary<string, ExerciseTemplate> ExerciseTemplatesDB { get; }

        ParamDB SimulationParametersDB { get; }

        ParamDB OriginalSimParametersDB { get; }

        ConfigurationParamDB ConfigurationParametersDB { get; }

        ResultDB ResultsParametersDB { get; }

        FoscamConfigDB FoscamConfigurationDB { get; }

        String GetStrValue(String key);

        string[] GetStrDomain(string key);

        int GetIntValue(string key);

        float GetFloatValue(string key);

        int GetSoftwareType();
    }
}
