/*
 * Toggles the tutorial objects. Showing the first step turns on the tutorial too, while
 * deactivating the tutorial leaves the first step's own active flag as it was.
 */
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class UiController : MonoBehaviour
    {
        [SerializeField] private GameObject tutorial;
        [SerializeField] private GameObject tutorialFirstStep;

        public void ActivateTutorial()
        {
            tutorial.SetActive(true);
        }

        public void DeactivateTutorial()
        {
            tutorial.SetActive(false);
        }

        public void ShowTutorialFirstStep()
        {
            tutorial.SetActive(true);
            tutorialFirstStep.SetActive(true);
        }
    }
}
