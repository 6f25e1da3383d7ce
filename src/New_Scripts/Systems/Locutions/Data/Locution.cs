/*
 * Holds one speech entry as an alias and its text, both written as XML attributes by
 * XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor.Services.Locutions
{
	[Serializable]
	public class Locution
	{
		[XmlAttribute("alias")]
		public string Alias { get; set; }

		[XmlAttribute("text")]
		public string Text { get; set; }

		public Locution(string alias, string text)
		{
			Alias = alias;
			Text = text;
		}
	}
}
