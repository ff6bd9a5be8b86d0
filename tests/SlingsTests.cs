using H.Games.Slings.Animation;
using H.Games.Slings.Baskets;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Environment;
using H.Games.Slings.Example;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace H.Games.Slings.Tests
{
    // The stand-ins' state is static: the tests stay in this one class, which runs one at a time.
    public class SlingsTests
    {
        /// <summary>
        /// A press at (540, 800), a drag 200 pixels up and a release 300 pixels above the press,
        /// the full pull every throwing test reuses.
        /// </summary>
        private const string THROW = "down 540 800|move 540 600|up 540 500|";
        /// <summary>
        /// Scores once and then falls on the next throw, so the fall comes at score 1 rather than
        /// 0.
        /// </summary>
        private const string LOSE = THROW + "land 2|" + THROW + "fall";
        /// <summary>
        /// xUnit makes a new class instance for every test, so this field gives each test its own
        /// freshly built scene.
        /// </summary>
        private readonly SlingsScene scene = new SlingsScene();

        /// <summary>
        /// Empty segments from a trailing '|' are dropped, and the replies are joined with newlines
        /// so one regex can check several steps in order.
        /// </summary>
        private string Run(string commands) => string.Join("\n", commands.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(scene.Do));

        /// <summary>
        /// Casting to Vector2 drops z, so each coin prints as, for example, (10, -5).
        /// </summary>
        private static string Coins() => string.Join(" ", Object.FindObjectsOfType<Coin>().Select(c => (Vector2)c.transform.position));

        [Fact]
        public void RunStartsFittingANarrowScreen()
        {
            var narrow = new SlingsScene(1080, 2400);
            Assert.Equal("score 0 best 0 soft 0 baskets (-10, -30) (10, -5) cat (-10, -30) tutorial on sounds [music purring]", narrow.State());
            Assert.Equal(62.5f, Camera.main.orthographicSize);
            Assert.Equal(-65.0f, narrow.DeadTrigger.transform.position.y);
        }

        [Fact]
        public void FirstTouchStartsTheRunAndFadesThePurring()
        {
            Run("down 540 800|wait 1");
            Assert.True(Core.Instance.isGameplayStarted && !scene.Purring.isPlaying && scene.Purring.volume == 1.0f);
        }

        [Fact]
        public void PullAimsWithDotsAndReleaseThrows()
        {
            Run("down 540 800|move 640 600");
            Assert.Equal(10, Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "Dot"));
            // The drag runs from (540, 800) to (640, 600), an offset of (100, -200), and atan(100
            // / 200) gives the 26.57 degree tilt of the basket.
            Assert.Equal(26.57f, Core.Game.CurrentBasket.transform.rotation.eulerAngles.z, 0.01f);
            Assert.EndsWith("thrown tutorial on sounds [jump]", Run("up 640 500"));
        }

        [Fact]
        public void ShortPullThrowsNothing()
        {
            // The drag of (5, -10) is about 11 pixels: the reply lists no jump sound and the
            // basket stays unrotated.
            Assert.EndsWith("cat (-10, -30) tutorial on sounds []", Run("down 540 800|move 545 790|up 545 790"));
            Assert.Equal(0.0f, Core.Game.CurrentBasket.transform.rotation.eulerAngles.z);
        }

        [Fact]
        public void LandingInTheNextBasketScoresAndMovesUp()
        {
            Assert.Matches(@"score 1 best 0 soft 0 baskets \(10, -5\) \(-[\d.]+, [\d.]+\) cat \(10, -5\) tutorial off sounds \[dunk highscore score\]$", Run(THROW + "land 2"));
            Assert.InRange(Core.Game.NextBasket.transform.position.y, 15.0f, 25.0f);
            Assert.Equal((10.0f, 125.0f), (Core.Bounduary.transform.position.y, scene.Background.size.y));
            Assert.EndsWith("sounds [dunk score]", Run(THROW + "land 2"));
        }

        [Fact]
        public void LandingBackInTheSameBasketOnlyResetsBounces()
        {
            // Landing back in the basket the cat left keeps the score at 0, and a later landing in
            // the next basket still scores 1.
            Assert.Contains("\nscore 0 ", Run(THROW + "wall|land 1"));
            Assert.Contains("\nscore 1 ", Run(THROW + "land 2"));
        }

        [Fact]
        public void BouncesSoundAboveTheMinimumVelocityAndAddToTheNextScore()
        {
            // A rim contact before any throw starts no clip, so the reply still lists only the
            // opening music and purring.
            Assert.EndsWith("[music purring]", Run("rim"));
            Assert.Matches(@"sounds \[wall\]\n.*sounds \[rim\]\nscore 2 (.|\n)*\nscore 3 [^\n]*$", Run(THROW + "wall|rim|land 2|" + THROW + "land 2"));
        }

        [Fact]
        public void BasketsMoveOnlyWithinASpeedTier()
        {
            // After five scoring landings the next basket must stay put for a second, and after a
            // sixth it must move.
            for (int i = 0; i < 5; i++) Run(THROW + "land 2");
            var still = Core.Game.NextBasket.transform.position;
            Run("wait 1");
            Assert.Equal(still, Core.Game.NextBasket.transform.position);
            Run(THROW + "land 2");
            var moving = Core.Game.NextBasket.transform.position;
            Run("wait 1");
            Assert.NotEqual(moving, Core.Game.NextBasket.transform.position);
        }

        [Fact]
        public void CoinsAboveATiltedBasketAndFromAStarBoxCountOnce()
        {
            var basket = Core.Game.NextBasket;
            // A 90 degree turn sends the basket's up direction to (-1, 0), so the coin 8 units
            // above the basket at (10, -5) appears at (2, -5).
            basket.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
            Core.CoinSpawner.SpawnCoinAboveBasket(basket);
            Assert.Equal("(2, -5)", Coins());
            basket.SetStarBox();
            Assert.Matches("soft 1 (.|\n)*soft 2 (.|\n)*soft 9 ", Run("coin|" + THROW + "land 2|coin|wait 2"));
        }

        [Fact]
        public void PathCoinsMoveOnlyWithAMovingBasketAndDropWithIt()
        {
            var basket = Core.Game.NextBasket;
            var path = new List<CoinPathElement> { new CoinPathElement() };
            Core.CoinSpawner.SpawnCoinPath(basket, path, false);
            Core.CoinSpawner.SpawnCoinPath(basket, path, true);
            basket.transform.position = Vector3.zero;
            // The path coin made without movement stays at the basket's old spot, while the one
            // made with it follows the basket to the origin.
            Assert.Equal("(10, -5) (0, 0)", Coins());
            basket.Drop();
            Assert.Empty(Coins());
        }

        [Fact]
        public void FallAtScoreZeroShowsTheTutorialAgain()
        {
            scene.TutorialFirstStep.SetActive(false);
            Assert.EndsWith("score 0 best 0 soft 0 baskets (-10, -30) (10, -5) cat (-10, -30) tutorial on sounds []", Run(THROW + "fall"));
            Assert.True(scene.TutorialFirstStep.activeSelf);
        }

        [Fact]
        public void FallAfterScoringLosesTheRun()
        {
            Assert.Matches(@"score 1 best 1 .* cat hidden thrown tutorial off sounds \[death\]$", Run(LOSE));
        }

        [Fact]
        public void ContinuePutsTheCatBackAndInputWorksAgain()
        {
            Run(LOSE);
            Assert.Contains("cat (10, -5) tutorial", Run("continue"));
            var basket = Core.Game.CurrentBasket;
            // Both must hold: the basket's collider is disabled and its rotation is back to 0.
            Assert.False(basket.GetComponentInChildren<Collider2D>().enabled || basket.transform.rotation.eulerAngles.z != 0.0f);
            Assert.Equal(-5.0f, Object.FindObjectOfType<Wall>().transform.position.y);
            Assert.EndsWith("[jump]", Run(THROW));
        }

        [Fact]
        public void PauseBlocksInputUntilResumed()
        {
            // Pausing between press and drag means the release throws nothing, and after resuming
            // a full pull throws again.
            Assert.DoesNotContain("jump", Run("down 540 800|pause on|move 540 600|up 540 500"));
            Assert.EndsWith("[jump]", Run("pause off|" + THROW));
        }

        [Fact]
        public void ActivatedItemsAreRecordedAndShown()
        {
            Run("item Backgrounds 2|item Baskets 2|item Cats 3|" + THROW + "land 2");
            var sprites = Object.FindObjectsOfType<SpriteRenderer>().Select(r => r.sprite.name);
            // The renderers print in creation order, each showing its chosen item's sprite name.
            Assert.Equal("2 3 2 2", string.Join(" ", sprites));
            Assert.Equal("2 2 3", string.Join(" ", Core.Customisation.SaveData.GetSelectedVanityItems().Values.Select(v => v.Single())));
            Assert.Equal("Wrong category (Hats) or item ID (1).", Assert.Throws<Exception>(() => scene.Do("item Hats 1")).Message);
        }

        [Fact]
        public void SoftCurrencyRefusesBeyondTheBalanceAndBestScoreIsCompared()
        {
            var game = GamestateController.Instance;
            game.TryAddSoftCurrency(2);
            // Consuming 3 from a balance of 2 is refused and leaves it intact, so consuming 2 then
            // succeeds and leaves 0.
            Assert.True(!game.TryConsumeSoftCurrency(3) && game.TryConsumeSoftCurrency(2) && game.GetSoftCurrency() == 0);
            Assert.True(game.GetBestScore() == 0 && game.IsBestScore(1) && !game.IsBestScore(0));
        }

        [Fact]
        public void DifficultyComesFromTheShippedSettings()
        {
            var difficulty = Core.Difficulty;
            Assert.Equal((10, 30.0f, 2), (difficulty.TrajectoryDotsCount, difficulty.VerticalSpawnRange.Max, difficulty.SpeedTiers.Count));
        }

        [Fact]
        public void AnimationHideHidesItsObject()
        {
            scene.Tutorial.AddComponent<AnimationHide>().Hide();
            Assert.Contains("tutorial off", scene.State());
        }

        [Fact]
        public void BackgroundGrowsUpToItsMaximum()
        {
            // A requested height of 1e9, below the current 1e10, leaves the background height
            // unchanged.
            scene.Background.size = new Vector2(60.0f, 1e10f);
            Core.Background.UpdateHeight(1e9f);
            Assert.Equal(1e10f, scene.Background.size.y);
        }
    }
}
