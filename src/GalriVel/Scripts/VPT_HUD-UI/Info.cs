/*
 * ButtonInfo holds the names of the atlas, icon and background sprites shared by menu buttons,
 * plus virtual Info and ExtendedInfo texts. Each subclass overrides those texts to return its own
 * data: Title and Description, or a Text component's content and a description string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


using TellaDor.Services;
using static TellaDor.Exercises;

namespace TellaDor.HUD
{
	
	// Clases genéricas.
    [Serializable]
    public class ButtonInfo
    {
        public string Atlas;
        public string Icon;
        public string MiniIcon;
        public string HeadBackground;
        public string TitleSeparator;
        public string FootBackground;

        public virtual string Info { get; set; }
        public virtual string ExtendedInfo { get; set; }
    }

    [Serializable]
    public class ButtonDescriptionInfo : ButtonInfo
    {
        public string Title;
        public string Description;

        /// <summary>
        /// Only the getters are overridden, so the setter inherited from ButtonInfo still stores
        /// into the base backing field, but reads return Title or Description regardless.
        /// </summary>
        override public string Info { get { return Title; } }
        override public string ExtendedInfo { get { return Description; } }
    }

    // Repositorio de la información de cursos.
    [Serializable]
    public class CourseInfo : ButtonInfo
    {
        public Text Name;

		/// <summary>
		/// HideInInspector hides the field from the Inspector but Unity still serializes it.
		/// </summary>
		[HideInInspector]
        public string ID;

		[HideInInspector]
        public string Description;

		[HideInInspector]
        public Exercise[] Exercises;
		
        /// <summary>
        /// This reads the Text component directly, so accessing Info throws if Name is unassigned.
        /// </summary>
        public override string Info { get { return (Name).text; } }
        public override string ExtendedInfo { get { return (Description); } }
    }

    // Repositorio de la información de ejercicios.
    [Serializable]
    public class ExerciseInfo : ButtonInfo
    {
        public string ID;
        public Text Name;
        public string Description;
        public Image Type;
        public Image NoPassedCalification;
        public Image PassedCalification;

        public override string Info { get { return (Name).text; } }
        public override string ExtendedInfo { get { return (Description); } }
    }
}
