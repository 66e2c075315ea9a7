/// <summary>
/// A list item view that shows one data entry; index is the entry's position in the list.
/// </summary>
public interface IBindable<T>
{
    void bind(T data, int index);
}
