using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
	/// <summary>
	/// A category of the exercise parameters (ExerciseParam.Category: the scene, the vehicle, the practice...) and the
	/// icon that the parameter screens show for it.
	/// </summary>
	[Serializable]
	public class ParamCategory
	{
		[XmlAttribute("id")]
		public string Id { get; set; }

		[XmlAttribute("icon")]
		public string Icon { get; set; }
	}
}
