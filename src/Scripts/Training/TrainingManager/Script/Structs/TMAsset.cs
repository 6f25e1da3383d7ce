/*
 * Describes one placed scene asset for XML storage. Identity, prefab, guid, collision,
 * transparency and the enabled flag are attributes of the element, while position, angle and size
 * are child elements. Attached scripts are listed as <script> items inside <scripts>.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    [System.Serializable]
    public class TMAsset : TMObject
    {
        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("prefab")]
        public string Prefab { get; set; }
        
        [XmlAttribute("guid")]
        public string Guid { get; set; }

        [XmlElement("position")]
        public Vector3 Position { get; set; }

        [XmlElement("angle")]
        public Vector3 Angle { get; set; }

        [XmlElement("size")]
        public Vector3 Size { get; set; }

        [XmlAttribute("collisionable")]
        public bool Collisionable { get; set; }

        [XmlAttribute("transparencyLevel")]
        public float TransparencyLevel { get; set; }
        
        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new asset never has null scripts.
        /// </summary>
        [XmlArray("scripts")]
        [XmlArrayItem("script", typeof(TMScript))]
        public List<TMScript> Scripts { get; set; } = new List<TMScript>();
    }
}
