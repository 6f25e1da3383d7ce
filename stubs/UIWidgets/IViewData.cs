// Stand-in for UIWidgets' IViewData: a list item component that shows one data item.
namespace UIWidgets
{
    public interface IViewData<T>
    {
        void SetData(T item);
    }
}
