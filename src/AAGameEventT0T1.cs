/*
 * ScriptableObject event channel whose Raise forwards both arguments to every Action subscriber,
 * or does nothing when there are none.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "New Game Event", menuName = "AA/Create Event SO/Game Event T")]
public class AAGameEventT0T1<T0, T1> : ScriptableObject
{
    public event Action<T0, T1> Action;

    public void Raise(T0 t0, T1 t1)
    {
        Action?.Invoke(t0, t1);
    }
}
