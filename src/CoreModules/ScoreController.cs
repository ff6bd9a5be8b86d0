/*
 * Keeps the run's score. Each UpdateScore adds one plus the wall bounces counted since the last
 * score or ResetBounces, so two bounces and then a landing give 3. It then zeroes the bounces and
 * passes the total to HApi.Gameplay.SetScore. ResetScore also re-arms the highscore sound.
 */
using HFramework.API;
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class ScoreController : MonoBehaviour
    {
        private int currentScore;
        private int bounces;
        private bool isHighscorePlayed;

        public int CurrentScore { get => currentScore; }

        public void ResetScore()
        {
            currentScore = 0;
            isHighscorePlayed = false;
        }

        public void ResetBounces()
        {
            bounces = 0;
        }

        public void AddBounce()
        {
            bounces++;
        }

        /// <summary>
        /// The highscore sound plays once a run, when the score first beats the best.
        /// </summary>
        public void UpdateScore()
        {
            currentScore += 1 + bounces;
            bounces = 0;
            HApi.Gameplay.SetScore(currentScore);
            if (!isHighscorePlayed && GamestateController.Instance.IsBestScore(currentScore))
            {
                isHighscorePlayed = true;
                Core.Audio.PlayHighscore();
            }
        }
    }
}
