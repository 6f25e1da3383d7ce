/*
 * Holds a student profile read from XML, where each XmlElement name maps to a stored string. Typed
 * properties such as Gender and Age convert to and from those strings. Photo is the serialized
 * string, while PhotoTexture is a runtime texture that Reset destroys. The fingerprint fields and
 * CPF are excluded from XML. CloneStudent copies the profile fields between any two IStudent
 * instances.
 */
using UnityEngine;
using System;
using TellaDor.SocratesCOMDLL;
using System.Xml.Serialization;

namespace TellaDor
{

    // Esta classe ira servir para pegar as informações que estão vindo do arquivo ini/xml.
    public class BaseStudent : IStudent, IFingerPrintInfo
    {
        #region Properties
        // Foto string
        [XmlIgnore]
        private Texture2D _PhotoTexture;
        [XmlIgnore]
        public Texture2D PhotoTexture
        {
            get
            {
                return _PhotoTexture;
            }
            set
            {
                _PhotoTexture = value;
            }
        }
        [XmlElement("STUDENT_PICTURE")]
        public string Photo { get; set; }

        // Nome
        [XmlIgnore]
        private string _Name;
        /// <summary>
        /// A null or empty name is replaced with "-" and that value is stored. After Reset sets
        /// Name to empty, the next read gives "-".
        /// </summary>
        [XmlElement("STUDENT_NAME")]
        public string Name
        {
            get
            {
                if (String.IsNullOrEmpty(_Name))
                    _Name = "-";
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        // Genero
        [XmlIgnore]
        public GenderEnum Gender
        {
            // "0" maps to male and "1" to female. Any other code, including null, reads as male.
            // The setter writes only "0" or "1".
            get
            {
                switch (GenderCode)
                {
                    case "0":
                        return GenderEnum.MALE;
                    case "1":
                        return GenderEnum.FEMALE;
                    default:
                        return GenderEnum.MALE;
                }
            }
            set
            {
                GenderCode = (value == GenderEnum.MALE) ? "0" : "1";
            }
        }
        [XmlElement("STUDENT_GENDER")]
        public string GenderCode { get; set; }

        // Idade
        [XmlIgnore]
        public int Age
        {
            // A null or empty AgeCode is stored as "0" on first read. Non-numeric text makes
            // Int32.Parse throw a FormatException.
            get
            {
                if (String.IsNullOrEmpty(AgeCode))
                    AgeCode = "0";
                return Int32.Parse(AgeCode);
            }
            set
            {

                AgeCode = value.ToString();
            }
        }
        [XmlElement("STUDENT_AGE")]
        public string AgeCode { get; set; }

        // CEP
        [XmlElement("STUDENT_POSTAL_CODE")]
        public string ZIP { get; set; }

        [XmlIgnore]
        public string FingerprintTextFIR { get; set; }
        [XmlIgnore]
        public string FingerprintBase64JPG { get; set; }
        [XmlIgnore]
        public string FingerprintBase64WSQ { get; set; }

        // CPF
        [XmlIgnore]
        public string CPF { get; set; }

        // Student Id
        [XmlElement("STUDENT_ID")]
        public string ID { get; set; }

        #endregion

        #region Methods
        
        /// <summary>
        /// Reset all info
        /// </summary>
        public virtual void Reset ()
        {
            FingerprintTextFIR = String.Empty;
            FingerprintBase64WSQ = String.Empty;
            FingerprintBase64JPG = String.Empty;
            ID = String.Empty;
            Name = String.Empty;
            Age = 0;
            Gender = GenderEnum.MALE;
            ZIP = String.Empty;
            Photo = String.Empty;
            CPF = String.Empty;

            // Destroy releases the Unity texture. Clearing the field afterwards stops later reads
            // from returning the destroyed object.
            if (PhotoTexture != null)
                UnityEngine.Object.Destroy(PhotoTexture);
            PhotoTexture = null;
        }

        /// <summary>
        /// Clone this student data
        /// </summary>
        /// <param name="studentDestiny">Student destiny</param>
        public static void CloneStudent(IStudent studentDestiny, IStudent studentOrigin)
        {
            // Fingerprints, CPF and PhotoTexture are not copied. Name and Age go through their
            // getters, so an empty source name arrives as "-" and an empty age arrives as 0.
            studentDestiny.ID = studentOrigin.ID;
            studentDestiny.Name = studentOrigin.Name;
            studentDestiny.Age = studentOrigin.Age;
            studentDestiny.Gender = studentOrigin.Gender;
            studentDestiny.ZIP = studentOrigin.ZIP;
            studentDestiny.Photo = studentOrigin.Photo;
        }

        /// <summary>
        /// To string
        /// </summary>
        /// <returns>The string</returns>
        public override string ToString()
        {
            // The photo content is never printed, only whether it is present. Fingerprint strings
            // are printed in full.
            return string.Format(
                "[StudentProfile: Photo={0}, Name={1}, Gender={2}, Age={3}, ZIP={4}, FingerprintTextFIR={5}, FingerprintBase64JPG={6}, FingerprintBase64WSQ={7}, ID={8}, CPF={9}]",
                string.IsNullOrEmpty(Photo) ? "No Foto" : "Truncated PNG", Name, Gender, Age, ZIP, FingerprintTextFIR, FingerprintBase64JPG, FingerprintBase64WSQ, ID, CPF);
        }

        #endregion
    }

}
