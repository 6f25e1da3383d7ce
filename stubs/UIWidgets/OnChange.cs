// Stand-in for UIWidgets' OnChange delegate: the handler of ObservableList change events.
namespace UIWidgets
{
    public delegate void OnChange();
}
