/*
 * Catches the thrown cat and can move on its own. When the cat's collider enters the trigger while
 * Core.Player.isBallThrown is set, the basket reports the score to Core.Game, and a star box also
 * spawns coin bursts, once. BasketSpawner sets the motion through SetMovement. Update then slides
 * the basket along x or y and reverses at the ends of the range, and zero speed leaves it still.
 * The sprite follows the current basket skin through GamestateController.OnBasketChanged, joined
 * in Start and left in OnDestroy, and Drop removes the basket together with each of its coins that
 * still exists.
 */
using H.Games.Slings.CoreModules;
using H.Games.Slings.Environment;
using H.Games.Slings.Player;
using H.Games.Slings.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    /// <summary>
    /// Catches the thrown cat and holds its coins; a moving basket goes back and forth in its range.
    /// </summary>
    public class Basket : MonoBehaviour
    {
        public bool isFirst;

        [SerializeField] private SpriteRenderer skin;
        [SerializeField] private List<Collider2D> colliders;

        private readonly List<Coin> coins = new List<Coin>();
        private bool isStarBox;
        private bool isHorizontal;
        private float speed;
        private MinMax range;

        private void Start()
        {
            GamestateController.Instance.OnBasketChanged += UpdateSkin;
            UpdateSkin();
            if (isFirst)
            {
                Core.Game.SetFirstBasket(this);
            }
        }

        private void Update()
        {
            if (speed == 0.0f) return;

            var position = transform.position;
            // Example on y with range 0 to 10, speed 20 and a 0.02 s frame: from 9.8 the step
            // gives 10.2, past Max, so speed becomes -20 and the value is clamped to 10.
            var value = (isHorizontal ? position.x : position.y) + speed * Time.deltaTime;
            if (value < range.Min || value > range.Max)
            {
                speed = -speed;
                value = Mathf.Clamp(value, range.Min, range.Max);
            }
            if (isHorizontal) position.x = value;
            else position.y = value;
            transform.position = position;
        }

        private void UpdateSkin()
        {
            skin.sprite = Core.Customisation.CurrentBasket;
        }

        public void SetMovement(bool horizontal, float newSpeed, MinMax newRange)
        {
            isHorizontal = horizontal;
            speed = newSpeed;
            range = newRange;
        }

        public void SetStarBox()
        {
            isStarBox = true;
        }

        public void SetCoin(Coin coin)
        {
            coins.Add(coin);
        }

        public void SetCoins(List<Coin> newCoins)
        {
            coins.AddRange(newCoins);
        }

        public void Drop()
        {
            // A coin collected earlier is already destroyed, and Unity's null test skips it.
            coins.ForEach(coin => { if (coin) Destroy(coin.gameObject); });
            Destroy(gameObject);
        }

        public void SetCollidersActive(bool isActive)
        {
            colliders.ForEach(c => c.enabled = isActive);
        }

        public void ResetRotation()
        {
            transform.rotation = Quaternion.identity;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.GetComponent<Cat>() || !Core.Player.isBallThrown) return;

            Core.Game.OnBasketScore(this);
            if (isStarBox)
            {
                // Cleared first so a second trigger entry cannot burst again.
                isStarBox = false;
                Core.CoinSpawner.SpawnCoinBursts(transform.position);
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.GetComponent<Cat>())
            {
                Core.Audio.PlayBoxBounce();
            }
        }

        private void OnDestroy()
        {
            GamestateController.Instance.OnBasketChanged -= UpdateSkin;
        }
    }
}
