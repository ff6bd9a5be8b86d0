// Stand-in for the host platform's HFramework: run state, best score, sounds, pause, soft currency,
// cosmetic items and configs, in memory. Reset, IsPaused, Continue, Pause and ActivateItem are the host's.
using System;
using System.Collections.Generic;
using System.IO;
using HFramework.Config;
using UnityEngine;

namespace HFramework.API
{
    public static class HApi
    {
        public static GameplayApi Gameplay { get; private set; }
        public static EconomyApi Economy { get; private set; }
        public static UtilsApi Utils { get; private set; }

        public static void Reset() => (Gameplay, Economy, Utils) = (new GameplayApi(), new EconomyApi(), new UtilsApi());
    }

    public class GameplayApi
    {
        private long score, bestScore;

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

        public void StartGame() => score = 0;
        public void SetScore(long value) => score = value;
        public long GetBestScore() => bestScore;

        public void LoseGame()
        {
            bestScore = Math.Max(bestScore, score);
            Pause(true);
        }

        public void Continue()
        {
            OnGameContinue?.Invoke();
            Pause(false);
        }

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
        public void AddSoftCurrency(long amount) => softCurrency += amount;

        public bool TryRemoveSoftCurrency(long amount)
        {
            if (amount > softCurrency) return false;
            softCurrency -= amount;
            return true;
        }

        public void ActivateItem(CustomizationID identifier) => OnCustomizationItemActivated?.Invoke(identifier);
    }

    public class UtilsApi
    {
        private readonly Dictionary<Type, AbstractConfig> configs = new Dictionary<Type, AbstractConfig>();

        // Reads the settings file named after T from the program's folder, once.
        public T GetConfig<T>() where T : AbstractConfig
        {
            if (!configs.TryGetValue(typeof(T), out var config))
            {
                configs[typeof(T)] = config = ScriptableObject.CreateInstance<T>();
                var path = Directory.GetFiles(AppContext.BaseDirectory, typeof(T).Name + ".json", SearchOption.AllDirectories)[0];
                JsonUtility.FromJsonOverwrite(File.ReadAllText(path), config);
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
    public abstract class AbstractConfig : ScriptableObject { }
}
