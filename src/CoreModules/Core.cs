/*
 * Acts as a scene singleton that gives static access to the game's components and to the
 * difficulty config, and that drives the game lifecycle. Start resets the score, starts music and
 * purring, and shows the tutorial. The first input then calls OnGameplayStart, which starts the
 * game in HApi, unlocks input and fades the purring. LoseGame either quietly restarts when the
 * score is zero or reports the loss and kills the player. A continue from HApi puts the player
 * back through GameMaster.Continue.
 */
using H.Games.Slings.Baskets;
using H.Games.Slings.Configs;
using H.Games.Slings.Customisation;
using H.Games.Slings.Drag;
using H.Games.Slings.Player;
using H.Games.Slings.Utilities;
using HFramework.API;
using HFramework.Config;
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class Core : SlingsSingleton<Core>
    {
        [SerializeField] private GameMaster gameMaster;
        [SerializeField] private Cat player;
        [SerializeField] private ScoreController scoreController;
        [SerializeField] private SwipeController swipeController;
        /// <summary>
        /// Qualified with global:: because inside H.Games.Slings.CoreModules the name Games would
        /// resolve to H.Games rather than the top-level Games namespace.
        /// </summary>
        [SerializeField] private global::Games.Slings.CoreModules.InputController inputController;
        [SerializeField] private BasketSpawner basketSpawner;
        [SerializeField] private CoinSpawner coinSpawner;
        [SerializeField] private BounduaryController bounduary;
        [SerializeField] private AudioController audioController;
        [SerializeField] private UiController uiController;
        [SerializeField] private BackgroundController bgController;
        [SerializeField] private SlingsCustomisation customAsset;

        /// <summary>
        /// Set by OnGameplayStart; InputController checks it to start gameplay on the first press.
        /// </summary>
        [HideInInspector] public bool isGameplayStarted = false;

        public static GameMaster Game => Instance.gameMaster;
        public static Cat Player => Instance.player;
        public static ScoreController ScoreController => Instance.scoreController;
        public static SwipeController SwipeController => Instance.swipeController;
        public static BasketSpawner BasketSpawner => Instance.basketSpawner;
        public static CoinSpawner CoinSpawner => Instance.coinSpawner;
        public static BounduaryController Bounduary => Instance.bounduary;
        public static global::Games.Slings.CoreModules.InputController GameInput => Instance.inputController;
        public static AudioController Audio => Instance.audioController;
        public static UiController UI => Instance.uiController;
        public static BackgroundController Background => Instance.bgController;
        public static SlingsCustomisation Customisation => Instance.customAsset;
        /// <summary>
        /// Fetched from HApi on every access rather than kept in a field.
        /// </summary>
        public static SlingsDifficultyConfig Difficulty => HApi.Utils.GetConfig<SlingsDifficultyConfig>();
        private void OnEnable()
        {
            // Paired with the removal in OnDisable, so the handler is attached only while this
            // object is enabled.
            HApi.Gameplay.OnGameContinue += OnGameContinue;
        }

        private void Start()
        {
            PrepareGame();
        }

        private void PrepareGame()
        {
            ScoreController.ResetScore();
            Audio.PlayBackground();
            Audio.PlayPurring();
            UI.ActivateTutorial();
        }

        public void OnGameplayStart()
        {
            isGameplayStarted = true;
            HApi.Gameplay.StartGame();
            GameInput.Unlock();
            Audio.StopPurring();
        }

        private void OnGameContinue()
        {
            Game.Continue();
        }

        public void LoseGame()
        {
            // A loss with no score yet is not reported. The player is returned to the current
            // basket, the score is reset and the tutorial's first step is shown, while input stays
            // unlocked.
            if (ScoreController.CurrentScore.Equals(0))
            {
                Game.Continue();
                ScoreController.ResetScore();
                UI.ShowTutorialFirstStep();
            }
            else
            {
                HApi.Gameplay.LoseGame();
                Audio.PlayDeath();
                Player.Kill();
                GameInput.Lock();
            }
        }

        /// <summary>
        /// Set on application quit so that OnDisable skips detaching from HApi during shutdown.
        /// </summary>
        private bool isQuitting = false;

        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        private void OnDisable()
        {
            if (isQuitting) return;

            HApi.Gameplay.OnGameContinue -= OnGameContinue;
        }
    }
}
