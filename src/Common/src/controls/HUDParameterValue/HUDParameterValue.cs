/*
 * A serializable HUD parameter value that keeps its value in its own backing field and adds an
 * optional literal and description.
 */
using System;

namespace TellaDor.HUD
{
	[Serializable]
	public class HUDParameterValue : BasicParameterValue
	{
		public string literal;
		public string description;

		protected string m_value;
		public override string value
		{
			get{ return m_value; }
			set{ m_value = value; }
		}

		public HUDParameterValue(int bId, string value) : base(bId, value) { }

		public HUDParameterValue(int bId, string literal, string description, string value) : base(bId, value)
		{
			this.literal = literal;
			this.description = description;
		}
	}
}
