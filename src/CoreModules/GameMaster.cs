/*
 * Tracks the basket the player rests in and the next basket to reach, and reacts to each landing.
 * OnBasketScore drops the previous basket and resets the player into the new one. On a real
 * advance it also spawns the next basket, moves the bounds and background up by the height gained,
 * and adds score; landing back in the same basket only resets bounces. Continue puts the player
 * back into the current basket and refreshes every wall.
 */
using H.Games.Slings.Baskets;
using H.Games.Slings.Environment;
using System.Linq;
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class GameMaster : MonoBehaviour
    {
        private Basket currentBasket;
        private Basket nextBasket;
        public Basket CurrentBasket => currentBasket;
        public Basket NextBasket => nextBasket;

        public void SetFirstBasket(Basket newBasket)
        {
            OnBasketScore(newBasket);
        }

        public void OnBasketScore(Basket newBasket)
        {
            var isSameBasket = newBasket == currentBasket;
            // Taken before the baskets change, so it is the old gap: current at y 10 and next at y
            // 30 give 20. It is 0 while either basket is unset.
            var basketsDiffetrence = GetBasketsDifference();

            if (!isSameBasket)
            {
                ChangeBaskets(newBasket);
            }

            Core.Player.SetBasketAndReset(newBasket.transform);
            // CurrentBasket is already the new basket here, so landing in the first basket plays
            // no dunk and, further down, adds no score.
            if (!CurrentBasket.isFirst)
            {
                Core.Audio.PlayBasketDunk();
            }

            if (isSameBasket)
            {
                
                Core.ScoreController.ResetBounces();
                return;
            }

            if (!CurrentBasket.isFirst)
            {
                nextBasket = Core.BasketSpawner.SpawnNext();

                Core.Bounduary.MoveUp(basketsDiffetrence);
                Core.Background.UpdateHeight(basketsDiffetrence);
                Core.ScoreController.UpdateScore();
                Core.Audio.PlayScore();

                Core.UI.DeactivateTutorial();
            }
            else
            {
                // For the first basket, the next one is any other Basket found in the scene; First
                // throws if no other basket exists.
                nextBasket = FindObjectsOfType<Basket>().First(x => x != newBasket);
            }
        }

        private float GetBasketsDifference()
        {
            return currentBasket && nextBasket ? nextBasket.transform.position.y - currentBasket.transform.position.y : 0.0f;
        }

        private void ChangeBaskets(Basket newBasket)
        {
            if(currentBasket != null )
            currentBasket.Drop();
            
            currentBasket = newBasket;
        }

        public void Continue()
        {
            // Requires a current basket to be set; its colliders are switched off and its rotation
            // reset before the player is placed back in it.
            currentBasket.SetCollidersActive(false);
            currentBasket.ResetRotation();

            Core.Player.SetBasketAndReset(currentBasket.transform);
            Core.Player.isBallThrown = false;
            Core.ScoreController.ResetBounces();

            RefreshWalls();
        }

        private void RefreshWalls()
        {
            // Walls are looked up in the scene on every continue instead of being cached.
            var walls = FindObjectsOfType<Wall>();
            for (int i = 0; i < walls.Length; i++)
            {
                walls[i].Refresh();
            }
        }

    }
}
