/*
 * The player body. SetBasketAndReset shows the cat and parents it, kinematic and still, to a
 * basket; Throw unparents it and hands it to physics with a velocity; Kill stops and hides it.
 * isBallThrown marks flight between Throw and the next seating, and Basket and SwipeController
 * read it. Entering a collider tagged DEAD_TRIGGER_TAG ends the run through
 * Core.Instance.LoseGame, and the skin follows GamestateController.OnSkinChanged.
 */
using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Player
{
    public class Cat : MonoBehaviour
    {
        public const string DEAD_TRIGGER_TAG = "DeadTrigger";

        [SerializeField] private Rigidbody2D body;
        [SerializeField] private SpriteRenderer skin;

        [HideInInspector] public bool isBallThrown;

        public Vector2 GetVelocity => body.velocity;

        private void Start()
        {
            GamestateController.Instance.OnSkinChanged += UpdateSkin;
            UpdateSkin();
        }

        private void UpdateSkin()
        {
            skin.sprite = Core.Customisation.CurrentSkin;
        }

        /// <summary>
        /// Seats the cat, shown and still, in the basket, which carries it until it is thrown.
        /// </summary>
        public void SetBasketAndReset(Transform basket)
        {
            gameObject.SetActive(true);
            body.isKinematic = true;
            body.velocity = Vector2.zero;
            transform.SetParent(basket);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            isBallThrown = false;
        }

        public void Throw(Vector2 velocity)
        {
            // Unparented first, so the basket's later motion and rotation no longer carry the cat.
            transform.SetParent(null);
            body.isKinematic = false;
            body.velocity = velocity;
            isBallThrown = true;
        }

        public void Kill()
        {
            body.velocity = Vector2.zero;
            body.isKinematic = true;
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(DEAD_TRIGGER_TAG))
            {
                Core.Instance.LoseGame();
            }
        }
    }
}
