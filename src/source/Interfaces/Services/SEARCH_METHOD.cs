namespace TellaDor.ContextData
{
	/// <summary>
	/// How ILocalizationService.Search matches the expression against a key or text.
	/// </summary>
	public enum SEARCH_METHOD
	{
		CONTAINS = 0,
		STARTS_WITH = 1,
		ENDS_WITH = 2,
		EXACT = 3
	}
}
