namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Names and ids of the product sound bank's events, game parameters, states and switches
    /// (as generated from the Wwise project: an id is Wwise's hash of its name).
    /// </summary>
    public static class AudioConstants
    {
        /// <summary>Sound events, posted on a game object.</summary>
        public static class Event
        {
            public static readonly AudioID Air_Brake = Id("Air_Brake");
            public static readonly AudioID Amb_Off = Id("Amb_Off");
            public static readonly AudioID Amb_On = Id("Amb_On");
            public static readonly AudioID Arm_Pull_On = Id("Arm_Pull_On");
            public static readonly AudioID Arm_Push_On = Id("Arm_Push_On");
            public static readonly AudioID Belt_On = Id("Belt_On");
            public static readonly AudioID Blowout = Id("Blowout");
            public static readonly AudioID Blowout_Off = Id("Blowout_Off");
            public static readonly AudioID Bus_Stop_Bell = Id("Bus_Stop_Bell");
            public static readonly AudioID CarRidging_On = Id("CarRidging_On");
            public static readonly AudioID CarWading_On = Id("CarWading_On");
            public static readonly AudioID Chains_Off = Id("Chains_Off");
            public static readonly AudioID Chains_On = Id("Chains_On");
            public static readonly AudioID Collision_Hard = Id("Collision_Hard");
            public static readonly AudioID Collision_Low = Id("Collision_Low");
            public static readonly AudioID Collision_Mid = Id("Collision_Mid");
            public static readonly AudioID Cough = Id("Cough");
            public static readonly AudioID Crossing_Train = Id("Crossing_Train");
            public static readonly AudioID Crowd_Bus_In = Id("Crowd_Bus_In");
            public static readonly AudioID Drop_Earth_Off = Id("Drop_Earth_Off");
            public static readonly AudioID Drop_Earth_On = Id("Drop_Earth_On");
            public static readonly AudioID Entrance_Ramp = Id("Entrance_Ramp");
            public static readonly AudioID Forest_Off = Id("Forest_Off");
            public static readonly AudioID Forest_On = Id("Forest_On");
            public static readonly AudioID Fork_Movement_DOWN = Id("Fork_Movement_DOWN");
            public static readonly AudioID Fork_Movement_L = Id("Fork_Movement_L");
            public static readonly AudioID Fork_Movement_Pitch_DOWN = Id("Fork_Movement_Pitch_DOWN");
            public static readonly AudioID Fork_Movement_Pitch_UP = Id("Fork_Movement_Pitch_UP");
            public static readonly AudioID Fork_Movement_R = Id("Fork_Movement_R");
            public static readonly AudioID Fork_Movement_UP = Id("Fork_Movement_UP");
            public static readonly AudioID Fork_Slide_Off = Id("Fork_Slide_Off");
            public static readonly AudioID Fork_Slide_On = Id("Fork_Slide_On");
            public static readonly AudioID Gear = Id("Gear");
            public static readonly AudioID Hit_Fork = Id("Hit_Fork");
            public static readonly AudioID Horn_Off = Id("Horn_Off");
            public static readonly AudioID Horn_On = Id("Horn_On");
            public static readonly AudioID Indicadores_Off = Id("Indicadores_Off");
            public static readonly AudioID Indicadores_On = Id("Indicadores_On");
            public static readonly AudioID Interior_Off = Id("Interior_Off");
            public static readonly AudioID Interior_On = Id("Interior_On");
            public static readonly AudioID Interior_Velocity = Id("Interior_Velocity");
            public static readonly AudioID Intermittent_Off = Id("Intermittent_Off");
            public static readonly AudioID Intermittent_On = Id("Intermittent_On");
            public static readonly AudioID Joint_In = Id("Joint_In");
            public static readonly AudioID Joint_Out = Id("Joint_Out");
            public static readonly AudioID Lightning = Id("Lightning");
            public static readonly AudioID Marcha_In = Id("Marcha_In");
            public static readonly AudioID Motor_Contact = Id("Motor_Contact");
            public static readonly AudioID Motor_In = Id("Motor_In");
            public static readonly AudioID Motor_In_4x4 = Id("Motor_In_4x4");
            public static readonly AudioID Motor_Off = Id("Motor_Off");
            public static readonly AudioID Motor_Off_4x4 = Id("Motor_Off_4x4");
            public static readonly AudioID Motor_On = Id("Motor_On");
            public static readonly AudioID Motor_On_4x4 = Id("Motor_On_4x4");
            public static readonly AudioID Motor_Out = Id("Motor_Out");
            public static readonly AudioID Motor_Stop = Id("Motor_Stop");
            public static readonly AudioID Movement = Id("Movement");
            public static readonly AudioID Movement_Bus = Id("Movement_Bus");
            public static readonly AudioID On_Surface_Wind = Id("On_Surface_Wind");
            public static readonly AudioID Piloto_Error = Id("Piloto_Error");
            public static readonly AudioID Retarder_On = Id("Retarder_On");
            public static readonly AudioID Reverse_Off = Id("Reverse_Off");
            public static readonly AudioID Reverse_On = Id("Reverse_On");
            public static readonly AudioID Rolling_Off = Id("Rolling_Off");
            public static readonly AudioID Rolling_On = Id("Rolling_On");
            public static readonly AudioID Sensor_Park_On = Id("Sensor_Park_On");
            public static readonly AudioID SholveArm_Stop = Id("SholveArm_Stop");
            public static readonly AudioID Sholve_InOut_Off = Id("Sholve_InOut_Off");
            public static readonly AudioID Sholve_In_On = Id("Sholve_In_On");
            public static readonly AudioID Sholve_On_Pull = Id("Sholve_On_Pull");
            public static readonly AudioID Sholve_On_Push = Id("Sholve_On_Push");
            public static readonly AudioID Skid_Off = Id("Skid_Off");
            public static readonly AudioID Skid_On = Id("Skid_On");
            public static readonly AudioID Snowplough_Off = Id("Snowplough_Off");
            public static readonly AudioID Snowplough_On = Id("Snowplough_On");
            public static readonly AudioID Speedlimitwarning = Id("Speedlimitwarning");
            public static readonly AudioID Stabilizer_Off = Id("Stabilizer_Off");
            public static readonly AudioID Stabilizer_On = Id("Stabilizer_On");
            public static readonly AudioID T_Lights_On = Id("T_Lights_On");
            public static readonly AudioID Telephone = Id("Telephone");
            public static readonly AudioID Test_Off = Id("Test_Off");
            public static readonly AudioID Test_On = Id("Test_On");
            public static readonly AudioID Weather_Off = Id("Weather_Off");
            public static readonly AudioID Weather_On = Id("Weather_On");
        }

        /// <summary>Game parameters (RTPC), global or per game object.</summary>
        public static class Parameters
        {
            public static readonly AudioID Crowd_Intensity_Bus_In = Id("Crowd_Intensity_Bus_In");
            public static readonly AudioID Distance = Id("Distance");
            public static readonly AudioID Pitch = Id("Pitch");
            public static readonly AudioID RPM_4x4 = Id("RPM_4x4");
            public static readonly AudioID Rpm = Id("Rpm");
            public static readonly AudioID Skid_Direction = Id("Skid_Direction");
            public static readonly AudioID Tilt = Id("Tilt");
            public static readonly AudioID Velocidad = Id("Velocidad");
            public static readonly AudioID Velocity = Id("Velocity");
        }

        /// <summary>States: global, group and state name.</summary>
        public static class State
        {
            public static readonly AudioGroupID Door_Bus_Close = Group("Door_Bus", "Close");
            public static readonly AudioGroupID Door_Bus_Open = Group("Door_Bus", "Open");
            public static readonly AudioGroupID Retarder_Position0 = Group("Retarder", "Position0");
            public static readonly AudioGroupID Retarder_Position1 = Group("Retarder", "Position1");
            public static readonly AudioGroupID Retarder_Position2 = Group("Retarder", "Position2");
            public static readonly AudioGroupID Retarder_Position3 = Group("Retarder", "Position3");
            public static readonly AudioGroupID Retarder_Position4 = Group("Retarder", "Position4");
            public static readonly AudioGroupID Retarder_Position5 = Group("Retarder", "Position5");
            public static readonly AudioGroupID Tunnel_In = Group("Tunnel", "In");
            public static readonly AudioGroupID Tunnel_Out = Group("Tunnel", "Out");
        }

        /// <summary>Switches: set per game object, group and switch name.</summary>
        public static class Switch
        {
            public static readonly AudioGroupID Collisions_Materials_Concrete = Group("Collisions_Materials", "Concrete");
            public static readonly AudioGroupID Collisions_Materials_Meat = Group("Collisions_Materials", "Meat");
            public static readonly AudioGroupID Collisions_Materials_Metal = Group("Collisions_Materials", "Metal");
            public static readonly AudioGroupID Collisions_Materials_No_Material = Group("Collisions_Materials", "No_Material");
            public static readonly AudioGroupID Collisions_Materials_Plastic = Group("Collisions_Materials", "Plastic");
            public static readonly AudioGroupID Collisions_Materials_Wood = Group("Collisions_Materials", "Wood");
            public static readonly AudioGroupID Forest_Day = Group("Forest", "Day");
            public static readonly AudioGroupID Forest_Night = Group("Forest", "Night");
            public static readonly AudioGroupID None_ = Group("", "None");
            public static readonly AudioGroupID Rodadura_Rodadura_Asfalto = Group("Rodadura", "Rodadura_Asfalto");
            public static readonly AudioGroupID Rodadura_Rodadura_Hierba = Group("Rodadura", "Rodadura_Hierba");
            public static readonly AudioGroupID Rodadura_Rodadura_Tierra = Group("Rodadura", "Rodadura_Tierra");
            public static readonly AudioGroupID Rolling_Asphalt = Group("Rolling", "Asphalt");
            public static readonly AudioGroupID Rolling_Bad_Asphalt = Group("Rolling", "Bad_Asphalt");
            public static readonly AudioGroupID Rolling_Earth = Group("Rolling", "Earth");
            public static readonly AudioGroupID Rolling_Frozen = Group("Rolling", "Frozen");
            public static readonly AudioGroupID Rolling_Grass = Group("Rolling", "Grass");
            public static readonly AudioGroupID Rolling_Oil = Group("Rolling", "Oil");
            public static readonly AudioGroupID Rolling_Water = Group("Rolling", "Water");
            public static readonly AudioGroupID Skid_Off_Skid_Off_Dry = Group("Skid_Off", "Skid_Off_Dry");
            public static readonly AudioGroupID Skid_Off_Skid_Off_Earth = Group("Skid_Off", "Skid_Off_Earth");
            public static readonly AudioGroupID Skid_Off_Skid_Off_Wet = Group("Skid_Off", "Skid_Off_Wet");
            public static readonly AudioGroupID Skid_Skid_Asfalto = Group("Skid", "Skid_Asfalto");
            public static readonly AudioGroupID Skid_Skid_Hierba = Group("Skid", "Skid_Hierba");
            public static readonly AudioGroupID Skid_Skid_Tierra = Group("Skid", "Skid_Tierra");
            public static readonly AudioGroupID Skid_Surface_Skid_Bad_Asphalt = Group("Skid_Surface", "Skid_Bad_Asphalt");
            public static readonly AudioGroupID Skid_Surface_Skid_Dry = Group("Skid_Surface", "Skid_Dry");
            public static readonly AudioGroupID Skid_Surface_Skid_Earth = Group("Skid_Surface", "Skid_Earth");
            public static readonly AudioGroupID Skid_Surface_Skid_Frozen = Group("Skid_Surface", "Skid_Frozen");
            public static readonly AudioGroupID Skid_Surface_Skid_Grass = Group("Skid_Surface", "Skid_Grass");
            public static readonly AudioGroupID Skid_Surface_Skid_Oil = Group("Skid_Surface", "Skid_Oil");
            public static readonly AudioGroupID Skid_Surface_Skid_Wet = Group("Skid_Surface", "Skid_Wet");
            public static readonly AudioGroupID Traffic_Lights_Green = Group("Traffic_Lights", "Green");
            public static readonly AudioGroupID Traffic_Lights_Red = Group("Traffic_Lights", "Red");
            public static readonly AudioGroupID Weather_Hail_High = Group("Weather", "Hail_High");
            public static readonly AudioGroupID Weather_Hail_Low = Group("Weather", "Hail_Low");
            public static readonly AudioGroupID Weather_Hail_Mid = Group("Weather", "Hail_Mid");
            public static readonly AudioGroupID Weather_Rain_High = Group("Weather", "Rain_High");
            public static readonly AudioGroupID Weather_Rain_Low = Group("Weather", "Rain_Low");
            public static readonly AudioGroupID Weather_Rain_Mid = Group("Weather", "Rain_Mid");
            public static readonly AudioGroupID Weather_Snow_High = Group("Weather", "Snow_High");
            public static readonly AudioGroupID Weather_Snow_Low = Group("Weather", "Snow_Low");
            public static readonly AudioGroupID Weather_Snow_Mid = Group("Weather", "Snow_Mid");
        }

        private static AudioID Id(string name)
        {
            return new AudioID(AkSoundEngine.GetIDFromString(name), name);
        }

        private static AudioGroupID Group(string group, string name)
        {
            return new AudioGroupID(AkSoundEngine.GetIDFromString(name), AkSoundEngine.GetIDFromString(group), name, group);
        }
    }
}
