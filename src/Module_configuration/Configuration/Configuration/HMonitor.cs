/*
 * Describes screen monitors by id, with position and scale kept as strings, and stores them in a
 * container that round-trips through an XML file. HMonitor exposes its values both as
 * Unity-serialized private fields and as XML attributes through its properties. HMonitorContainer
 * keeps the monitor list as its stored state and builds an id-keyed dictionary from it on the
 * first lookup, or whenever the Monitors property is assigned. LoadConfigFile falls back to a
 * freshly numbered set of monitors when no file exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    public class HMonitor
    {
        #region Properties

        public HMonitor()
        {
            
        }

        /// <summary>
        /// Starts a monitor at position and scale "0" on both axes. The parameterless constructor
        /// instead leaves every value null for the XML serializer to fill.
        /// </summary>
        public HMonitor(string id)
        {
            this.id = id;
            _posX = "0";
            _posY = "0";
            _scaleX = "0";
            _scaleY = "0";
        }

        public HMonitor(string id, string posX, string posY, string scaleX, string scaleY)
        {
            this.id = id;
            _posX = posX;
            _posY = posY;
            _scaleX = scaleX;
            _scaleY = scaleY;
        }

        #endregion

        [UnityEngine.SerializeField]
        [XmlAttribute("id")]
        public String id;
        [UnityEngine.SerializeField]
        private String _posX;
        [UnityEngine.SerializeField]
        private String _posY;
        [UnityEngine.SerializeField]
        private String _scaleX;
        [UnityEngine.SerializeField]
        private String _scaleY;

        [XmlAttribute("posX")]
        public string posX
        {
            get
            {
                return _posX;
            }

            set
            {
                _posX = value;
            }
        }
        [XmlAttribute("posY")]
        public string posY
        {
            get
            {
                return _posY;
            }

            set
            {
                _posY = value;
            }
        }
        [XmlAttribute("scaleX")]
        public string scaleX
        {
            get
            {
                return _scaleX;
            }

            set
            {
                _scaleX = value;
            }
        }
        [XmlAttribute("scaleY")]
        public string scaleY
        {
            get
            {
                return _scaleY;
            }

            set
            {
                _scaleY = value;
            }
        }
    }

    [System.Serializable()]
    [XmlRoot("MonitorsDB")]
    public class HMonitorContainer
    {
        /// <summary>
        /// Index over _monitors by exact, case-sensitive id; duplicate ids make Dictionary.Add
        /// throw ArgumentException. It is rebuilt only when Monitors is assigned, so monitors added
        /// to the list afterwards are not found by id.
        /// </summary>
        private Dictionary<String, HMonitor> _monitorsConfiguration;
        private List<HMonitor> _monitors;

        [UnityEngine.SerializeField]
        [XmlArrayItem()]
        public List<HMonitor> Monitors
        {
            get
            {
                return _monitors;
            }
            set
            {
                _monitors = value;
                if (_monitorsConfiguration == null)
                {
                    _monitorsConfiguration = new Dictionary<string, HMonitor>();
                }
                _monitorsConfiguration.Clear();
                foreach (var param in _monitors)
                {
                    _monitorsConfiguration.Add(param.id, param);
                }
            }
        }

        public HMonitorContainer()
        {
            _monitors = new List<HMonitor>();
        }

        /// <summary>
        /// Numbers monitors by their index as text: 3 gives ids "0", "1" and "2".
        /// </summary>
        public HMonitorContainer(int numMonitors)
        {
            _monitors = new List<HMonitor>();

            for (int i = 0; i < numMonitors; i++)
            {
                _monitors.Add(new HMonitor(i.ToString()));
            }
        }

        public HMonitor GetMonitorByID(string id)
        {
            if (_monitorsConfiguration == null)
            {
                // Assigning the property goes through its setter, which builds the index from the
                // current list.
                Monitors = _monitors;
            }
            if (_monitorsConfiguration.ContainsKey(id))
            {
                return _monitorsConfiguration[id];
            }

            return null;
        }

        /// <summary>
        /// numMonitors is used only when the file is missing; a file on disk supplies its own
        /// monitors, whatever their count.
        /// </summary>
        public static HMonitorContainer LoadConfigFile(string configFilePath, int numMonitors)
        {
            HMonitorContainer config;         
            if (File.Exists(configFilePath))
            {
                FileStream fileStream = new FileStream(configFilePath, FileMode.Open);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(HMonitorContainer));
                config = (HMonitorContainer)xmlSerializer.Deserialize(fileStream);
                fileStream.Close();
            }
            else
            {                
                config = new HMonitorContainer(numMonitors);
            }
            return config;
        }

        public static void SaveConfigFile(HMonitorContainer db, string configFilePath)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(HMonitorContainer));
            // FileMode.Create truncates an existing file, so its previous contents are replaced
            // entirely.
            FileStream fileStream = new FileStream(configFilePath, FileMode.Create);
            xmlSerializer.Serialize(fileStream, db);
            fileStream.Flush();
            fileStream.Close();
        }
    }
}
