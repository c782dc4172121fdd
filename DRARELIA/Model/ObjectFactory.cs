/*
 * Keeps at most one instance per type in a static dictionary; AddSingleton builds T with its
 * parameterless constructor only on the first call for that T.
 */
using System;
using System.Collections.Generic;

namespace DRARELIA.Model
{
    /// <summary>
    /// Keeps one instance of each registered type.
    /// </summary>
    public static class ObjectFactory
    {
        private static readonly Dictionary<Type, object> Singletons = new Dictionary<Type, object>();

        public static void AddSingleton<T>() where T : new()
        {
            if (!Singletons.ContainsKey(typeof(T)))
            {
                Singletons[typeof(T)] = new T();
            }
        }
    }
}
