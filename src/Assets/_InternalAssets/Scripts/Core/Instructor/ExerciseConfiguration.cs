namespace TellaDor
{
    using System;
    using System.Xml.Serialization;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// Title and Description are read from this object first and fall back to the template when
    /// empty, so with a null template an empty value throws.
    /// </summary>
    [Serializable]
    public class ExerciseConfiguration : BaseExerciseConfiguration, IExerciseConfiguration
    {
        [SerializeField]
        protected IExerciseTemplate _exerciseTemplate;

        /// <summary>
        /// Zenject uses this constructor; the template stays null until ExerciseTemplate is
        /// assigned.
        /// </summary>
        [Inject]
        public ExerciseConfiguration()
        {
        }

        public ExerciseConfiguration(IExerciseTemplate exerciseTemplate)
        {
            this._exerciseTemplate = exerciseTemplate;
            // Copied once here; assigning ExerciseTemplate later does not refresh
            // TrainingManagerExercise.
            this.TrainingManagerExercise = exerciseTemplate.TrainingManagerExercise;
        }

        /// <summary>
        /// Reference to IExerciseTemplate. Used to retrieve common exercise information such as
        /// Title OR Description
        /// </summary>
        [XmlIgnore]
        public IExerciseTemplate ExerciseTemplate
        {
            get
            {
                return this._exerciseTemplate;
            }

            set
            {
                this._exerciseTemplate = value;
            }
        }

        /// <summary>
        /// Get Exercise Title from this configuration or, when empty, from the IExerciseTemplate. Not persistance data
        /// </summary>
        /// <value>The title.</value>
        public override string Title
        {
            get
            {
                if (!string.IsNullOrEmpty(base.Title))
                {
                    return base.Title;
                }

                return this._exerciseTemplate.Title;
            }

            set
            {
                // Assigning null or an empty string brings back the template's title.
                base.Title = value;
            }
        }

        public override string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(base.Description))
                {
                    return base.Description;
                }

                return this._exerciseTemplate.Description;
            }

            set
            {
                base.Description = value;
            }
        }

        /// <summary>
        /// Gets or sets the ExerciseTemplateId.
        /// </summary>
        /// <value>The ExerciseTemplateId.</value>
        public string ExerciseTemplateId { get; set; }
    }
}
