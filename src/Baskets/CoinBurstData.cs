/*
 * Serialized settings for one coin burst: a coin count, an angle and a radius, exposed through
 * getters only.
 */
using System;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    [Serializable]
    public class CoinBurstData
    {
        [SerializeField] private int burstCount;
        [SerializeField] private float burstAngle;
        [SerializeField] private float burstRadius;

        public int BurstCount { get => burstCount; }
        public float BurstAngle { get => burstAngle; }
        public float BurstRadius { get => burstRadius; }
    }
}
