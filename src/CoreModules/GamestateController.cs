/*
 * Acts as a singleton that wraps HApi economy and best-score calls, and routes customization-item
 * activations. On activation the item id is stored in the save data under its category, and the
 * matching UnityAction is invoked. BackgroundController listens to OnBackgroundChanged to swap its
 * sprite. The handler is attached in Start and detached in OnDestroy, except during application
 * quit.
 */
using H.Games.Slings.Utilities;
using HFramework.API;
using System;
using UnityEngine.Events;

namespace H.Games.Slings.CoreModules
{
    public class GamestateController : SlingsSingleton<GamestateController>
    {
        public const string BACKGROUNDS_CATEGORY = "Backgrounds";
        public const string BASKETS_CATEGORY = "Baskets";
        public const string CATS_CATEGORY = "Cats";

        public UnityAction OnBackgroundChanged;
        public UnityAction OnBasketChanged;
        public UnityAction OnSkinChanged;

        void Start()
        {
            HApi.Economy.OnCustomizationItemActivated += OnChooseItem;
        }

        public long GetSoftCurrency()
        {
            return HApi.Economy.GetSoftCurrency();
        }

        /// <summary>
        /// Passes the amount straight to HApi and reports success in every case.
        /// </summary>
        public bool TryAddSoftCurrency(int amount)
        {
            HApi.Economy.AddSoftCurrency(amount);
            return true;
        }

        public bool TryConsumeSoftCurrency(int amount)
        {
            return HApi.Economy.TryRemoveSoftCurrency(amount);
        }

        public bool IsBestScore(long score)
        {
            // Strictly greater, so a score equal to the stored best is not a new best.
            return score > HApi.Gameplay.GetBestScore();
        }

        public long GetBestScore()
        {
            return HApi.Gameplay.GetBestScore();
        }

        /// <summary>
        /// Only the three category constants are handled; any other category throws with both the
        /// category and item ids in the message.
        /// </summary>
        private void OnChooseItem(CustomizationID identifier)
        {
            var saveData = Core.Customisation.SaveData;
            if (identifier.categoryID == BACKGROUNDS_CATEGORY)
            {
                saveData.SetCurrentBackground(identifier.itemID);
                OnBackgroundChanged.Invoke();
            }
            else if (identifier.categoryID == BASKETS_CATEGORY)
            {
                saveData.SetCurrentBasket(identifier.itemID);
                OnBasketChanged.Invoke();
            }
            else if (identifier.categoryID == CATS_CATEGORY)
            {
                saveData.SetCurrentSkin(identifier.itemID);
                OnSkinChanged.Invoke();
            }

            else
                throw new Exception($"Wrong category ({identifier.categoryID}) or item ID ({identifier.itemID}).");
        }

        private bool isQuitting = false;

        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        /// <summary>
        /// Outside of quitting, detaches from HApi and clears all three actions so their listeners
        /// are released with this object.
        /// </summary>
        private void OnDestroy()
        {
            if (isQuitting)
                return;

            HApi.Economy.OnCustomizationItemActivated -= OnChooseItem;
            OnBackgroundChanged = null;
            OnBasketChanged = null;
            OnSkinChanged = null;
        }
    }
}
