/*
 * Types that XmlSerializer maps a product declaration onto. The root element is product, with a
 * code attribute, a factories list and a services list. Each service entry names a type and an
 * implementation, says whether it is lazy, and through factoryKeyName picks the default factory it
 * belongs to: plain-object entries use IPOServiceFactory and prefab entries use
 * IPrefabServiceFactory. FactoryInfo entries pair a factory id with an implementation name.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using TellaDor.Log;


namespace TellaDor.Services
{
    [XmlRoot("product")]
    public class ProductDeclaration
    {
        [XmlAttribute]
        public string code;

        /// <summary>
        /// Each item in the factories element is a FactoryInfo element carrying factoryId and
        /// factoryImpl attributes.
        /// </summary>
        [XmlArrayItem(Type = typeof(FactoryInfo))]	
        public FactoryInfo[] factories;

		/// <summary>
		/// Two item types are declared without element names, so inside services each entry is
		/// written as a POServiceInfo or PrefabServiceInfo element, and the element name decides
		/// which class is created.
		/// </summary>
		[XmlArrayItem(Type = typeof(POServiceInfo)), XmlArrayItem(Type = typeof(PrefabServiceInfo))] // supports multiple types
		public ServiceInfo[] services;
    }

    public class FactoryInfo
    {
        public const string DEFAULT_PO_FACTORY = "TellaDor.Services.IPOServiceFactory";
        public const string DEFAULT_PREFAB_FACTORY = "TellaDor.Services.IPrefabServiceFactory";
            
        [XmlAttribute]
        public string factoryId;            

        [XmlAttribute]
        public string factoryImpl;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading.
        /// </summary>
        public FactoryInfo()
        {           
        }

        public FactoryInfo(string factoryId, string factoryImpl)
            :base()
        {
            this.factoryId = factoryId;
            this.factoryImpl = factoryImpl;
        }
    }

    public abstract class ServiceInfo
    {
        protected IExtendedLogger logger = LogManager.Instance.GetLogger();

        // XmlAttribute fields must be public
        [XmlAttribute]
        public string impl;        

	    [XmlAttribute]
	    public bool lazy;

        /// <summary>
        /// Serialized as the attribute "type"; rtype uses the value to resolve the actual Type.
        /// </summary>
        [XmlAttribute("type")]
        public string stype
        {
            get { return m_stype; }
            set { m_stype = value; }
        }
        protected string m_stype;
        
        /// <summary>
        /// Resolves the type name once with Type.GetType and caches it. A name that is not
        /// assembly-qualified is only looked up in the calling assembly and mscorlib. A null result
        /// is not cached, so an unresolvable name is looked up again on every access.
        /// </summary>
        [XmlIgnore]
        public Type rtype
        {
            get
            {
                if (m_rtype == null)
                {
                    m_rtype = Type.GetType(stype);
                }
                return m_rtype;
            }
        }
        
        protected Type m_rtype;
       
        public ServiceInfo () 
        {
        
        }
        
        public ServiceInfo(string type, string impl)
        {
            this.stype = type;      
            this.impl = impl;      
        }

        public override string ToString()
        {
            return "ServiceInfo: [" + this.stype + "] impl [" + this.impl + "]";
        }

        public abstract string factoryKeyName { get; }                
    }

    public class POServiceInfo : ServiceInfo
    {
        public POServiceInfo() : base() { }
        
        /// <summary>
        /// Leaves lazy at its default of false.
        /// </summary>
        public POServiceInfo(string type, string impl) : base(type, impl) {}

        public POServiceInfo(string type, string impl, bool lazy)
            : base(type, impl)
        {
            this.lazy = lazy;
        }

        public override string factoryKeyName
        {
            get
            {
                return FactoryInfo.DEFAULT_PO_FACTORY;
            }
        }
    }
    
	public class PrefabServiceInfo : ServiceInfo
	{					
        [XmlAttribute] public bool isReference;        
		[XmlAttribute] public string prefabPath;

        public PrefabServiceInfo() : base() { }
        
        /// <summary>
        /// Leaves isReference and lazy false and prefabPath null.
        /// </summary>
        public PrefabServiceInfo(string type, string impl) : base(type, impl) {}

        /// <summary>
        /// A reference entry has no prefab path and is always lazy.
        /// </summary>
        public PrefabServiceInfo(string type, string impl, bool isReference)
			: base(type, impl)
		{
            this.isReference = isReference;
			this.prefabPath = null;
			this.lazy = true;
		}

		/// <summary>
		/// An entry with a prefab path is never a reference and never lazy.
		/// </summary>
		public PrefabServiceInfo(string type, string impl, string prefabPath)
			: base(type, impl)
		{
            this.isReference = false;
			this.prefabPath = prefabPath;
			this.lazy = false;
		}

        public override string ToString()
        {
            return "PrefabServiceInfo: [" + this.stype + "] impl [" + this.impl + "] prefab [" + this.prefabPath + "] ref [" + this.isReference.ToString() + "]";
        }			

        public override string factoryKeyName
        {
            get
            {
                return FactoryInfo.DEFAULT_PREFAB_FACTORY;
            }
        }
	}
}
