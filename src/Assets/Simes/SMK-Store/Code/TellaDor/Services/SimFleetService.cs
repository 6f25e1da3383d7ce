/*
 * Service that creates a Cerberus wrapper in GlobalInitialization and then validates the running
 * system with it. The synchronous path runs three web-service wrappers in a fixed order: hardware
 * id, serial number, then check-sim. Each WSResult is passed to a matching event as it arrives.
 * Afterwards the hardware id, check-sim serial number and IPv4 address are written to the context
 * service, both as variables and as a SimulatorInfo. The asynchronous path only starts the three
 * wrappers and reports through the same events. Every operation does nothing, or falls back, until
 * GlobalInitialization has succeeded.
 */
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Simfleet;
using UnityEngine;
using System.Net.Sockets;
using System.Linq;
using System.Net;
using System;
using Zenject;

namespace TellaDor.Services
{
    public class SimFleetService : ISimFleetService
    {
        [Inject]
        private IConfiguration Configuration;
        [Inject]
        private IContextService ContextService;
        [Inject]
        private ErrorResolver errorresolver;
        [Inject]
        private IErrorHandler errorHandler;        

        /// <summary>
        /// Null until GlobalInitialization succeeds; the same instance is handed to every wrapper,
        /// so all of them share its reply dictionaries.
        /// </summary>
        private ICerberus cerberus;

        public event SimFleetOperationResult OnCheckSimResult;
        public event SimFleetOperationResult OnHWIdResult;
        public event SimFleetOperationResult OnSerialNumberResult;

        public string ServiceName
        {
            get;
            private set;
        }

        private IExtendedLogger logger = LogManager.Instance.GetLogger();
        private readonly string logTag = typeof(SimFleetService).Name.ToString();

        public bool IsServiceReady
        {
            get;
            private set;
        }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Reads the last parsed hardware-id reply and is empty until one has been stored.
        /// </summary>
        public string HWID
        {
            get
            {
                return cerberus.GetHWIDfromHWID();
            }
        }

        public string SerialNumber
        {
            get
            {
                return cerberus.GetSerialNumberfromSerialNumber();
            }
        }

        /// <summary>
        /// Resolves the host's own name through DNS and takes the first IPv4 address in the list.
        /// </summary>
        public string IP
        {
            get
            {
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork).ToString();
            }
        }

        /// <summary>
        /// SERIAL_NUMBER taken from the check-sim reply, not from the serial-number reply that
        /// SerialNumber reads.
        /// </summary>
        public string CheckSimSerialNumber
        {
            get
            {
                return cerberus.GetStrParameter("SERIAL_NUMBER");
            }
        }
        
        /// <summary>
        /// Does nothing once ready. If an SMKException escapes, OnServiceFailed is raised with 32
        /// and 5 and IsServiceReady stays false, so a later call tries again. Other exception types
        /// are not caught here.
        /// </summary>
        public void GlobalInitialization()
        {
            if (!IsServiceReady)
            {
                try
                {
                    cerberus = new TellaDor.Services.Cerberus(Configuration);
                    IsServiceReady = true;
                    if(ObjectUtil.IsNotNull(OnServiceReady))
                    {
                        OnServiceReady(this);
                    }                                          
                }
                catch (SMKException error)
                {
                    if(ObjectUtil.IsNotNull(OnServiceFailed))
                    {
                        OnServiceFailed(this, 32,
                            5, error.Message);
                    }
                }                
            }
        }                             

        protected void TreatHWIdResult(WSResult result)
        {            
            if(ObjectUtil.IsNotNull(OnHWIdResult)){                
                OnHWIdResult(result);
            }            
        }

        protected void TreatSerialNumberResult(WSResult result)
        {
            if(ObjectUtil.IsNotNull(OnSerialNumberResult)){
                OnSerialNumberResult(result);
            }
        }

        protected void TreatCheckSimResult(WSResult result)
        {
            if(ObjectUtil.IsNotNull(OnCheckSimResult)){
                OnCheckSimResult(result);
            }   
        }

        /// <summary>
        /// Each wrapper finishes before the next starts, and the context is written only after all
        /// three. An exception at any step is logged and reported through RaiseError(31, 0), and
        /// the steps after it are skipped. When the service is not ready, the method returns
        /// without any report.
        /// </summary>
        public virtual void SynchronousValidateSystem()
        {
            if (IsServiceReady)
            {
                try
                {
                    // synchronous HWID
                    GetHWIDWS hwidws = new GetHWIDWS(cerberus, errorresolver, Configuration);
                    WSResult hwidresult = hwidws.SynchronousExecution();
                    TreatHWIdResult(hwidresult);

                    //synchronous serial number
                    TellaDor.Services.Simfleet.GetSerialNumberWS serialnumberws = new TellaDor.Services.Simfleet.GetSerialNumberWS(cerberus, errorresolver, Configuration);
                    WSResult serialnumberresult = serialnumberws.SynchronousExecution();
                    TreatSerialNumberResult(serialnumberresult);

                    //synchronous check_sim
                    TellaDor.Services.Simfleet.CheckSimWS checksimws = new TellaDor.Services.Simfleet.CheckSimWS(cerberus, errorresolver, Configuration);
                    WSResult checksimresult = checksimws.SynchronousExecution();
                    TreatCheckSimResult(checksimresult);

                    // Each dot becomes an underscore before the address is stored in the context.
                    string ip = IP.Replace('.', '_');

                    ContextService.SetVariableValue("Simulator_HWID", HWID);
                    ContextService.SetVariableValue("Simulator_Serial_Number", CheckSimSerialNumber);
                    ContextService.SetVariableValue("Simulator_IP", ip);

                    // ScriptableObject instances must be created through CreateInstance, not with
                    // new.
                    SimulatorInfo info = ScriptableObject.CreateInstance<SimulatorInfo>();
                    info.HWID = HWID;
                    info.SerialNumber = CheckSimSerialNumber;
                    info.IP = ip;
                    ContextService.CurrentSimulatorInfo = info;
                }
                catch (Exception e)
                {
                    logger.LogError(logTag, e.ToString());
                    errorHandler.RaiseError(
                        31, 
                        0,                         
                        e.Message
                    );
                }
            }
        }

        /// <summary>
        /// Starts each wrapper in turn with its Treat method as the callback and returns at once.
        /// Unlike the synchronous path, it never writes anything to the context service.
        /// </summary>
        public virtual void AsynchronousValidateSystem()
        {
            if (IsServiceReady)
            {
                // HWID
                GetHWIDWS hwidws = new GetHWIDWS(cerberus, errorresolver, Configuration);
                hwidws.AsynchronousExecution(TreatHWIdResult);

                // serial number
                TellaDor.Services.Simfleet.GetSerialNumberWS serialnumberws = new TellaDor.Services.Simfleet.GetSerialNumberWS(cerberus, errorresolver, Configuration);
                serialnumberws.AsynchronousExecution(TreatSerialNumberResult);

                // check sim
                TellaDor.Services.Simfleet.CheckSimWS checksimws = new TellaDor.Services.Simfleet.CheckSimWS(cerberus, errorresolver, Configuration);
                checksimws.AsynchronousExecution(TreatCheckSimResult);
            }            
        }

        /// <summary>
        /// Requires both a ready service and a created wrapper. Otherwise the failure is logged,
        /// RaiseError(33, 1) is called, and BIOMETRY_AND_ID is returned.
        /// </summary>
        public ContextParamKeys.AuthenticationType GetAuthenticationType()
        {
            if (IsServiceReady && ObjectUtil.IsNotNull(cerberus))
            {
                return cerberus.GetAuthenticationType();
            }
            
            string message = "SimFleetService: GetAuthenticationType failed. Service is not initialized";
            logger.LogError(logTag, message);
            errorHandler.RaiseError(33, 
                1, message);
            return ContextParamKeys.AuthenticationType.BIOMETRY_AND_ID;
        }
    }
}
