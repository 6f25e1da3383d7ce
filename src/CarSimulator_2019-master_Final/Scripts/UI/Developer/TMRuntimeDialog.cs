using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager
{
	/// <summary>
	/// Dialog of the Training Manager editor that shows the result of validating a script of an item
	/// (the MojoSharp parse errors, one a line, or that the script is valid).
	/// </summary>
	public class TMRuntimeDialog : MonoBehaviour
	{
		public GameObject DialogPanel;
		public Text MessagesText;
		public string ValidScriptMessage = "OK";

		public void ShowValidationMessages(List<string> errors)
		{
			if (ObjectUtil.IsNotNull(MessagesText))
			{
				MessagesText.text = (errors == null || errors.Count == 0) ? ValidScriptMessage : string.Join("\n", errors);
			}
			if (ObjectUtil.IsNotNull(DialogPanel))
			{
				DialogPanel.SetActive(true);
			}
		}

		public void Close()
		{
			if (ObjectUtil.IsNotNull(DialogPanel))
			{
				DialogPanel.SetActive(false);
			}
		}
	}
}
