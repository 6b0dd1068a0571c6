using System;
using System.Collections.Generic;

/// <summary>
/// A value that raises Updated when it changes.
/// </summary>
[Serializable]
public class ObservableVariable<T> : IObservableVariable<T>
{
    [field: NonSerialized]
    public event Action Updated;

    T m_value;

    public T Value {
        get { return m_value; }
        set {
            if (EqualityComparer<T>.Default.Equals(m_value, value)) return;
            m_value = value;
            if (Updated != null) Updated();
        }
    }
}
