namespace TellaDor.Services
{
    /// <summary>
    /// Base of the services that are plain classes (not MonoBehaviours).
    /// </summary>
    public abstract class AbstractService : IService
    {
        protected const int SERVICE_INITIALIZED_TWICE = 1;
        protected const string SERVICE_INITIALIZED_TWICE_ERRMSG = "Service {0} has been instanced twice";

        protected readonly ServiceHelper serviceHelper;

        /// <summary>The log of the service.</summary>
        protected TellaDor.Log.IExtendedLogger logger = TellaDor.Log.LogManager.Instance.GetLogger();

        private string _serviceName;

        protected AbstractService(ServiceHelper serviceHelper)
        {
            this.serviceHelper = serviceHelper;
            this.serviceHelper.AddInstance(this);
        }

        public abstract event ServiceReady OnServiceReady;

        public abstract event ServiceInitializationFailed OnServiceFailed;

        public virtual string ServiceName
        {
            get
            {
                if (string.IsNullOrEmpty(this._serviceName))
                {
                    this._serviceName = this.GetType().ToString();
                }

                return this._serviceName;
            }
        }

        public virtual bool IsServiceReady { get; protected set; }

        protected bool CheckInstance()
        {
            return serviceHelper.HasBeenInstancedPreviously(this);
        }
    }
}
