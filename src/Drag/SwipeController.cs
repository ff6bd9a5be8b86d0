/*
 * Turns a drag into a throw. StartDrag records the start point unless the cat is already in
 * flight, and without it the isDragging flag makes UpdateDrag and EndDrag do nothing. While
 * dragging, the current basket turns to face the pull and dots preview the flight. On release the
 * dots hide, and then either a short pull restores the basket's rotation or the cat is thrown with
 * the scaled pull.
 */
using H.Games.Slings.CoreModules;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Drag
{
    /// <summary>
    /// Pulling back aims the basket and shows the trajectory; release throws against the pull.
    /// </summary>
    public class SwipeController : MonoBehaviour
    {
        [SerializeField] private GameObject dotPrefab;
        [SerializeField] private float minPullDistance = 2.0f;
        [SerializeField] private float velocityPerPull = 2.0f;

        private readonly List<GameObject> dots = new List<GameObject>();
        private Vector3 startPosition;
        private bool isDragging;

        public void StartDrag(Vector3 position)
        {
            if (Core.Player.isBallThrown) return;

            startPosition = position;
            isDragging = true;
        }

        public void UpdateDrag(Vector3 position)
        {
            if (!isDragging) return;

            // Example: start (0, 0) and pointer (0, -3) give a pull of (0, 3); atan2 gives 90
            // degrees, minus 90 leaves the basket upright, and the preview velocity is (0, 6).
            var pull = startPosition - position;
            Core.Game.CurrentBasket.transform.rotation =
                Quaternion.Euler(0.0f, 0.0f, Mathf.Atan2(pull.y, pull.x) * Mathf.Rad2Deg - 90.0f);
            ShowTrajectory(pull * velocityPerPull);
        }

        public void EndDrag(Vector3 position)
        {
            if (!isDragging) return;

            isDragging = false;
            dots.ForEach(dot => dot.SetActive(false));
            var pull = startPosition - position;
            if (pull.magnitude < minPullDistance)
            {
                Core.Game.CurrentBasket.ResetRotation();
                return;
            }
            Core.Player.Throw(pull * velocityPerPull);
            Core.Audio.PlayJump();
        }

        private void ShowTrajectory(Vector2 velocity)
        {
            var difficulty = Core.Difficulty;
            var origin = Core.Player.transform.position;
            // Dots are made on first need and kept, and the loop below places every existing dot,
            // even beyond the current count.
            while (dots.Count < difficulty.TrajectoryDotsCount)
            {
                dots.Add(Instantiate(dotPrefab, origin, Quaternion.identity));
            }
            for (int i = 0; i < dots.Count; i++)
            {
                var time = difficulty.TrajectoryOriginStep + difficulty.TrajectoryDotsStep * i;
                // Projectile position, origin + v t + g t squared over 2, sampled at times
                // starting from the origin step.
                dots[i].transform.position = origin + (Vector3)(velocity * time + Physics2D.gravity * (time * time / 2.0f));
                dots[i].SetActive(true);
            }
        }
    }
}
