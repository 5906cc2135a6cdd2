/*
 * Extension methods that call an Action of zero to three arguments only when the delegate is not
 * null, so event raisers need no null check when nobody has subscribed.
 */
#region __ USINGS __
using System;
using UnityEngine;
#endregion // USINGS

public static class DelegateExtensions
{
    public static void SafeInvoke(this Action _this)
    {
        // A null delegate means no subscribers, and the call is then skipped silently.
        if (_this != null)
        {
            _this();
        }
    }

    public static void SafeInvoke<T>(this Action<T> _this, T param0)
    {
        if (_this != null)
        {
            _this(param0);
        }
    }

    public static void SafeInvoke<T1, T2>(this Action<T1, T2> _this, T1 param0, T2 param1)
    {
        if (_this != null)
        {
            _this(param0, param1);
        }
    }
    public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> _this, T1 param0, T2 param1, T3 param2)
    {
        if (_this != null)
        {
            _this(param0, param1, param2);
        }
    }
}
