/*
 * Keeps the tiled background sprite in step with the selected background and stretches its height
 * as play climbs.
 */
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class BackgroundController : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer bgTile;
        private static float MAX_BG_HEIGHT = 1e10f;

        private void Start()
        {
            // Subscribes and then applies once, so the current choice shows at start and not only
            // after a change event.
            GamestateController.Instance.OnBackgroundChanged += UpdateBackground;
            UpdateBackground();
        }

        private void UpdateBackground()
        {
            bgTile.sprite = Core.Customisation.CurrentBackground;
        }

        public void UpdateHeight(float value)
        {
            // Growth stops once the tile is 1e10 units tall; the height added is the value passed
            // in.
            if (bgTile.size.y < MAX_BG_HEIGHT)
            {
                bgTile.size = new Vector2(bgTile.size.x, bgTile.size.y + value);
            }
        }
    }
}
