/*
 * A side wall. A cat hitting it plays the bounce sound and adds a bounce to the next score, and
 * Refresh lifts the wall to the current basket's height while keeping its x.
 */
using H.Games.Slings.CoreModules;
using H.Games.Slings.Player;
using UnityEngine;

namespace H.Games.Slings.Environment
{
    public class Wall : MonoBehaviour
    {
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.GetComponent<Cat>())
            {
                Core.Audio.PlayWallBounce();
                Core.ScoreController.AddBounce();
            }
        }

        public void Refresh()
        {
            var position = transform.position;
            position.y = Core.Game.CurrentBasket.transform.position.y;
            transform.position = position;
        }
    }
}
