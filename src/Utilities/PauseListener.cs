/*
 * Relays HApi.Gameplay pause changes, subscribed in Awake, to every action added. Before any
 * action is added the delegate is null, and the ?. call skips it.
 */
using HFramework.API;
using System;
using UnityEngine;

namespace H.Games.Slings.Utilities
{
    public class PauseListener : MonoBehaviour
    {
        private Action<bool> pauseActions;

        private void Awake()
        {
            HApi.Gameplay.OnGamePaused += OnGamePaused;
        }

        public void AddPauseAction(Action<bool> action)
        {
            pauseActions += action;
        }

        private void OnGamePaused(bool isPaused)
        {
            pauseActions?.Invoke(isPaused);
        }
    }
}
