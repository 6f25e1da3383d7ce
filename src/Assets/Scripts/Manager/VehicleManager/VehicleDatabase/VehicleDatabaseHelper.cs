using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using UnityEngine;

namespace VehicleDatabase
{
    public static class VehicleDatabaseHelper
    {
        public const string VEHICLE_PARAMETER = "VEHICLE_TYPE";
        public const string EXERCISE_PARAMETERS_FILE = "/configuration/data/ExerciseParameters.xml";

        /// <summary>
        /// Menu keys of the vehicles the product offers: the values of the VEHICLE_TYPE exercise parameter.
        /// </summary>
        public static IEnumerable<string> GetAllMenuKeys()
        {
            ParamDB paramDB = ParamDB.LoadConfigFile(Application.dataPath + EXERCISE_PARAMETERS_FILE);
            ExerciseParam vehicleParam = paramDB == null ? null : paramDB.GetParamByID(VEHICLE_PARAMETER);

            if (vehicleParam == null || vehicleParam.Values == null)
            {
                return Enumerable.Empty<string>();
            }

            return vehicleParam.Values.Select(value => value.Value).ToList();
        }
    }
}
