/*
 * Base for HUD components that collect parameter edits as string pairs keyed by parameter ID and
 * then hand them to the injected context service. StoreParameter and GetParameter work on the
 * shared _modifiedParameters map. SaveParameters first sets the context's current exercise
 * configuration and then passes the whole map for validation, so exerciseConfiguration should be
 * set before it is called.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public abstract class AbstractParametersHComponent : AbstractHComponent, ICanStoreParameters
    {
        private const string LOG_TAG = "AbstractParametersHComponent";

        [Inject]
        protected IContextService _context = null;

        [Inject]
        protected IConfiguration configuration = null;

        protected IExerciseConfiguration exerciseConfiguration;

        protected ParamDB _paramDB;
        protected ConfigurationParamDB _configDB;
        protected ResultDB _resultDB;

        public VerticalLayoutGroup MenuGrid { get; protected set; } //grid de configuracoes

        protected Dictionary<string, string> _modifiedParameters = new Dictionary<string, string>();
        public Dictionary<string, string> ModifiedParameters { get { return _modifiedParameters; } }

        /// <summary>
        /// Overwrites any earlier value for the same ID, so the last edit wins.
        /// </summary>
        public void StoreParameter(string paramID, string paramValue)
        {
            _modifiedParameters[paramID] = paramValue;
        }

        /// <summary>
        /// Returns null when the ID was never stored, so callers must check for null before using
        /// the result.
        /// </summary>
        public string GetParameter(string paramID)
        {
            if (_modifiedParameters.ContainsKey(paramID))
            {
                return _modifiedParameters[paramID];
            }

            return null; // erro
        }

        public void SaveParameters()
        {
            _context.CurrentExerciseConfiguration = exerciseConfiguration;

            _context.ValidateParameters(_modifiedParameters);
            logger.Log(LOG_TAG, "Stored parameters in context");
        }

        protected void RefreshGridPosition()
        {
            if (MenuGrid.IsNotNull())
                MenuGrid.CalculateLayoutInputVertical();
        }
    }
}
