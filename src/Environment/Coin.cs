/*
 * A collectible that credits one soft currency through GamestateController and then destroys
 * itself. It is collected when the cat enters its trigger, or after a wait on a coroutine through
 * Collect(delay). isCollected keeps a coin reached both ways from paying twice.
 */
using H.Games.Slings.CoreModules;
using H.Games.Slings.Player;
using System.Collections;
using UnityEngine;

namespace H.Games.Slings.Environment
{
    /// <summary>
    /// Adds one soft currency when collected, once, then goes.
    /// </summary>
    public class Coin : MonoBehaviour
    {
        private bool isCollected;

        public void Collect(float delay)
        {
            StartCoroutine(CollectAfter(delay));
        }

        private IEnumerator CollectAfter(float delay)
        {
            yield return new WaitForSeconds(delay);
            Collect();
        }

        private void Collect()
        {
            if (isCollected) return;

            isCollected = true;
            GamestateController.Instance.TryAddSoftCurrency(1);
            Destroy(gameObject);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<Cat>())
            {
                Collect();
            }
        }
    }
}
