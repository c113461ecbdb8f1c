// Stand-in for Unity's events: Invoke calls the listeners added.
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

public class UnityEvent
{
    private readonly List<UnityAction> listeners = new();

    public void AddListener(UnityAction call) => listeners.Add(call);

    public void Invoke()
    {
        foreach (var listener in listeners.ToArray()) listener();
    }
}
