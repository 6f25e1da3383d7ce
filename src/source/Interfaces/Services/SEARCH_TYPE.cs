namespace TellaDor.ContextData
{
	/// <summary>
	/// Where ILocalizationService.Search looks for the expression: in the keys or in the localized texts.
	/// </summary>
	public enum SEARCH_TYPE
	{
		KEY = 0,
		VALUE = 1
	}
}
