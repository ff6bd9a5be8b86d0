/*
 * A serializable float pair with read-only Min and Max. GetRandom uses Unity's float Random.Range,
 * which can return either end.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace H.Games.Slings.Utilities
{
    [Serializable]
    public struct MinMax
    {
        [SerializeField] private float min;
        [SerializeField] private float max;

        public MinMax(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        public float Min { get => min; }
        public float Max { get => max; }

        public float GetRandom()
        {
            return Random.Range(min, max);
        }
    }
}
