/*
 * Keeps the ids of the chosen background, basket and skin in a ScriptableObject, each starting as
 * "1". It has setters that overwrite the ids and a method that packs them into a category-to-list
 * dictionary. The category names used as keys are fixed constants exposed through read-only
 * properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Configs
{
    [Serializable]
    [CreateAssetMenu(fileName = "SlingsGameSave.asset", menuName = "Slings/SlingsGameSave")]
    public class SlingsSaveData : ScriptableObject
    {
        private const string BACKGROUNDS_CATEGORY = "Backgrounds";
        private const string BASKETS_CATEGORY = "Baskets";
        private const string SKIN_CATEGORY = "Skins";

        [SerializeField] private string currentBackground = "1";
        [SerializeField] private string currentBasket = "1";
        [SerializeField] private string currentSkin = "1";

        public string BackgroundsCategory { get => BACKGROUNDS_CATEGORY; }
        public string BasketsCategory { get => BASKETS_CATEGORY; }
        public string SkinCategory { get => SKIN_CATEGORY; }

        public string GetCurrentBasket { get => currentBasket; }
        public string GetCurrentBackground { get => currentBackground; }
        public string GetCurrentSkin { get => currentSkin; }

        /// <summary>
        /// No validation: any string, null included, replaces the stored id.
        /// </summary>
        public void SetCurrentBackground(string itemId)
        {
            currentBackground = itemId;
        }

        public void SetCurrentBasket(string itemId)
        {
            currentBasket = itemId;
        }

        public void SetCurrentSkin(string itemId)
        {
            currentSkin = itemId;
        }

        public Dictionary<string, List<string>> GetSelectedVanityItems()
        {
            // A new dictionary with fresh one-element lists is built on each call, so callers can
            // change the result without touching the stored ids.
            return new Dictionary<string, List<string>>
        {
            {BACKGROUNDS_CATEGORY, new List<string> {currentBackground} },
            {BASKETS_CATEGORY, new List<string> {currentBasket} },
            {SKIN_CATEGORY, new List<string> {currentSkin} }
        };
        }
    }
}
