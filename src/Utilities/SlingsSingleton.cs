/*
 * Each Awake stores itself in the static Instance, so the last instance of a type to wake wins.
 */
using UnityEngine;

namespace H.Games.Slings.Utilities
{
    public class SlingsSingleton<T> : MonoBehaviour where T : SlingsSingleton<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = (T)this;
        }
    }
}
