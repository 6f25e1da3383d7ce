/*
 * Instructor identity serialized under BASE_INSTRUCTOR: name, id and photo string go to XML, while
 * fingerprint data and CPF are kept only in memory.
 */
namespace TellaDor
{
    using System.Xml.Serialization;
    using UnityEngine;

    [XmlRoot("BASE_INSTRUCTOR")]
    public class BaseInstructor: IInstructor, IFingerPrintInfo
    {
        const int pictureSize = 307200; // 640x480px

        [XmlElement("INSTRUCTOR_NAME")]
        public string Name { get; set; }
        
        [XmlElement("INSTRUCTOR_ID")]
        public string ID { get; set; }

        public Texture2D _Photo
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        [XmlElement("STUDENT_PHOTO")]
        public string Photo { get; set; }

        [XmlIgnore]
        public string FingerprintTextFIR { get; set; }

        [XmlIgnore]
        public string FingerprintBase64JPG { get; set; }

        [XmlIgnore]
        public string FingerprintBase64WSQ { get; set; }

        [XmlIgnore]
        public string CPF { get; set; }

        /// <summary>
        /// Clears every identity field to an empty string, and the photo texture to null, so the
        /// instance can be reused without stale data; it is virtual so subclasses can clear added
        /// fields too.
        /// </summary>
        public virtual void Reset()
        {
            this.FingerprintTextFIR = string.Empty;
            this.FingerprintBase64WSQ = string.Empty;
            this.FingerprintBase64JPG = string.Empty;
            this.ID = string.Empty;
            this._Photo = null;
            this.Photo = string.Empty;
            this.Name = string.Empty;
            this.CPF = string.Empty;
        }
    }
}
