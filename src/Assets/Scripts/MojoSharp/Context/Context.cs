/*
 * Holds the state a running script shares: variables, objectives, played-locution marks and scene
 * SmartObjects looked up by name. Init first tears down any previous state through Destroy, then
 * builds and initialises each set, so calling it twice starts afresh. Log gathers three string
 * lists whose first entry is the item count.
 */
using System.Collections.Generic;
using MojoSharp.Machine;
using MojoSharp.SmartObjects;
using MojoSharp.Utils;
using UnityEngine;

namespace MojoSharp.Context
{
    public class Context
    {
        public VariableSet Variables { get; private set; }
        public ObjectiveSet Objectives { get; private set; }
        
        public PlayedLocutionSet Locutions { get; private set; }

        /// <summary>
        /// Throws NullReferenceException before Init or after Destroy, since sceneObjects is then
        /// null.
        /// </summary>
        public int ObjectCount => sceneObjects.Count;

        
        private Dictionary<string, SmartObject> sceneObjects;

        public void Init()
        {
            Destroy();
            Variables = new VariableSet();
            Variables.Init();
            
            Objectives = new ObjectiveSet();
            Objectives.Init();
            
            Locutions = new PlayedLocutionSet();
            Locutions.Init();
            
            sceneObjects = new Dictionary<string, SmartObject>();
            
            
        }

        public void AddSmartObject(SmartObject obj)
        {
            // The key is the object's name passed through RemoveCloneSufix; a second object with
            // the same key replaces the first.
            sceneObjects[obj.name.RemoveCloneSufix()] = obj;
        }

        public SmartObject GetSmartObject(string name)
        {
            // Uses the dictionary indexer, so an unregistered name throws KeyNotFoundException
            // rather than returning null.
            return sceneObjects[name];
        }
 
        public void Log(out List<string> sceneObjectsLog, out List<string> variablesLog, out List<string> objectivesLog)
        {
            sceneObjectsLog = SceneObjectsLog();
            variablesLog = Variables.Log();
            objectivesLog = Objectives.Log();
        }

        private List<string> SceneObjectsLog()
        {
            List<string> sceneObjectLog = new List<string>();
            sceneObjectLog.Add(sceneObjects.Count.ToString());
            foreach (var smartObjectName in sceneObjects.Keys)
            {
                sceneObjectLog.Add(string.Format("{0}: {1}", smartObjectName, sceneObjects[smartObjectName]));
            }

            return sceneObjectLog;
        }

        public void Destroy()
        {
            // The null-conditional calls let Destroy run before the first Init, which Init relies
            // on.
            Variables?.Destroy();
            Objectives?.Destroy();
            Locutions?.Destroy();
            sceneObjects?.Clear();
            sceneObjects = null;
        }   
    }
}
