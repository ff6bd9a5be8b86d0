/*
 * Places each new basket relative to Core.Game.CurrentBasket and gives it motion and content. The
 * x comes from the half of the gameplay bounds opposite the current basket, and the y from the
 * current height plus the vertical spawn range. A coin flip picks the axis, and the speed is the
 * score tier's factor times that axis's factor, so outside every tier the basket stands still. A
 * weighted roll then decides the coins.
 */
using H.Games.Slings.CoreModules;
using H.Games.Slings.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    /// <summary>
    /// Spawns each next basket above the current one, on the other side, by the difficulty settings.
    /// </summary>
    public class BasketSpawner : MonoBehaviour
    {
        [SerializeField] private Basket basketPrefab;
        [SerializeField] private List<CoinPathElement> coinPath;

        public Basket SpawnNext()
        {
            var difficulty = Core.Difficulty;
            var current = Core.Game.CurrentBasket.transform.position;
            var left = Core.Bounduary.LeftGameplayBound;
            var right = Core.Bounduary.RightGameplayBound;
            var middle = (left + right) / 2.0f;
            // Example with bounds -20 and 20: a current basket at x = -10 is left of the middle 0,
            // so the new x lies between 0 and 20; a basket at exactly 0 sends the new one left.
            var x = current.x < middle ? Random.Range(middle, right) : Random.Range(left, middle);
            var y = current.y + difficulty.VerticalSpawnRange.GetRandom();
            var basket = Instantiate(basketPrefab, new Vector3(x, y), Quaternion.identity);

            var isHorizontal = Random.Range(0, 2) == 0;
            var speed = GetSpeedFactor(difficulty) * (isHorizontal
                ? difficulty.HorizontalBasketsSpeedFactor : difficulty.VerticalBasketsSpeedFactor);
            // A vertical basket moves within the same band its spawn height was drawn from,
            // measured from the current basket.
            var range = isHorizontal ? new MinMax(left, right) : new MinMax(
                current.y + difficulty.VerticalSpawnRange.Min, current.y + difficulty.VerticalSpawnRange.Max);
            basket.SetMovement(isHorizontal, speed, range);

            SpawnContent(basket, difficulty.StarBoxChances, speed != 0.0f);
            return basket;
        }

        /// <summary>
        /// The factor of the tier whose points range holds the score; none outside every tier.
        /// </summary>
        private static float GetSpeedFactor(Configs.SlingsDifficultyConfig difficulty)
        {
            var score = Core.ScoreController.CurrentScore;
            // Find returns the first matching tier, so where ranges overlap the earlier tier wins.
            var tier = difficulty.SpeedTiers.Find(t => t.PointsRange.Min <= score && score <= t.PointsRange.Max);
            return tier == null ? 0.0f : tier.SpeedFactor;
        }

        /// <summary>
        /// Draws a star box, a coin, a coin path or nothing by the weights.
        /// </summary>
        private void SpawnContent(Basket basket, Configs.StarChances chances, bool isMoving)
        {
            // Example with weights 1, 2, 3 and 4: a roll of 2.5 becomes 1.5, then -0.5, so one
            // coin; a roll of 7 becomes 6, then 4, which is not below 3, so nothing.
            var roll = Random.Range(0.0f, chances.StarBoxChance + chances.StarChance +
                chances.StarPathChance + chances.NoStarsChance);
            if ((roll -= chances.StarBoxChance) < 0.0f)
            {
                basket.SetStarBox();
            }
            else if ((roll -= chances.StarChance) < 0.0f)
            {
                Core.CoinSpawner.SpawnCoinAboveBasket(basket);
            }
            else if (roll < chances.StarPathChance)
            {
                Core.CoinSpawner.SpawnCoinPath(basket, coinPath, isMoving);
            }
        }
    }
}
