/*
 * Creates coin instances from one prefab and places them in three ways. It can put a single coin
 * above a basket, tilted with it, or put a set of coins at local offsets from a basket. It can
 * also spread radial bursts of coins around a world position, which tween outward and are handed a
 * random collect delay. Every coin goes through SpawnCoin, which instantiates with no rotation and
 * then parents. Burst layouts come from GetPointsOnCircle, which spaces points evenly over an arc
 * centred on straight up.
 */
using DG.Tweening;
using H.Games.Slings.Environment;
using H.Games.Slings.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    public class CoinSpawner : MonoBehaviour
    {
        [SerializeField] private Coin coinPrefab;

        [SerializeField] private float coinHeight;
        [SerializeField] private List<CoinBurstData> burstsData;

        [SerializeField] private MinMax burstCollectDelay = new MinMax(1.0f, 1.2f);

        public void SpawnCoinAboveBasket(Basket basket)
        {
            var position = basket.transform.position + 
                Vector3.up * coinHeight;

            var coin = SpawnCoin(position, basket.transform);
            // Swings the coin around the basket's centre by the basket's z angle, so a basket
            // tilted 30° gets its coin 30° off vertical at the same distance coinHeight.
            coin.transform.RotateAround(basket.transform.position, 
                Vector3.forward, basket.transform.rotation.eulerAngles.z);
            basket.SetCoin(coin);
        }

        public void SpawnCoinPath(Basket basket, List<CoinPathElement> coinPath, bool moveWithBasket)
        {
            var spawned = new List<Coin>();
            for (int i = 0; i < coinPath.Count; i++)
            {
                var coin = SpawnCoin(basket.transform.position, basket.transform);
                // Set after parenting, so the path offset is taken in the basket's local space and
                // follows its rotation and scale.
                coin.transform.localPosition = coinPath[i].LocalPosition;
                if(!moveWithBasket)
                {
                    // SetParent with one argument keeps the world position, so the coin stays
                    // where it was placed but no longer follows the basket.
                    coin.transform.SetParent(null);
                }
                spawned.Add(coin);
            }
            basket.SetCoins(spawned);
        }

        public Coin SpawnCoin(Vector3 position, Transform parent = null)
        {
            // The prefab is created at the world position first; parenting afterwards keeps that
            // position, and a null parent leaves the coin at the scene root.
            var coin = Instantiate(coinPrefab, position, Quaternion.identity);
            coin.transform.SetParent(parent);

            return coin;
        }

        public void SpawnCoinBursts(Vector3 position)
        {
            for (int i = 0; i < burstsData.Count; i++)
            {
                var burst = burstsData[i];
                var points = GetPointsOnCircle(burst.BurstCount, burst.BurstAngle, burst.BurstRadius);
                SpawnCoinBurst(position, points);
            }
        }

        private void SpawnCoinBurst(Vector3 position, Vector3[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                var coin = SpawnCoin(position);
                // Each burst coin gets a delay drawn from burstCollectDelay (1.0 to 1.2 by
                // default). Its move to the circle point lasts 0.2 s and starts after a random 0
                // to 0.3 s.
                coin.Collect(burstCollectDelay.GetRandom());
                coin.transform.DOMove(position + points[i], 0.2f)
                    .SetDelay(Random.Range(0.0f, 0.3f));
            }
        }

        private static Vector3[] GetPointsOnCircle(int count, float angleRange, float radius)
        {
            var points = new Vector3[count];
            var step = angleRange / count;
            // Centres the arc on 90° (up) and shifts by half a step, so points sit in the middle
            // of equal slices. With count 4 and range 180, step is 45 and the angles are 22.5,
            // 67.5, 112.5 and 157.5. With count 0 the loop never runs and an empty array is
            // returned.
            var startAngle = 90.0f - (angleRange / 2.0f) + (step / 2.0f);

            for (int i = 0; i < count; i++)
            {
                points[i] = GetPointOnCircle(startAngle + step * i, radius);
            }
            return points;
        }

        private static Vector3 GetPointOnCircle(float angle, float radius)
        {
            // Angle is in degrees, with 0 pointing along +x and 90 along +y; z stays 0, so points
            // lie in the 2D play plane.
            return new Vector3(radius * Mathf.Cos(angle * Mathf.Deg2Rad), 
                radius * Mathf.Sin(angle * Mathf.Deg2Rad));
        }
    }
}
