/*
 * Abstract scene base whose subclasses must implement OnCompleteKeyStep, which takes the name of
 * the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Facebook.Unity;
using UnityEngine.Events;
using Assets.Scripts.XocDia.Controllers.Entity;

public abstract class ILoadingView : SceneBase
{
	public abstract void OnCompleteKeyStep(string nextScene);
}
