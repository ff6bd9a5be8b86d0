/*
 * Builds the playfield bounds from the main camera at start. It records screen edges and fixed
 * gameplay edges, shapes a polygon trigger over the visible area stretched below and above, and
 * puts a dead trigger under its bottom. The object is then raised by how far the camera size
 * exceeds the default. GameMaster moves it further with MoveUp, by the height between baskets.
 */
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class BounduaryController : MonoBehaviour
    {
        [Header("Camera Area")]
        [SerializeField] private PolygonCollider2D camAreaTrigger;

        [Header("Dead Trigger")]
        [SerializeField] private BoxCollider2D deadTrigger;

        [SerializeField] private float bottomOffset = -5.0f;
        [SerializeField] private float upperOffset = 100.0f;

        public float LeftGameplayBound;
        public float RightGameplayBound;
        public float GameplayWidth;
        
        public float LeftScreenBound;
        public float RightScreenBound;

        private bool first = true;
        /// <summary>
        /// How far the object is raised for a larger camera: orthographic size 60 against the
        /// default 50 gives 10 units up.
        /// </summary>
        private Vector3 CameraSizeOffset => new Vector2(0, Camera.main.orthographicSize - CameraManager.DEFAULT_SIZE);

        private void Start()
        {

            // Screen corners are read in Start, after every Awake, so the camera size
            // CameraManager sets in Awake is already in effect.
            var lBottom = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
            var rUp = Camera.main.ScreenToWorldPoint(new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight));

            var size = rUp - lBottom;

            LeftScreenBound = lBottom.x;
            RightScreenBound = rUp.x;
            // Gameplay edges are fixed at ±25.5 whatever the screen, giving a width of 51.
            LeftGameplayBound = -25.5f;
            RightGameplayBound = 25.5f;
            GameplayWidth = RightGameplayBound - LeftGameplayBound;
            SetUpCameraArea(lBottom, size.x, size.y);
            SetUpDeadTrigger(lBottom);

            transform.position += CameraSizeOffset;
        }

        private void SetUpCameraArea(Vector2 lBottom, float width, float height)
        {
            // The bottom corners move by bottomOffset (-5 by default, so 5 below the screen). The
            // top corners move up by upperOffset (100 by default).
            var rBottom = lBottom + new Vector2(width, 0) + new Vector2(0, bottomOffset);
            var lUp = lBottom + new Vector2(0, height) + new Vector2(0, upperOffset);
            var rUp = lBottom + new Vector2(width, height) + new Vector2(0, upperOffset);

            lBottom += new Vector2(0, bottomOffset);
            var points = new Vector2[] { lBottom, rBottom, rUp, lUp };
            camAreaTrigger.points = points;
        }

        private void SetUpDeadTrigger(Vector2 lBottom)
        {
            // Centres the dead trigger at x 0, one collider height below the lowered bottom edge
            // of the camera area.
            deadTrigger.transform.position = new Vector3(0.0f, lBottom.y + bottomOffset - deadTrigger.size.y);
        }

        public void MoveUp(float yMovement)
        {
            if (first)
            {
                // Only the first move is cut by 15 units, so a first basket gap of 20 moves the
                // bounds by 5; later moves use the full value.
                yMovement -= 15;
                first = false;
            }
            var position = transform.position;
            position.y += yMovement;

            transform.position = position;
        }

        public static Vector2 GetRatioVector(float ratioFactor)
        {
            var lBottom = Camera.main.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
            // Gives the world-space size of the screen divided by ratioFactor; with a factor of 2
            // it is half the visible width and height.
            var rTop = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / ratioFactor, Screen.height / ratioFactor, 0.0f));

            return rTop - lBottom;
        }
    }
}
