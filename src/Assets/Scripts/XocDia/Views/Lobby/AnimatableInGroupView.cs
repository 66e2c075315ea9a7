/*
 * A Unity component that exposes one RectTransform field, content, set in the inspector.
 */
using UnityEngine;

namespace Assets.Scripts.XocDia.Views.Lobby
{
	public class AnimatableInGroupView : MonoBehaviour
	{
		public RectTransform content;
	}
}
