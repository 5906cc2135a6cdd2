/*
 * Extension methods that run an action, with or without one argument, after a delay in seconds by
 * starting a coroutine on the given MonoBehaviour. The returned Coroutine can be passed to
 * StopCoroutine to cancel it.
 */
#region __ USINGS __
using System;
using System.Collections;
using UnityEngine;
#endregion // USINGS
public static class MonoBeheviourExtensions
{
    public static Coroutine Invoke(this MonoBehaviour monoBehaviour, System.Action action, float time)
    {
        return monoBehaviour.StartCoroutine(InvokeImpl(action, time));
    }

    private static IEnumerator InvokeImpl(System.Action action, float time)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    public static Coroutine Invoke<T>(this MonoBehaviour monoBehaviour, System.Action<T> action, float time, T arg)
    {
        return monoBehaviour.StartCoroutine(InvokeImpl<T>(action, time, arg));
    }

    private static IEnumerator InvokeImpl<T>(System.Action<T> action, float time, T arg)
    {
        yield return new WaitForSeconds(time);
        action(arg);
    }
}
