/// <summary>
/// Something that offers a count for a counter badge.
/// </summary>
public interface ICounterProvider
{
    IObservableVariable<int> count { get; }
}
