/*
 * Turns off the attached game object, and its children with it, when Hide runs.
 */
using UnityEngine;

namespace H.Games.Slings.Animation
{
	public class AnimationHide: MonoBehaviour
	{
		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
