/*
 * Runs the loading scene. It initializes or reuses the Facebook SDK, logs app activation and
 * fetches deferred app-link data for UTM tracking, while showing the version and progress. A
 * three-second Invoke sets isIgnoreFB, after which a late deep-link result is dropped; the timeout
 * and the accepted callback both set ClientConfigs.LoadedUTMFacebook. OnCompleteKeyStep stores the
 * next scene and calls Hide, which slides the logo and slider off-screen, then switches scenes and
 * destroys this object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Facebook.Unity;
using UnityEngine.Events;
using DG.Tweening;
using Assets.Scripts.XocDia.Controllers.Entity;

public class LoadingView : ILoadingView
{
	public static LoadingView Instance;
	public Text txtProcessPercent;
	public Slider slider;
	public GameObject logo;
	public Text textVersion;

	[HideInInspector]
	public string nextScene;

	private bool isIgnoreFB;

	protected override void AwakeView()
	{
		base.AwakeView();
		Application.runInBackground = true;
		Instance = this;
		// Both branches end in the same activation and app-link fetch; FB.Init defers them to
		// OnFBInitComplete.
		if (!FB.IsInitialized)
		{
			FB.Init(OnFBInitComplete, OnHideUnity, null);
		}
		else
		{
			FB.ActivateApp();
			// If the app-link result hasn't arrived within 3 seconds, IgnoreFBDeeplink makes the
			// callback discard it.
			base.Invoke("IgnoreFBDeeplink", 3f);
			FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback);
		}
	}

	void OnFBInitComplete()
	{
		FB.ActivateApp();
		base.Invoke("IgnoreFBDeeplink", 3f);
		FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback);
	}

	void IgnoreFBDeeplink()
	{
		isIgnoreFB = true;
		ClientConfigs.LoadedUTMFacebook = true;
	}

	void DeepLinkCallback(IAppLinkResult result)
	{
		// The result came after the timeout, and LoadedUTMFacebook was already set by
		// IgnoreFBDeeplink.
		if (isIgnoreFB)
		{
			return;
		}
		Debug.Log("DeepLinkCallback 1: " + result.RawResult);
		if (!string.IsNullOrEmpty(result.TargetUrl))
		{
			Debug.Log("DeepLinkCallback 2: " + result.TargetUrl);
			// A URL with channel parameters is cached in PlayerPrefs under UTMFB. Otherwise the
			// value cached on an earlier launch is reused, and if there is none the UTM data is
			// cleared.
			if (result.TargetUrl.Contains("channel") || result.TargetUrl.Contains("sub_channel"))
			{
				string text = StringClass.RemoveSpace(result.TargetUrl);
				PlayerPrefs.SetString("UTMFB", text);
				PlayerPrefs.Save();
				ClientConfigs.UTMDataFacebook = new UTMData(text);
				if (ClientConfigs.UTMDataFacebook != null)
				{
					FB.LogAppEvent("App Install", 1f, ClientConfigs.UTMDataFacebook.listQuere);
					Debug.Log("Parse facebook done: " + JsonConvert.SerializeObject(ClientConfigs.UTMDataFacebook));
				}
				else
				{
					Debug.Log("Parse facebook null");
				}
			}
			else if (PlayerPrefs.HasKey("UTMFB"))
			{
				string @string = PlayerPrefs.GetString("UTMFB");
				ClientConfigs.UTMDataFacebook = new UTMData(@string);
				if (ClientConfigs.UTMDataFacebook != null)
				{
					FB.LogAppEvent("App Install", 1f, ClientConfigs.UTMDataFacebook.listQuere);
					Debug.Log("Parse facebook done: " + JsonConvert.SerializeObject(ClientConfigs.UTMDataFacebook));
				}
				else
				{
					Debug.Log("Parse facebook null");
				}
			}
			else
			{
				ClientConfigs.UTMDataFacebook = null;
			}
		}
		// Set for every result that wasn't ignored, including one with an empty TargetUrl.
		ClientConfigs.LoadedUTMFacebook = true;
	}

	void OnHideUnity(bool isGameShown)
	{
	}

	protected override void StartView()
	{
		base.StartView();
		textVersion.text = "Version: " + ServerConfigs.productVersion;
		int @int = PlayerPrefs.GetInt("SoundMute", 0);
		// SoundMute 0, which is also the default when the key is unset, enables sound; any other
		// value mutes it.
		AudioManager.EnableSound(@int == 0);
		// -1 is SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
	}

	public override void OnCompleteKeyStep(string scene = "Lobby")
	{
		nextScene = scene;
		LogManager.Log("Send key success", LType.LogInfo);
		Hide();
	}

	private void ChangeProgressValue(float val, float duration)
	{
		slider.DOValue(val, duration).SetEase(Ease.Linear).OnComplete(delegate
		{
			Hide();
		});
	}

	public void SliderValueChange()
	{
		// Truncates the slider value to a whole percent; for example, 0.756 shows 75%.
		int percent = (int)(slider.value * 100f);
		txtProcessPercent.text = "Vui lòng đợi trong giây lát... <color=yellow>" + percent.ToString() + "%</color>";
	}

	public override void Hide(UnityAction callback = null)
	{
		logo.transform.DOLocalMoveY(1000f, 0.3f).SetEase(Ease.Linear).SetDelay(0.3f);
		slider.transform.DOLocalMoveY(-1000f, 0.3f).SetEase(Ease.Linear).SetDelay(0.3f)
			.OnComplete(delegate
			{
				// With no nextScene set, the loader is destroyed without switching scenes.
				if (!string.IsNullOrEmpty(nextScene))
				{
					SwitchScene(nextScene);
					StartLoadScene();
				}
				UnityEngine.Object.Destroy(base.gameObject);
			});
	}
}
