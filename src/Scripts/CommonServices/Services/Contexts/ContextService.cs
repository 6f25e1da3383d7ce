/*
 * Holds the per-session context that services share: the current student and instructor, a
 * name-keyed store of values of any type, and the exercise parameters as an original and a
 * modified copy. It also holds statistics, the exercise configuration and simulator information.
 * ValidateParameters installs a non-empty parameter set: it stores it as the original, replaces
 * the modified dictionary with a fresh copy, sets the valid flag and raises
 * OnExerciseParametersValidated. The dictionary getters create empty dictionaries on first access
 * instead of returning null. Clear empties these and resets the student and instructor, but keeps
 * the configuration, simulator info and XmlStatistics.
 */
using Zenject;
using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    public class ContextService : IContextService
    {
        /// <summary>
        /// Values are stored as object, so value types are boxed and must be read back with their
        /// exact type.
        /// </summary>
        private Dictionary<string, object> _variables;

        protected bool m_IsServiceReady = false;

        public virtual string ServiceName
        {
            get { return this.GetType().ToString(); }
        }

        public bool IsServiceReady
        {
            get
            {
                return m_IsServiceReady;
            }
            protected set
            {
                m_IsServiceReady = value;
            }
        }

        /// <summary>
        /// Set in the constructor and also marked for Zenject property injection.
        /// </summary>
        [Inject]
        public IInstructor CurrentInstructor { get; private set; }

        [Inject]
        public IStudent CurrentStudent { get; private set; }

        private Dictionary<string, string> _CurrentExerciseParameteres;
        private Dictionary<string, string> _ModifiedExerciseParameteres;
        private Dictionary<string, string> _CurrentExerciseStatistics;

        private string _XmlStatistics;

        private bool parametersValidated = false;


        private IExerciseConfiguration _CurrentExerciseConfiguration;
        private SimulatorInfo _CurrentSimulatorInfo;

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public event Action OnExerciseParametersValidated;

        /// <summary>
        /// The private setter also replaces the modified dictionary with a copy, so later edits to
        /// ModifiedExerciseParameteres leave this original dictionary unchanged.
        /// </summary>
        public Dictionary<string, string> OriginalExerciseParameteres
        {
            get
            {
                if (_CurrentExerciseParameteres == null)
                {
                    _CurrentExerciseParameteres = new Dictionary<string, string>();
                }
                return _CurrentExerciseParameteres;
            }
            private set
            {
                _CurrentExerciseParameteres = value;
                _ModifiedExerciseParameteres = new Dictionary<string, string>(_CurrentExerciseParameteres);
            }
        }

        /// <summary>
        /// The public setter swaps in another dictionary without touching the original parameters.
        /// </summary>
        public Dictionary<string, string> ModifiedExerciseParameteres
        {
            get
            {
                if (_ModifiedExerciseParameteres == null)
                {
                    _ModifiedExerciseParameteres = new Dictionary<string, string>();
                }
                return _ModifiedExerciseParameteres;
            }
            set
            { _ModifiedExerciseParameteres = value; }
        }

        public Dictionary<string, string> CurrentExerciseStatistics
        {
            get
            {
                if (_CurrentExerciseStatistics == null)
                {
                    _CurrentExerciseStatistics = new Dictionary<string, string>();
                }
                return _CurrentExerciseStatistics;
            }

            set
            { _CurrentExerciseStatistics = value; }
        }

        public string XmlStatistics
        {
            get { return _XmlStatistics; }
            set { _XmlStatistics = value; }
        }

        public bool ExerciseParametersAreValid()
        {
            return parametersValidated;
        }

        public void ValidateParameters(Dictionary<string, string> parameters)
        {
            // An empty set is ignored: nothing is stored, the valid flag keeps its value and no
            // event fires.
            if (parameters.Count == 0) return;
            // Assigning through the property rebuilds the modified copy, so any earlier
            // modifications are discarded.
            this.OriginalExerciseParameteres = parameters;
            this.parametersValidated = true;
            if (ObjectUtil.IsNotNull(OnExerciseParametersValidated))
            {
                OnExerciseParametersValidated();
            }
        }

        public IExerciseConfiguration CurrentExerciseConfiguration
        {
            get { return _CurrentExerciseConfiguration; }
            set { _CurrentExerciseConfiguration = value; }
        }

        public SimulatorInfo CurrentSimulatorInfo
        {
            get { return _CurrentSimulatorInfo; }
            set { _CurrentSimulatorInfo = value; }
        }

        /// <summary>
        /// The instructor is optional for Zenject and may be null, which Clear checks for.
        /// </summary>
        public ContextService(IStudent student, [InjectOptional]IInstructor instructor)
        {
            _variables = new Dictionary<string, object>();
            CurrentStudent = student;
            CurrentInstructor = instructor;
        }

        public void Clear()
        {
            if (CurrentStudent != null)
            {
                CurrentStudent.Reset();
            }

            if (CurrentInstructor != null)
            {
                CurrentInstructor.Reset();
            }

            _variables.Clear();

            // Checking the backing fields avoids creating dictionaries through the lazy getters
            // just to clear them.
            if (_CurrentExerciseParameteres != null)
            {
                _CurrentExerciseParameteres.Clear();
            }

            if (_CurrentExerciseStatistics != null)
            {
                _CurrentExerciseStatistics.Clear();
            }

            if (_ModifiedExerciseParameteres != null)
            {
                _ModifiedExerciseParameteres.Clear();
            }

            // After this, ExerciseParametersAreValid returns false until ValidateParameters
            // succeeds again.
            parametersValidated = false;
        }

        public void ClearVariable(string var)
        {
            // Clearing a name that is not stored does nothing.
            if (_variables.ContainsKey(var))
            {
                _variables.Remove(var);
            }
        }

        /// <summary>
        /// Has no setup work of its own; it only marks the service ready and notifies subscribers.
        /// </summary>
        public void GlobalInitialization()
        {
            m_IsServiceReady = true;

            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }

        }

        /// <summary>
        /// A missing name returns default(T), such as 0 for int or null for classes, so it cannot
        /// be told apart from a stored default; a value of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public T GetVariableValue<T>(string name)
        {
            if (_variables.ContainsKey(name))
            {
                return (T)_variables[name];
            }

            return default(T);
        }

        public void SetVariableValue<T>(string name, T value)
        {
            // The indexer adds or overwrites, so setting the same name twice keeps the last value.
            _variables[name] = value;
        }
    }
}
