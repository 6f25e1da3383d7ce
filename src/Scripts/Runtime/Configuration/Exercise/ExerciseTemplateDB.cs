/*
 * Keeps exercise templates keyed by Id and reads or writes them as an XML array under the root
 * element "ExercisesDB". Loading reads the file as plain XML in the editor or when isTmExercise is
 * set. In any other case it first decrypts the file to a string through Encryption. Both paths
 * parse with DTDs prohibited and no XML resolver. Saving writes the templates back as plain XML
 * under the same root.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine;
using System.Xml;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {

    public class ExerciseTemplateDB {
        /// <summary>
        /// Keys are template Ids; the second constructor stores the caller's dictionary itself, so
        /// later changes through either reference are shared.
        /// </summary>
        private readonly Dictionary<string, ExerciseTemplate> _exerciseTemplates;

        public ExerciseTemplateDB() {
            _exerciseTemplates = new Dictionary<string, ExerciseTemplate>();
        }

        public ExerciseTemplateDB(Dictionary<string, ExerciseTemplate> exerciseTemplates) {
            _exerciseTemplates = exerciseTemplates;
        }

        public ExerciseTemplate GetTemplate(string id) {
            // An unknown id returns null instead of throwing.
            if(_exerciseTemplates.ContainsKey(id))
                return _exerciseTemplates[id];
            else
                return null;
        }
        public ExerciseTemplate GetTemplate() {
            // Returns whichever template the dictionary enumerates first, or null when it is
            // empty; it copies every value into an array just to take index 0.
            if(_exerciseTemplates.Count > 0)
                return _exerciseTemplates.Values.ToArray()[0];
            else
                return null;
        }
        public void AddTemplate(ExerciseTemplate template) {
            // A duplicate Id is ignored silently, so the first template added under an Id stays.
            if(_exerciseTemplates.ContainsKey(template.Id)) {
                return;
            }
            _exerciseTemplates.Add(template.Id, template);
        }
        public bool RemoveTemplate(string id) {
            // Returns false when no template has this id.
            return _exerciseTemplates.Remove(id);
        }
        public bool RemoveTemplate(ExerciseTemplate template) {
            return _exerciseTemplates.Remove(template.Id);
        }

        private static XmlReaderSettings SafeReaderSettings() {
            // Prohibiting DTDs and setting no resolver makes the reader reject DTDs and fetch no
            // external resources while parsing.
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        }

        public static ExerciseTemplateDB LoadExerciseTemplateFile(string exerciseTemplateFilePath, bool isTmExercise) {

            ExerciseTemplate[] arrayAux;
            Dictionary<string, ExerciseTemplate> dictAux;



            // Plain files are read in the editor or for isTmExercise exercises; builds outside the
            // editor read decrypted text.
            if(Application.isEditor || isTmExercise) {
                FileStream fileStream = new FileStream(exerciseTemplateFilePath, FileMode.Open);
                arrayAux = (ExerciseTemplate[])(new XmlSerializer(typeof(ExerciseTemplate[]),
                                                        new XmlRootAttribute { ElementName = "ExercisesDB" })
                                                        ).Deserialize(XmlReader.Create(fileStream, SafeReaderSettings()));
                fileStream.Close();
            } else {
                StringReader reader = new StringReader(Encryption.ReadEncryptedFile_ToString(exerciseTemplateFilePath));
                arrayAux = (ExerciseTemplate[])(new XmlSerializer(typeof(ExerciseTemplate[]),
                                                       new XmlRootAttribute { ElementName = "ExercisesDB" })
                                                       ).Deserialize(XmlReader.Create(reader, SafeReaderSettings()));
                reader.Close();
            }

            // Dictionary.Add throws ArgumentException if the file holds two templates with the
            // same Id, unlike AddTemplate, which skips duplicates.
            dictAux = new Dictionary<string, ExerciseTemplate>(arrayAux.Length);
            for(int i = 0; i < arrayAux.Length; i++) {
                dictAux.Add(arrayAux[i].Id, arrayAux[i]);
            }
            return new ExerciseTemplateDB(dictAux);
        }


        public static void SaveExerciseTemplateFile(ExerciseTemplateDB db, string configFilePath) {
            // FileMode.Create overwrites any existing file. Only the dictionary values are
            // serialized, under the same ExercisesDB root the loader expects.
            FileStream fileStream = new FileStream(configFilePath, FileMode.Create);
            XmlSerializer serializer = new XmlSerializer(typeof(ExerciseTemplate[]),
                                                       new XmlRootAttribute { ElementName = "ExercisesDB" });
            serializer.Serialize(fileStream, db._exerciseTemplates.Select(obj => obj.Value).ToArray());
            fileStream.Flush();
            fileStream.Close();
        }

    }
}
