/*
 * List and GameObject helpers. GetRandom picks a uniform index with Unity's integer Random.Range,
 * which excludes its upper bound, so an empty list throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Utilities
{
    public static class Extensions
    {
        public static T GetRandom<T>(this List<T> list)
        {
            return list[Random.Range(0, list.Count)];
        }

        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component ? component : gameObject.AddComponent<T>();
        }
    }
}
