/*
 * Shares one service instance per type through a static map that Register fills and GetService
 * reads.
 */
using System;
using System.Collections.Generic;

namespace QuavoVan
{
    public static class ArenaServiceLocator
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            // A second Register with the same T replaces the first instance.
            services[typeof(T)] = service;
        }

        public static T GetService<T>()
        {
            return services.TryGetValue(typeof(T), out var service) ? (T)service : default;
        }
    }
}
