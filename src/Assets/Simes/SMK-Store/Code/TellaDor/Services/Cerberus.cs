/*
 * Wraps a client library that answers three kinds of request as XML strings: check-sim, hardware
 * id and serial number. Each reply is parsed into its own name-to-text dictionary, and typed
 * getters read values back from those dictionaries. The usual sequence is WriteCheckSimRequest,
 * then CheckSim, then ReadCheckSimResponse, and after that calls such as IsExecutionAllowed or
 * GetAuthenticationType. A getter only sees what an earlier Read call stored; before that it logs
 * and returns its default. The client is created lazily on first use. When
 * Configuration_EnableWebservices is "0", GetHWID and GetSerial return fixed replies and never
 * create it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using TellaDor.Exceptions;
using TellaDor.Configuration;
using TellaDor.Log;
using SMKCerberusSRA.Net;
using System.Text;


namespace TellaDor.Services
{
    public class Cerberus : ICerberus
    {
        /// <summary>
        /// Written as the TIME_OUT element of the check-sim request; nothing else in the class
        /// reads it.
        /// </summary>
        private const int timeOut = 3;
        /// <summary>
        /// Never reassigned here, so SAVE_LOG is always sent as "false".
        /// </summary>
        private bool saveLog = false;

        private IConfiguration configuration;

        /// <summary>
        /// Each dictionary holds one reply kind, keyed by element name with the element's inner XML
        /// as value. They are filled by ReadResponse and never cleared. Keys from an earlier reply
        /// therefore stay, and a repeated key is overwritten with the newer text.
        /// </summary>
        private Dictionary<string, string> CheckSimParameters;
        private Dictionary<string, string> SerialNumberParameters;
        private Dictionary<string, string> HWIDParameters;        

        private SMKCerberusSRA.Net.Cerberus _cerberin = null;
        /// <summary>
        /// Builds the client on first access and reuses it afterwards. If construction throws, the
        /// error is logged and rethrown as SMKException(32, 5), and _cerberin stays null, so the
        /// next access tries again. CheckSim always goes through here, while GetHWID and GetSerial
        /// only do so when web services are not switched off.
        /// </summary>
        private SMKCerberusSRA.Net.Cerberus Cerberin 
        {
            get
            {
                if(_cerberin == null)
                {
                    try
                    {
                        _cerberin = new SMKCerberusSRA.Net.Cerberus();
                    }
                    catch(Exception error)
                    {
                        string message="Cerberus: SMKCerberusSRA.Net.Cerberus creation failed.";
                        logger.LogException(new SMKException(32, 5, message + "\n" + error.ToString()));
                        logger.LogError(logTag, message);
                        // if it can't connect to the service, we want to stop creating the rest of the simulator
                        throw new SMKException(32, 5, message + "\n" + error.ToString());
                    }
                }

                return _cerberin;
            }
        }

        /// <summary>
        /// Return codes 0 and 1 both count as success; isOK and isOKNoActive share this list.
        /// </summary>
        private readonly int[] okErrorCodes = new int[] { 0, 1};

        private IExtendedLogger logger = LogManager.Instance.GetLogger();
        private readonly string logTag = typeof(Cerberus).ToString();
        
        /// <summary>
        /// Only stores the configuration and creates empty dictionaries. The client is not built
        /// here, so a client failure appears on the first CheckSim, GetHWID or GetSerial call
        /// instead.
        /// </summary>
        public Cerberus(IConfiguration configuration)
        {
            this.configuration = configuration;
            CheckSimParameters = new Dictionary<string, string>();
            SerialNumberParameters = new Dictionary<string, string>();
            HWIDParameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// Passes the request text straight to the client and returns the raw reply. Parsing it is
        /// a separate step through ReadCheckSimResponse.
        /// </summary>
        public string CheckSim(string request)
        {
            return Cerberin.checkSim(request);
        }

        /// <summary>
        /// Only the exact string "0" selects the fixed reply, whose RETURN_CODE is 0; any other
        /// value goes to the client.
        /// </summary>
        public string GetHWID()
        {
            if (configuration.GetStrValue("Configuration_EnableWebservices") == "0")
            {
                return "<GET_HWID_RESPONSE><HWID>CZC4501Q8M</HWID><RETURN_CODE>0</RETURN_CODE></GET_HWID_RESPONSE>";
            }
            return Cerberin.getHWID();
        }

        /// <summary>
        /// Same switch as GetHWID. The fixed reply carries both a SERIAL_NUMBER and an HWID element
        /// with RETURN_CODE 0.
        /// </summary>
        public string GetSerial()
        {
            if (configuration.GetStrValue("Configuration_EnableWebservices") == "0")
            {
                return "<GET_SERIAL_NUMBER_RESPONSE><SERIAL_NUMBER>smk_dev_user</SERIAL_NUMBER><HWID>UNITY_EDITOR_HWID</HWID><RETURN_CODE>0</RETURN_CODE></GET_SERIAL_NUMBER_RESPONSE>";
            }
            return Cerberin.getSerialNumber();
        }

        /// <summary>
        /// True only when the code is in okErrorCodes and the check-sim ACTIVE value parses to
        /// true. For example, code 1 with ACTIVE "True" gives true, code 1 with ACTIVE "false"
        /// gives false, and code 2 gives false without ACTIVE being read.
        /// </summary>
        public bool isOK(int errorCode)
        {
            try
            {
                foreach (int resultValue in okErrorCodes)
                {
                    if (resultValue == errorCode)
                    {
                        return IsExecutionAllowed();
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Same membership test as isOK without consulting ACTIVE, so code 0 or 1 is enough.
        /// </summary>
        public bool isOKNoActive(int errorCode)
        {
            try
            {
                foreach (int resultValue in okErrorCodes)
                {
                    if (resultValue == errorCode)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Reads only the check-sim dictionary. A missing key is logged and yields an empty string,
        /// which a caller cannot tell apart from an element that was present but empty.
        /// </summary>
        public string GetStrParameter(string key)
        {
            try
            { 
                return CheckSimParameters[key];
            }
            catch (Exception)
            {
                string message = "Cerberus: GetStrParameter failed. Value cannot be found for " + key + ". More info is included below:";
                logger.Log(message);
            }
            return string.Empty;
        }

        /// <summary>
        /// bool.Parse accepts "true" or "false" in any letter case and ignores surrounding
        /// whitespace, so "True" works but "1" or "yes" do not. A missing key and an unparsable
        /// value both give false.
        /// </summary>
        public bool GetBoolParameter(string key)
        {            
            try
            { 
                return bool.Parse(CheckSimParameters[key]);
            }
            catch (Exception)
            {
                string message = "Cerberus: GetBoolParameter failed. Value cannot be found for " + key + " or it cannot be parsed. More info is included below:";
                logger.Log(message);
            }
            return false;
        }

        /// <summary>
        /// A missing or non-integer value gives -1, which looks the same as an element that really
        /// holds -1.
        /// </summary>
        public int GetIntParameter(string key)
        {
            try
            {
                return Int32.Parse(CheckSimParameters[key]);
            }
            catch (Exception)
            {
                string message = "Cerberus: GetIntParameter failed. Value cannot be found for " + key + " or it cannot be parsed. More info is included below:";
                logger.Log(message);

            }
            return -1;
        }

        /// <summary>
        /// A missing value here is logged both as SMKException(32, 4) and as an error. The HWID and
        /// serial-number getters below only log a warning.
        /// </summary>
        public string GetReturnMessagefromCHECKSIM()
        {
            try 
            {
                return CheckSimParameters["RETURN_MESSAGE"];
            }
            catch (Exception error)
            {
                string message = "Cerberus: GetReturnMessagefromCHECKSIM failed. Value cannot be found for RETURN_MESSAGE.";
                logger.LogException(new SMKException(32, 4, message + "\n" + error.ToString()));
                logger.LogError(logTag, message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the dictionary filled by ReadGetHWIDResponse, so it is empty until such a reply
        /// has been parsed.
        /// </summary>
        public string GetHWIDfromHWID()
        {
            try
            {
                return HWIDParameters["HWID"];
            }
            catch (Exception)
            {
                string message = "Cerberus: GetHWIDfromHWID failed. Value cannot be found for HWID.";
                logger.LogWarning(logTag, message);
            }
            return string.Empty;
        }

        public string GetReturnMessagefromHWID()
        {
            try
            {
                return HWIDParameters["RETURN_MESSAGE"];
            }
            catch (Exception)
            {
                string message = "Cerberus: GetReturnMessagefromHWID failed. Value cannot be found for RETURN_MESSAGE.";
                logger.LogWarning(logTag, message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads SERIAL_NUMBER from the serial-number reply. This differs from
        /// GetStrParameter("SERIAL_NUMBER"), which reads the check-sim reply.
        /// </summary>
        public string GetSerialNumberfromSerialNumber()
        {
            try
            {
                return SerialNumberParameters["SERIAL_NUMBER"];
            }
            catch (Exception)
            {
                string message = "Cerberus: GetSerialNumberfromSerialNumber failed. Value cannot be found for SERIAL_NUMBER.";
                logger.LogWarning(logTag, message);
            }
            return string.Empty;
        }

        public string GetReturnMessagefromSerialNumber()
        {
            try
            {
                return SerialNumberParameters["RETURN_MESSAGE"];
            }
            catch (Exception)
            {
                string message = "Cerberus: GetReturnMessagefromSerialNumber failed. Value cannot be found for RETURN_MESSAGE.";
                logger.LogWarning(logTag, message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Each Read method parses into its matching dictionary and returns that reply's
        /// RETURN_CODE, with the expected root element name chosen here.
        /// </summary>
        public int ReadCheckSimResponse(string response)
        {
            return ReadResponse("CHECK_SIM_RESPONSE", response, CheckSimParameters);
        }

        public int ReadGetSerialNumberResponse(string response)
        {
            return ReadResponse("GET_SERIAL_NUMBER_RESPONSE", response, SerialNumberParameters);
        }

        public int ReadGetHWIDResponse(string response)
        {
            return ReadResponse("GET_HWID_RESPONSE", response, HWIDParameters);
        }

        /// <summary>
        /// Returns RETURN_CODE as an integer, or -777 when the key is absent or not an integer;
        /// "&lt;RETURN_CODE&gt;abc&lt;/RETURN_CODE&gt;", for example, is logged and gives -777.
        /// Because the dictionaries persist, a RETURN_CODE left by an earlier reply is still found
        /// when a new reply lacks one or has a mismatched root. Malformed XML is not caught here,
        /// so the XmlException from LoadXml reaches the caller.
        /// </summary>
        private int ReadResponse(string nodename, string response, Dictionary<string, string> parameters)
        {
            int returncode = -777;
            ReadXML(nodename, response, parameters);
            if(parameters.ContainsKey("RETURN_CODE"))
            {
                try
                {
                    return Int32.Parse(parameters["RETURN_CODE"]);
                }
                catch
                {
                    returncode = -777;
                    string message = "Cerberus: ReadResponse failed. RETURN_CODE cannot be found for " + nodename + ".";
                    logger.LogException(new SMKException(32, 3, message));
                    logger.LogError(logTag, message);
                }                
            }

            return returncode;
        }

        /// <summary>
        /// Accepts the root when it equals nodename, or when it is CHECKSIMNET4_RESPONSE for any
        /// nodename; any other root is logged and nothing is stored. Each direct element child is
        /// stored by name with its inner XML kept as text, and other node kinds at that level are
        /// skipped. SIM_INFO is stored as raw text and also has its children flattened into the
        /// same dictionary. Because this runs in document order, a SIM_INFO child sharing a name
        /// with an earlier top-level element overwrites it.
        /// </summary>
        private void ReadXML(string nodename, string xmlSource, Dictionary<string, string> parameters)
        {            
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // text.
            doc.XmlResolver = null;
            doc.LoadXml(xmlSource);
            XmlNode root = doc.DocumentElement;
            if (nodename.Equals(root.Name) || root.Name.Equals("CHECKSIMNET4_RESPONSE"))
            {
                XmlNodeList parentList = root.ChildNodes;
                foreach (XmlNode parent in parentList)
                {                    
                    if (parent.NodeType == XmlNodeType.Element)
                    {
                        if (!parameters.ContainsKey(parent.Name))
                        {
                            parameters.Add(parent.Name, parent.InnerXml);
                        }
                        else
                        {
                            string warningMessage = "Cerberus: ReadXML failed. PARAMETER -" + parent.Name + "- already exists with value -" + parameters[parent.Name] + "- changed to: -" + parent.InnerXml + "- .";
                            logger.Log(logTag, warningMessage);
                            parameters[parent.Name] = parent.InnerXml;
                        }
                        
                        // Children of SIM_INFO are not filtered by node type, so a text node
                        // directly inside it is stored under the name "#text".
                        if(parent.Name.Equals("SIM_INFO"))
                        {
                            XmlNodeList childList = parent.ChildNodes;
                            foreach (XmlNode child in childList)
                            {
                                if (!parameters.ContainsKey(child.Name))
                                {
                                    parameters.Add(child.Name, child.InnerXml);
                                }
                                else
                                {
                                    string warningMessage = "Cerberus: ReadXML failed. PARAMETER -" + child.Name + "- already exists with value -" + parameters[child.Name] + "- changed to: -" + child.InnerXml + "- .";
                                    logger.Log(logTag, warningMessage);
                                    parameters[child.Name] = child.InnerXml;
                                }
                            }
                        }
                        
                    }
                }
            }
            else
            {
                string message = "Cerberus: ReadXML failed. NodeName -" + nodename + "- does not match with root node -" + root.Name + "-.";
                logger.LogException(new SMKException(32, 1, message));
                logger.LogError(logTag, message);
            }
        }

        /// <summary>
        /// Builds a CHECK_SIM_REQUEST element with five child elements. The XmlWriter writes into a
        /// StringBuilder, and because that target is UTF-16, the XML declaration it emits says
        /// encoding="utf-16".
        /// </summary>
        public string WriteCheckSimRequest()
        {
            StringBuilder writeSb = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(writeSb);
            writer.WriteStartElement("CHECK_SIM_REQUEST");
            writer.WriteElementString("SOFTWARE_TYPE", configuration.GetSoftwareType().ToString());
            writer.WriteElementString("TIME_OUT", timeOut.ToString());
            // bool.ToString gives "False", so it is lowercased to "false".
            writer.WriteElementString("SAVE_LOG", saveLog.ToString().ToLowerInvariant());// SAVE_LOG 
            writer.WriteElementString("SOFTWARE_VERSION", VersionReader.GetPublicVersion());
            writer.WriteElementString("INTERNAL_VERSION", VersionReader.GetInternalVersion());
            writer.WriteFullEndElement();
            // Closing flushes the writer; reading writeSb before this could miss buffered output.
            writer.Close();
            // Replaces "utf-16" with "utf-8" across the whole text, so the declaration ends up
            // saying encoding="utf-8". Any other occurrence of "utf-16", such as one inside a
            // version string, would change too.
            writeSb.Replace(Encoding.Unicode.WebName, Encoding.UTF8.WebName);//Utf16->utf8
            return writeSb.ToString();
        }

        
        /// <summary>
        /// Reads AUTHENTICATION_TYPE from the check-sim reply. Only 0 maps to BIOMETRY_AND_ID; any
        /// other integer, including the -1 that GetIntParameter returns for a missing or unparsable
        /// value, is cast directly to the enum.
        /// </summary>
        public ContextParamKeys.AuthenticationType GetAuthenticationType()
        {
            try
            {
                int AuthenticationType_id = GetIntParameter("AUTHENTICATION_TYPE");
                return (AuthenticationType_id == 0) ? ContextParamKeys.AuthenticationType.BIOMETRY_AND_ID : (ContextParamKeys.AuthenticationType)AuthenticationType_id;
            }
            catch
            {
                return ContextParamKeys.AuthenticationType.BIOMETRY_AND_ID; //Por defecto en caso de error.
            }
        }

        /// <summary>
        /// Reads BATCH from the check-sim reply; a missing or unparsable value gives false through
        /// GetBoolParameter.
        /// </summary>
        public bool isBatch()
        {
            try
            {
                return GetBoolParameter("BATCH");
            }
            catch (SMKException e)
            {
                logger.Log(e.ToString());
            }

            return false;

        }

        /// <summary>
        /// Execution is allowed only when the check-sim ACTIVE value parses to true.
        /// </summary>
        public bool IsExecutionAllowed()
        {
                       
            try
            {
                return GetBoolParameter("ACTIVE");
            }
            catch
            {
                return false;// simulator is not allowed to start in case of any error                
            }
        }

        /// <summary>
        /// Updating is allowed only when the check-sim UPDATE value parses to true.
        /// </summary>
        public bool IsUpdateAllowed()
        {
            try
            {
                return GetBoolParameter("UPDATE");
            }
            catch
            {
                return false;// simulator is not allowed to be updated in case of any error                
            }
        }


    }//class Cerberus
}
