using System.Collections;
using UnityEngine;

/// <summary>
/// Utilisé pour recuperer la valeur a la fin d'une coroutine
/// </summary>
public class CoroutineWithData
{
    /// <summary>
    /// Runs the wrapped enumerator and keeps its last yielded value in result, which can be read
    /// once the coroutine is done.
    /// </summary>
    public Coroutine coroutine { get; private set; }
    public object result;
    IEnumerator target;

    public CoroutineWithData(MonoBehaviour owner, IEnumerator target)
    {
        this.target = target;
        this.coroutine = owner.StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        // Each yielded value is passed on to Unity, so yielded waits are still honoured by the
        // wrapper.
        while (target.MoveNext())
        {
            result = target.Current;
            yield return result;
        }
    }
}
