using System;

/// <summary>
/// A value that tells its listeners when it is updated.
/// </summary>
public interface IObservableVariable<T>
{
    T Value { get; }
    event Action Updated;
}
