/*
 * Base class for Unity components that act as services. Zenject injects a shared ServiceHelper,
 * and on Start each instance registers itself there, logging an error when the helper reports more
 * than one instance. Subclasses supply the ready and failure events and set IsServiceReady.
 */
using TellaDor.Log;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public abstract class MonoService : MonoBehaviour, IService 
    {
        [Inject]
        private ServiceHelper _serviceHelper;

        protected IExtendedLogger logger = LogManager.Instance.GetLogger();
        protected const int SERVICE_INITIALIZED_TWICE = 1;
        protected const string SERVICE_INITIALIZED_TWICE_ERRMSG = "Service {0} has been instanced twice";

        private string _serviceName = null;

        /// <summary>
        /// A subclass that overrides Start must call this base version, or the instance is never
        /// registered with the helper.
        /// </summary>
        protected virtual void Start()
        {
            if(_serviceHelper == null)
            {
                logger.LogError(this.ServiceName, "ServiceHelper is null");
            }

            if(_serviceHelper.AddInstance(this) > 1)
            {
                logger.LogError(this.ServiceName, "There are more than one instance!!!! Check dependencies");
            }
        }

        public abstract event ServiceReady OnServiceReady;
        public abstract event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Computed once and cached; it is the runtime type's full name, so a subclass reports its
        /// own namespace-qualified name.
        /// </summary>
        public virtual string ServiceName
        {
            get
            {
                // save service name since is a bit slow
                if (string.IsNullOrEmpty(this._serviceName))
                {
                    this._serviceName = this.GetType().ToString();
                }
                return this._serviceName;
            }            
        }

        /// <summary>
        /// Delegates to the helper to ask whether this service was registered before.
        /// </summary>
        protected bool CheckInstance()
        {
            return _serviceHelper.HasBeenInstancedPreviously(this);
        }

        public virtual bool IsServiceReady
        {
            get; protected set;
        }
    }

}
