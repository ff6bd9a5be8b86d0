/*
 * Widens the orthographic view on screens narrower than 9:16, so the visible half-width stays at
 * 28.125 units. Taller screens show more height instead of less width.
 */
using UnityEngine;
using Cinemachine;

namespace H.Games.Slings.CoreModules
{
    public class CameraManager : MonoBehaviour
    {
        public const float DEFAULT_SIZE = 50.0f; 
        private const float DEFAULT_RATIO = 0.5625f;
        private const float DEFAULT_WIDTH = 28.125f;

        private void Awake()
        {
            Setup();
        }

        private void Setup()
        {
            var cam = GetComponentInChildren<CinemachineVirtualCamera>();
            if (Camera.main.aspect < DEFAULT_RATIO)
            {
                // At aspect 0.5 the size becomes 56.25, and 56.25 × 0.5 gives the same 28.125
                // half-width. At exactly 0.5625 the formula gives 50, the default size, so there
                // is no jump at the threshold.
                cam.m_Lens.OrthographicSize = DEFAULT_WIDTH / Camera.main.aspect;
                Camera.main.orthographicSize = cam.m_Lens.OrthographicSize;
            }
            GetComponentInChildren<CinemachineVirtualCamera>().m_Lens = cam.m_Lens;
        }
    }
}
