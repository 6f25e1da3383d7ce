using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// Saves the layout of the open windows (opened again at the next start) and what each open window saves of its
	/// own, under the file name typed here.
	/// </summary>
	public class SaveWindow : BaseWindow
	{
		private PerformanceDebuggerManager manager;
		private string fileName = "PerformanceDebugger";

		protected override Vector2 WindowSize()
		{
			return new Vector2(220, 300);
		}

		protected override void DoStart()
		{
			manager = GetComponentInParent<PerformanceDebuggerManager>();
		}

		protected override void PrintWindow()
		{
			if (GUILayout.Button("Save layout"))
			{
				manager.SaveLayout();
			}

			fileName = GUILayout.TextField(fileName);
			foreach (var id in WindowsID.AllIds())
			{
				if (id != WindowsID.Id.Save && manager.IsOpen(id) && GUILayout.Button("Save " + id))
				{
					manager.Save(id, fileName);
				}
			}
		}
	}
}
