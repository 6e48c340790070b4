// Stand-in for Unity's script message dispatch: finds Awake/Update/OnTriggerEnter... by name (private too) and calls it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal static class MessageDispatcher
    {
        private const BindingFlags DeclaredInstance =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly object Gate = new object();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> Cache =
            new Dictionary<(Type, string, Type), MethodInfo>();

        // Calls a parameterless message; an exception is logged as Unity does and the caller goes on.
        public static void Send(MonoBehaviour target, string message)
        {
            MethodInfo method = Find(target.GetType(), message, null);
            if (method != null)
            {
                Call(target, method, null);
            }
        }

        // Calls a one-argument message (or its parameterless form when that is what the class declares).
        public static void Send(MonoBehaviour target, string message, object argument)
        {
            Type argumentType = argument != null ? argument.GetType() : typeof(object);
            MethodInfo method = Find(target.GetType(), message, argumentType);
            if (method == null)
            {
                return;
            }
            Call(target, method, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        private static void Call(MonoBehaviour target, MethodInfo method, object[] arguments)
        {
            try
            {
                // The return value is dropped, so a message declared to return IEnumerator, such
                // as a coroutine Start, runs none of its body; Unity starts such a message as a
                // coroutine.
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
            }
        }

        // The most derived class declaring the message wins, as in Unity.
        private static MethodInfo Find(Type type, string message, Type argumentType)
        {
            var key = (type, message, argumentType);
            lock (Gate)
            {
                if (Cache.TryGetValue(key, out MethodInfo cached))
                {
                    return cached;
                }
            }
            MethodInfo found = null;
            for (Type current = type; found == null && current != null && current != typeof(MonoBehaviour);
                current = current.BaseType)
            {
                MethodInfo withoutArgument = null;
                foreach (MethodInfo method in current.GetMethods(DeclaredInstance))
                {
                    if (method.Name != message || method.IsAbstract || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 0)
                    {
                        withoutArgument = method;
                    }
                    else if (argumentType != null && parameters.Length == 1
                        && parameters[0].ParameterType.IsAssignableFrom(argumentType))
                    {
                        found = method;
                    }
                }
                if (found == null)
                {
                    found = withoutArgument;
                }
            }
            lock (Gate)
            {
                Cache[key] = found;
            }
            return found;
        }
    }
}
