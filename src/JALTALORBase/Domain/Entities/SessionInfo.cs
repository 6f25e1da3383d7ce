/*
 * Holds one session's descriptive fields as strings, set only in a constructor; RowIndex is the
 * one property that can change afterwards.
 */
namespace TellaDor.Common.ScenarioCommon
{
	public class SessionInfo
	{
		public string SessionId { get; private set; }
		public string Date { get; private set; }		
		public string Hour { get; private set; }
		public string StudentName { get; private set; }		
		public string Scenery { get; private set; }		
		public string Vehicle { get; private set; }

		public int RowIndex { get; set; }

		public const string EmptyValue = "-";
		
		/// <summary>
		/// The parameterless form puts "-" in every text field and, through the five-argument
		/// constructor, leaves SessionId as an empty string.
		/// </summary>
		public SessionInfo() : this(EmptyValue, EmptyValue, EmptyValue, EmptyValue, EmptyValue) { }

		public SessionInfo(string date, string hour, string studentName, string scenery, string vehicle)
		{
			SessionId = string.Empty;
			Date = date;
			Hour = hour;
			StudentName = studentName;
			Vehicle = vehicle;
			Scenery = scenery;
		}

		public SessionInfo(string sid, string date, string hour, string studentName, string scenery, string vehicle)
		{
			SessionId = sid;
			Date = date;
			Hour = hour;
			StudentName = studentName;
			Vehicle = vehicle;
			Scenery = scenery;
		}
	}
}
