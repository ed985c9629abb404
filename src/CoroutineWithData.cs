using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an enumerator as a coroutine of its owner; a caller waits for its end by yielding
/// coroutine.
/// </summary>
public class CoroutineWithData
{
    public Coroutine coroutine;

    public CoroutineWithData(MonoBehaviour owner, IEnumerator target)
    {
        coroutine = owner.StartCoroutine(target);
    }
}
