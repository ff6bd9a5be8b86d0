using UnityEngine;

namespace H.Games.Slings.Utilities
{
    /// <summary>
    /// Scene singleton: the last woken instance is Instance.
    /// </summary>
    public class SlingsSingleton<T> : MonoBehaviour where T : SlingsSingleton<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = (T)this;
        }
    }
}
