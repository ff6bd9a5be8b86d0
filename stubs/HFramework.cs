// Stand-in for the host platform's HFramework: run state, best score, sounds, pause, the
// soft-currency economy, cosmetic items and configs, all kept in memory. Host-only members are marked.
using System;
using System.Collections.Generic;
using System.IO;
using HFramework.Config;
using UnityEngine;

namespace HFramework.API
{
    public static class HApi
    {
        public static GameplayApi Gameplay { get; private set; } = new GameplayApi();
        public static EconomyApi Economy { get; private set; } = new EconomyApi();
        public static UtilsApi Utils { get; private set; } = new UtilsApi();

        /// <summary>
        /// Host: a new session that keeps nothing of the last.
        /// </summary>
        public static void Reset()
        {
            Gameplay = new GameplayApi();
            Economy = new EconomyApi();
            Utils = new UtilsApi();
        }
    }

    public class GameplayApi
    {
        private long score;
        private long bestScore;

        public event Action OnGameContinue;
        public event Action<bool> OnGamePaused;

        public bool IsPaused { get; private set; }

        public AudioSource PlaySfx(AudioClip clip)
        {
            var source = new GameObject("Sfx").AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            return source;
        }

        public void StartGame()
        {
            score = 0;
        }

        public void SetScore(long value)
        {
            score = value;
        }

        public long GetBestScore() => bestScore;

        /// <summary>
        /// Keeps the best score and pauses until the player continues.
        /// </summary>
        public void LoseGame()
        {
            bestScore = Math.Max(bestScore, score);
            Pause(true);
        }

        /// <summary>
        /// Host: the player takes the continue offer.
        /// </summary>
        public void Continue()
        {
            OnGameContinue?.Invoke();
            Pause(false);
        }

        /// <summary>
        /// Host: the pause screen is shown or hidden.
        /// </summary>
        public void Pause(bool isPaused)
        {
            IsPaused = isPaused;
            OnGamePaused?.Invoke(isPaused);
        }
    }

    public class EconomyApi
    {
        private long softCurrency;

        public event Action<CustomizationID> OnCustomizationItemActivated;

        public long GetSoftCurrency() => softCurrency;

        public void AddSoftCurrency(long amount)
        {
            softCurrency += amount;
        }

        public bool TryRemoveSoftCurrency(long amount)
        {
            if (amount > softCurrency) return false;
            softCurrency -= amount;
            return true;
        }

        /// <summary>
        /// Host: the player activates an item in the shop.
        /// </summary>
        public void ActivateItem(CustomizationID identifier)
        {
            OnCustomizationItemActivated?.Invoke(identifier);
        }
    }

    public class UtilsApi
    {
        private readonly Dictionary<Type, AbstractConfig> configs = new Dictionary<Type, AbstractConfig>();

        /// <summary>
        /// Reads T's settings file, T's name with .json, from the program's folder once.
        /// </summary>
        public T GetConfig<T>() where T : AbstractConfig
        {
            if (!configs.TryGetValue(typeof(T), out var config))
            {
                config = ScriptableObject.CreateInstance<T>();
                var path = Directory.GetFiles(AppContext.BaseDirectory, typeof(T).Name + ".json", SearchOption.AllDirectories)[0];
                JsonUtility.FromJsonOverwrite(File.ReadAllText(path), config);
                configs[typeof(T)] = config;
            }
            return (T)config;
        }
    }

    public struct CustomizationID
    {
        public string categoryID;
        public string itemID;
    }
}

namespace HFramework.Config
{
    public abstract class AbstractConfig : ScriptableObject
    {
    }
}
