// Stand-in for PlayMaker's FsmVariables and PlayMakerGlobals: an FSM's typed, named variables (and the global
// set shared by every FSM). GetFsmX(name) gives the variable, looking in the globals after the FSM's own, or a
// new unattached one when there is none; FindFsmX(name) gives null instead.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmVariables
    {
        readonly List<NamedVariable> variables = new List<NamedVariable>();

        /// <summary>The global variables, shared by every FSM.</summary>
        public static FsmVariables GlobalVariables => PlayMakerGlobals.Instance.Variables;

        internal bool IsGlobal => ReferenceEquals(this, PlayMakerGlobals.Instance.Variables);

        // Host API (not PlayMaker's): declares a variable; one of the same name is replaced.
        public T Add<T>(T variable) where T : NamedVariable
        {
            if (variable == null) throw new ArgumentNullException(nameof(variable));
            if (string.IsNullOrEmpty(variable.Name)) throw new ArgumentException("An FSM variable needs a name.");
            variable.UseVariable = true;
            variables.RemoveAll(v => v.Name == variable.Name);
            variables.Add(variable);
            return variable;
        }

        public NamedVariable[] GetAllNamedVariables() => variables.ToArray();
        public string[] GetNames<T>() where T : NamedVariable => variables.OfType<T>().Select(v => v.Name).ToArray();
        public bool Contains(string variableName) => variables.Any(v => v.Name == variableName);
        public bool Contains(NamedVariable variable) => variables.Contains(variable);

        /// <summary>The FSM's own variable of that name, else the global one, else null.</summary>
        public NamedVariable FindVariable(string variableName) => Find<NamedVariable>(variableName);
        public NamedVariable GetVariable(string variableName) => FindVariable(variableName);

        public FsmFloat FindFsmFloat(string name) => Find<FsmFloat>(name);
        public FsmInt FindFsmInt(string name) => Find<FsmInt>(name);
        public FsmBool FindFsmBool(string name) => Find<FsmBool>(name);
        public FsmString FindFsmString(string name) => Find<FsmString>(name);
        public FsmGameObject FindFsmGameObject(string name) => Find<FsmGameObject>(name);
        public FsmObject FindFsmObject(string name) => Find<FsmObject>(name);
        public FsmVector3 FindFsmVector3(string name) => Find<FsmVector3>(name);
        public FsmQuaternion FindFsmQuaternion(string name) => Find<FsmQuaternion>(name);
        public FsmEnum FindFsmEnum(string name) => Find<FsmEnum>(name);

        public FsmFloat GetFsmFloat(string name) => Find<FsmFloat>(name) ?? new FsmFloat(name);
        public FsmInt GetFsmInt(string name) => Find<FsmInt>(name) ?? new FsmInt(name);
        public FsmBool GetFsmBool(string name) => Find<FsmBool>(name) ?? new FsmBool(name);
        public FsmString GetFsmString(string name) => Find<FsmString>(name) ?? new FsmString(name);
        public FsmGameObject GetFsmGameObject(string name) => Find<FsmGameObject>(name) ?? new FsmGameObject(name);
        public FsmObject GetFsmObject(string name) => Find<FsmObject>(name) ?? new FsmObject(name);
        public FsmVector3 GetFsmVector3(string name) => Find<FsmVector3>(name) ?? new FsmVector3(name);
        public FsmQuaternion GetFsmQuaternion(string name) => Find<FsmQuaternion>(name) ?? new FsmQuaternion(name);
        public FsmEnum GetFsmEnum(string name) => Find<FsmEnum>(name) ?? new FsmEnum(name);

        T Find<T>(string name) where T : NamedVariable
        {
            if (string.IsNullOrEmpty(name)) return null;
            foreach (var v in variables)
            {
                if (v.Name == name && v is T t) return t;
            }

            return IsGlobal ? null : GlobalVariables.FindLocal<T>(name);
        }

        T FindLocal<T>(string name) where T : NamedVariable => variables.OfType<T>().FirstOrDefault(v => v.Name == name);

        // A copy with its own variables; map receives original -> copy for each variable.
        internal FsmVariables Clone(Dictionary<object, object> map)
        {
            var copy = new FsmVariables();
            foreach (var v in variables)
            {
                var c = v.Clone();
                map[v] = c;
                copy.variables.Add(c);
            }

            return copy;
        }
    }

    public class PlayMakerGlobals : ScriptableObject
    {
        static PlayMakerGlobals instance;

        public static PlayMakerGlobals Instance => instance ?? (instance = CreateInstance<PlayMakerGlobals>());
        public static bool Initialized => instance != null;

        public FsmVariables Variables { get; set; } = new FsmVariables();
        public List<string> Events { get; set; } = new List<string>();

        public FsmEvent AddEvent(string eventName)
        {
            if (!Events.Contains(eventName)) Events.Add(eventName);
            var e = FsmEvent.GetFsmEvent(eventName);
            e.IsGlobal = true;
            return e;
        }
    }
}
