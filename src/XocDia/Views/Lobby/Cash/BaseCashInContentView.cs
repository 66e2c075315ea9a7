/*
 * Generic base for cash-in list views that adds nothing to ContentLoaderBaseView; AwakeView only
 * calls the base.
 */
using UnityEngine;
using TMPro;
using Assets.Scripts.XocDia.Controllers;

namespace XocDia.Views.Lobby.Cash
{
	public abstract class BaseCashInContentView<T, R> : ContentLoaderBaseView<T, R> where R : IBindable<T>
	{
		protected override void AwakeView()
		{
			base.AwakeView();
		}
	}
}
