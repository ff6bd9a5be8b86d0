/*
 * A serialized asset holding the save data and one sprite list per cosmetic category. Each Current
 * property finds the sprite whose name equals the save data's current id for that category.
 */
using H.Games.Slings.Configs;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Customisation
{
    /// <summary>
    /// The save data and a sprite per item of each category, named by item id.
    /// </summary>
    [CreateAssetMenu(fileName = "SlingsCustomisation.asset", menuName = "Slings/SlingsCustomisation")]
    public class SlingsCustomisation : ScriptableObject
    {
        [SerializeField] private SlingsSaveData saveData;
        [SerializeField] private List<Sprite> backgrounds;
        [SerializeField] private List<Sprite> baskets;
        [SerializeField] private List<Sprite> skins;

        public SlingsSaveData SaveData { get => saveData; }
        /// <summary>
        /// Find returns null when no sprite name matches, and callers such as Basket then assign
        /// that null.
        /// </summary>
        public Sprite CurrentBackground => backgrounds.Find(s => s.name == saveData.GetCurrentBackground);
        public Sprite CurrentBasket => baskets.Find(s => s.name == saveData.GetCurrentBasket);
        public Sprite CurrentSkin => skins.Find(s => s.name == saveData.GetCurrentSkin);
    }
}
