/*
 * Holds per-platform product, Facebook and push settings, plus shared bundle and version strings,
 * as an editable asset that AppVersion reads at startup.
 */
using UnityEngine;

/// <summary>
/// Adds an Assets create-menu entry that makes a new asset named AppData.
/// </summary>
[CreateAssetMenu(fileName = "AppData", menuName = "App Version/App Data", order = 1)]
public class AppVersionData : ScriptableObject
{
    public string ProductIdAndroid;
    public string ProductNameAndroid;
    
    public string FacebookIdAndroid;
    public string FacebookNameAndroid;
    
    public string PushwooshAppCodeAndroid;
    public string PushwooshGcmNumberAndroid;

    public string _________________________________________;
    /// <summary>
    /// The iOS and Windows groups repeat the Android field set under their own suffixes.
    /// </summary>
    public string ProductIdIOS;
    public string ProductNameIOS;
    
    public string FacebookIdIOS;
    public string FacebookNameIOS;
    
    public string PushwooshAppCodeIOS;
    public string PushwooshGcmNumberIOS;

    public string __________________________________________;
    public string ProductIdWin;
    public string ProductNameWin;

    public string FacebookIdWin;
    public string FacebookNameWin;

    public string PushwooshAppCodeWin;
    public string PushwooshGcmNumberWin;

    public string ___________________________________________;
    /// <summary>
    /// These three are shared by every platform.
    /// </summary>
    public string AssetBundleUrl;
    public string ProductVersion;
    public string ServerVersion;
}
