/*
 * At Awake, copies product, push and version settings from the assigned AppVersionData asset into
 * static ServerConfigs fields.
 */
using UnityEngine;

public class AppVersion : MonoBehaviour
{
    public enum AppPlatform
    {
        iOS,
        Android,
        Windows
    }

    public enum AppEnum
    {
        ChipClub,
        ChipClubLongHo,
        ChipHo
    }

    public AppEnum currentApp;
    public AppPlatform currentPlatform = AppPlatform.Android;
    public AppVersionData appVersionData;

    private void Awake()
    {
        // Only the Android-suffixed fields are read, whatever currentPlatform or currentApp hold;
        // appVersionData must be assigned or Awake throws a NullReferenceException.
        ServerConfigs.productId = appVersionData.ProductIdAndroid;
        ServerConfigs.productName = appVersionData.ProductNameAndroid;
        ServerConfigs.PushwooshAppCode = appVersionData.PushwooshAppCodeAndroid;
        ServerConfigs.PushwooshGcmNumber = appVersionData.PushwooshGcmNumberAndroid;
        ServerConfigs.productVersion = appVersionData.ProductVersion;
        ServerConfigs.serverVersion = appVersionData.ServerVersion;
        ServerConfigs.AssetBundleURL = appVersionData.AssetBundleUrl;
    }
}
