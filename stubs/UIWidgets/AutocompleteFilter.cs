// Stand-in for UIWidgets' AutocompleteFilter: whether autocomplete options must start with or just contain the input.
namespace UIWidgets
{
    public enum AutocompleteFilter
    {
        Startswith = 0,
        Contains = 1,
    }
}
