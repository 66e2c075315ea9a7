/*
 * Holds only an empty class with a default constructor.
 */
using UnityEngine;


using DG.Tweening;
using UnityEngine.Events;
using lorvedex;
using UnityEngine.UI;

namespace XocDia.Views
{
	public class ButtonWithState
	{
		public ButtonWithState ()
		{
		}
	}
}
