using System;
using System.Collections.Generic;
using MojoSharp.Compilator;
using MojoSharp.Machine;
using MojoSharp.SmartObjects.Attributes;
using MojoSharp.Utils;
using UnityEngine;
using Zenject;

namespace MojoSharp.SmartObjects
{
    // Global Abstract Class for MonoBehaviour that are smart interactable objects
    public abstract class SmartObject : MonoBehaviour
    {
        // List of methods that belong to this object
        private Dictionary<string, ByteCode> scripts = new Dictionary<string, ByteCode>();
        
        /// <summary>
        /// One entry per component type; with two components of the same type, the last one
        /// returned by GetComponents wins.
        /// </summary>
        private Dictionary<Type, Component> components = new Dictionary<Type, Component>();
        
        // Virtual machine are going to have a variable set. So, every SmartObject is going to have its own variable set
        private VirtualMachine virtualMachine = new VirtualMachine();
        
        // Variable that control that only one method of this Object are going to be executed per frame
        private bool frameExecuted;

        private bool initialized;

        private string lastExecutedMethod = "None";
        
        public virtual void Start()
        {
            Init();
        }

        /// <summary>
        /// Injection can run before Start, so Init is called here too, and the initialized flag
        /// keeps it to a single run.
        /// </summary>
        [Inject]
        private void InjectMachine(DiContainer container)
        {
            Init();
            virtualMachine.Inject(container);
        }
        
        private void Init()
        {
            if (initialized) return;
            initialized = true;
            LoadComponents();
            virtualMachine.Init();
        }

        private void LoadComponents()
        {
            foreach (var c in GetComponents<Component>())
            {
                components[c.GetType()] = c;
            }
        }
        

        // On MonoBehaviour Update, set frameExecuted results
        private void Update()
        {
            if (!initialized) return;
            
            // Reset once per frame, which allows the next Execute to run.
            frameExecuted = false;
        }
        
        // Get All the Methods Names that the Object has
        public List<string> GetSmartMethods()
        {
            return GetSmartMethods(GetType());
        }
        
        public object GetSmartComponent<T>()
        {
            // Only the exact registered type matches. A base type or interface throws
            // KeyNotFoundException.
            return components[typeof(T)];
        }
        
        public static List<string> GetSmartMethods(Type type)
        {
            // Returns every method with SmartMethod attribute so everytime we write a smart method in C#
            // It will appear as a option inside MojoSharp
            return ReflectionUtils.GetMethodsNamesWithAttribute<SmartMethod>(type);
        }

        public void AddMethod(string smartMethod, ByteCode compiledMethod)
        {
            // Empty bytecode is ignored, so any script already stored for that method stays in
            // place.
            if (compiledMethod.Count == 0)
            {
                return;
            }
            
            scripts[smartMethod] = compiledMethod;
        }
        
        // Execute a compiled method of this SmartObject
        protected void Execute(string methodName)
        {
            // Only the first Execute per frame runs; later calls in the same frame are dropped,
            // not deferred. Undefined methods do nothing.
            if (frameExecuted || !IsDefined(methodName))
            {
                return;
            }
            
            frameExecuted = true;

            lastExecutedMethod = methodName;
            // The virtual machine gets a new ByteCode built from the stored one, not the stored
            // instance.
            var methodCopy = new ByteCode(scripts[methodName]);
            virtualMachine.Run(methodCopy);
        }

        private bool IsDefined(string methodName)
        {
            return scripts.ContainsKey(methodName) && scripts[methodName] != null;
        }
        
        public void Log(out List<string> stackLog, out List<string> variableLog, out List<string> instructionLog, out List<string> scriptsLog)
        {
            scriptsLog = new List<string>();
            scriptsLog.Add(scripts.Count.ToString());
            scriptsLog.Add(lastExecutedMethod);
            foreach (var methodName in scripts.Keys)
            {
                scriptsLog.Add(methodName);
            }
            
            virtualMachine.Log(out stackLog, out variableLog, out instructionLog);
        }

        private void OnDestroy()
        {
            scripts.Clear();
            scripts = null;
            virtualMachine.Destroy();
        }
    }
}
