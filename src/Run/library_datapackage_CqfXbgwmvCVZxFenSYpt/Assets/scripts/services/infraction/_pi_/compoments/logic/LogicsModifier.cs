using UnityEngine;
using TellaDor.Services.Handlers;
using UnityEngine.Assertions;


namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// A per-configuration asset of rule switches. Values come from the serialized asset, and the
    /// getters are read-only at runtime.
    /// </summary>
    public class LogicsModifier : ScriptableObject
    {
        /// <summary>
        /// All switches default to false, so a newly created asset enables no requirement or
        /// restriction.
        /// </summary>
        [SerializeField]
        [Tooltip("Define si en esta configuracion el usuario debe activar las luces del vehiculo")]
        private bool _carLightsRequired = false;
        
        /// <summary>
        /// Retorna si el usuario debe activar las luces del vehiculo en esta configuracion
        /// </summary>
        public bool CarLightsRequired { get { return _carLightsRequired; } }
        
        [SerializeField]
        [Tooltip("Define si en esta configuracion el usuario tiene prohibido poner las luces de carretera")]
        private bool _beamLightsForbidden = false;
        
        /// <summary>
        /// Retorna si el usuario tiene prohibido poner las luces de carretera en esta configuracion
        /// </summary>
        public bool BeamLightsForbidden { get { return _beamLightsForbidden; } }
        
        [SerializeField]
        [Tooltip("Define si en esta configuracion deben activarse las infracciones de conduccion imprudente")]
        private bool _cautiousDriving = false;
        /// <summary>
        /// Retorna si el usuario ha de conducir con prudencia en esta configuracion
        /// </summary>
        public bool CautiousDriving { get { return _cautiousDriving; } }

        [SerializeField]
        [Tooltip("Define si esta configuracion se considera meteorologia adversa")]
        private bool _badWeather = false;

        /// <summary>
        /// Retorna si esta configuracion se considera meteorologia adversa
        /// </summary>
        public bool BadWeather { get { return _badWeather; } }
        
        [SerializeField]
        [Tooltip("Define si en esta configuracion el usuario debe activar las luces antiniebla")]
        private bool _antifogLightsRequired = false;
        
        /// <summary>
        /// Retorna si el usuario debe activar las luces antiniebla en esta configuracion
        /// </summary>
        public bool AntifogLightsRequired { get { return _antifogLightsRequired; } }

        [SerializeField]
        [Tooltip("Define si en esta configuracion el usuario debe activar las luces antiniebla")]
        private bool _wipersRequired = false;

        /// <summary>
        /// Retorna si el usuario debe activar los limpiaparabrisas en esta configuracion
        /// </summary>
        public bool WipersRequired { get { return _wipersRequired; } }

        /// <summary>
        /// The identifier that names this configuration; it has no default in code.
        /// </summary>
        [SerializeField]
        private string _configurationId;
        public string ConfigurationId { get { return _configurationId; } }

		/// <summary>
		/// Default folder for these assets. An asset saved earlier keeps its serialized value, so
		/// changing this default affects only new assets.
		/// </summary>
		[SerializeField]
		private string _path = "Assets/contents/common/SMKSim_Common/logics";
		public string Path { get { return _path; } }
	}
}
