/*
 * Extension methods that call every handler of an Action taking up to two arguments, all through
 * one shared loop over the delegate's invocation list.
 */
using System;
using UnityEngine;

namespace Game.ElroTec.Scripts.Common
{
    public static class ActionExtensions
    {
        public static void SafeInvoke(this Action action, bool logExceptions = false)
        {
            // Each overload wraps its arguments in a lambda that casts the single handler back to
            // its own delegate type.
            Invoke(action, handler => ((Action) handler)(), logExceptions);
        }

        public static void SafeInvoke<T>(this Action<T> action, T arg, bool logExceptions = false)
        {
            Invoke(action, handler => ((Action<T>) handler)(arg), logExceptions);
        }

        public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2, bool logExceptions = false)
        {
            Invoke(action, handler => ((Action<T1, T2>) handler)(arg1, arg2), logExceptions);
        }

        /// <summary>
        /// A null action is skipped; with logExceptions a failing handler is logged and the
        /// remaining handlers still run.
        /// </summary>
        private static void Invoke(Delegate action, Action<Delegate> call, bool logExceptions)
        {
            if (action == null)
            {
                return;
            }

            foreach (var handler in action.GetInvocationList())
            {
                try
                {
                    // Without logExceptions the filter is false, so the exception leaves
                    // SafeInvoke and later handlers are skipped. With three handlers and the
                    // second throwing, the third never runs.
                    call(handler);
                }
                catch (Exception exception) when (logExceptions)
                {
                    Debug.LogError(exception);
                }
            }
        }
    }
}
