// Stand-in for the Odin Inspector / Sirenix utilities: serialized base classes and the ForEach extension.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    /// <summary>A data asset whose fields the inspector add-on serializes (here: a plain ScriptableObject).</summary>
    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }

    /// <summary>A behaviour whose fields the inspector add-on serializes (here: a plain MonoBehaviour).</summary>
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        /// <summary>Runs action on every element now, in order, and returns the source.</summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
            return source;
        }
    }
}
