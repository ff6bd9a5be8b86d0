/*
 * Holds designer-set difficulty values as a config asset. These are speed tiers keyed by point
 * ranges, the basket vertical spawn range and speed factors, trajectory dot settings, and star
 * chances. Core.Difficulty fetches it through HApi.Utils.GetConfig. Everything is exposed through
 * getters only, but lists and nested objects are returned as the stored instances.
 */
using H.Games.Slings.Utilities;
using HFramework.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Configs
{
    [Serializable]
    [CreateAssetMenu(fileName = "SlingsDifficultyConfig.asset", menuName = "Slings/SlingsDifficultyConfig")]
    public class SlingsDifficultyConfig : AbstractConfig
    {
        /// <summary>
        /// Each tier pairs a range of points with a speed factor; nothing here orders the tiers or
        /// checks that ranges do not overlap.
        /// </summary>
        [SerializeField] private List<MovingBoxSpeedTier> speedTiers = new List<MovingBoxSpeedTier>();
        [Header("Baskets")]
        [SerializeField] private MinMax verticalSpawnRange;

        [SerializeField] private float horizontalBasketsSpeedFactor;
        [SerializeField] private float verticalBasketsSpeedFactor;

        [Space]
        [Header("Trajectory")]
        [SerializeField] private int trajectoryDotsCount;

        [SerializeField] private float trajectoryDotsStep;
        [SerializeField] private float trajectoryOriginStep;

        [Header("Stars")]
        [SerializeField] private StarChances starChances;

        public MinMax VerticalSpawnRange { get => verticalSpawnRange; }
        public float HorizontalBasketsSpeedFactor { get => horizontalBasketsSpeedFactor; }
        public float VerticalBasketsSpeedFactor { get => verticalBasketsSpeedFactor; }
        /// <summary>
        /// Returns the stored list itself, so a caller that edits it changes the asset's data.
        /// </summary>
        public List<MovingBoxSpeedTier> SpeedTiers { get => speedTiers; }
        public int TrajectoryDotsCount { get => trajectoryDotsCount; }
        public float TrajectoryDotsStep { get => trajectoryDotsStep; }
        public float TrajectoryOriginStep { get => trajectoryOriginStep; }
        public StarChances StarBoxChances { get => starChances; }
    }

    /// <summary>
    /// The four chances are stored exactly as entered; nothing here checks their range or that they
    /// add up to any total.
    /// </summary>
    [Serializable]
    public class StarChances
    {
        [SerializeField] private float starBoxChance;
        [SerializeField] private float starChance;
        [SerializeField] private float starPathChance;
        [SerializeField] private float noStarsChance;

        public float StarBoxChance { get => starBoxChance; }
        public float StarChance { get => starChance; }
        public float StarPathChance { get => starPathChance; }
        public float NoStarsChance { get => noStarsChance; }
    }

    [Serializable]
    public class MovingBoxSpeedTier
    {
        /// <summary>
        /// Paired with speedFactor below; the range is not checked for min being below max.
        /// </summary>
        [SerializeField] private MinMax pointsRange;
        [SerializeField] private float speedFactor;

        public MinMax PointsRange { get => pointsRange; }
        public float SpeedFactor { get => speedFactor; }
    }
}
