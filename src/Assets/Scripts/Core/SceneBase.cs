using UnityEngine.SceneManagement;

/// <summary>
/// A view that owns a scene. SwitchScene names the scene to go to (and its asset bundle, if it
/// comes from one); StartLoadScene then loads it, so a view can finish its hide animation between
/// the two.
/// </summary>
public class SceneBase : ViewBase
{
    private string bundleToLoad;
    private string sceneToLoad;

    public virtual void SwitchScene(string sceneName)
    {
        bundleToLoad = null;
        sceneToLoad = sceneName;
    }

    public void SwitchScene(string bundleName, string sceneName)
    {
        bundleToLoad = bundleName;
        sceneToLoad = sceneName;
    }

    public void StartLoadScene()
    {
        if (string.IsNullOrEmpty(sceneToLoad))
        {
            return;
        }

        string sceneName = sceneToLoad;
        string bundleName = bundleToLoad;
        sceneToLoad = null;
        bundleToLoad = null;
        LogManager.Log("Load scene " + sceneName + (bundleName != null ? " from " + bundleName : string.Empty), LType.LogInfo);
        if (!string.IsNullOrEmpty(bundleName))
        {
            LoadAssetBundle.LoadScene(bundleName, sceneName);
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
