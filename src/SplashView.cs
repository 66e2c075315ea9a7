/*
 * Startup screen that keeps the device awake, waits for the asset bundles, then loads the lobby
 * scene and shows its progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SplashView : MonoBehaviour
{
    public Slider slider;
    public Text textProgress;
    public Text textVersion;

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    IEnumerator Start()
    {
        textVersion.text = "Version: " + ServerConfigs.productVersion ;
        while (!LoadAssetBundle.isAssetBundleDone)
        {
            yield return new WaitForSeconds(0.1f);
        }

        LoadAssetBundle.LoadScene("scene_lobby", "Loading", null, DownloadingCallback);
    }

    void DownloadingCallback(int percent)
    {
        slider.value = percent / 100f;
        // The progress bar never drops below 5% so it stays visible: percent 2 gives 0.02, raised
        // to 0.05, while the text still reads 2%.
        if (slider.value < 0.05f)
        {
            slider.value = 0.05f;
        }
        textProgress.text = "Vui lòng đợi trong giây lát... <color=yellow>" + percent + "%</color>";
    }
}
