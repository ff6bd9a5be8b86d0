/*
 * One serialized coin path point, a Vector3 exposed read-only.
 */
using System;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    [Serializable]
    public class CoinPathElement
    {
        [SerializeField] private Vector3 localPosition;

        public Vector3 LocalPosition { get => localPosition; }
    }
}
