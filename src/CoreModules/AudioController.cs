/*
 * Plays the game's music and sound effects. Two AudioSources for the background music and the
 * purring are started and stopped directly. Effects are passed as clips to HApi.Gameplay.PlaySfx.
 * Bounce sounds are gated on the player's speed, and death and jump sounds are picked at random
 * from lists. Core starts the music and purring when the game is prepared and fades the purring
 * when play begins.
 */
using H.Games.Slings.Utilities;
using HFramework.API;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace H.Games.Slings.CoreModules
{
    public class AudioController : MonoBehaviour
    {
        [Header("Music")]
        [SerializeField] private AudioSource background;
        [SerializeField] private AudioSource catPurring;

        [Header("SFX")]
        [SerializeField] private AudioClip wallBounce;
        [SerializeField] private AudioClip blockerBounce;
        [SerializeField] private AudioClip boxBounce;
        [SerializeField] private List<AudioClip> deathList;
        [SerializeField] private List<AudioClip> jumpList;
        [SerializeField] private AudioClip score;
        [SerializeField] private AudioClip basketDunk;
        [SerializeField] private AudioClip higscore;
        [SerializeField] private float minAudioVelocity;

        /// <summary>
        /// True only when the player's speed is strictly above minAudioVelocity. With a threshold
        /// of 2, a speed of exactly 2 plays no bounce sound.
        /// </summary>
        private bool IsMinVelocity =>
            Core.Player.GetVelocity.magnitude > minAudioVelocity;
        public void PlayBackground()
        {
            background.Play();
        }

        public void PlayPurring()
        {
            catPurring.Play();
        }

        public void StopPurring()
        {
            // Fades over half a second before stopping, then restores the volume for the next play.
            var volume = catPurring.volume;
            catPurring.DOFade(0.0f, 0.5f).OnComplete(() => { catPurring.Stop(); catPurring.volume = volume; });
        }

        public void PlayWallBounce()
        {
            if(IsMinVelocity)
                Play(wallBounce);
        }

        public void PlayBlockerBounce()
        {
            if (IsMinVelocity)
                Play(blockerBounce);
        }

        public void PlayBoxBounce()
        {
            if (IsMinVelocity)
                Play(boxBounce);
        }

        public void PlayDeath()
        {
            PlayRandomized(deathList);
        }

        public void PlayJump()
        {
            PlayRandomized(jumpList);
        }

        public void PlayScore()
        {
            // PlaySfx can return null; the score sound is turned down to 0.7 only when a source
            // came back.
            var source = Play(score);
            if (source != null)
            {
                source.volume = 0.7f;
            }
        }

        public void PlayBasketDunk()
        {
            Play(basketDunk);
        }

        public void PlayHighscore()
        {
            Play(higscore);
        }

        private static AudioSource Play(AudioClip clip)
        {
            return HApi.Gameplay.PlaySfx(clip);
        }

        private static AudioSource PlayRandomized(List<AudioClip> clipList)
        {
            // Picks one clip from the list through GetRandom, then plays it the same way as the
            // single clips.
            var clip = clipList.GetRandom();
            return Play(clip);
        }
    }
}
