/*
 * Shows a cached splash picture: on Awake, if PlayerPrefs has a base64 string under SplashImage,
 * it is decoded into a texture on this object's RawImage.
 */
using Assets.Scripts.XocDia.Controllers.Api.INF;
using UnityEngine;
using UnityEngine.UI;

public class SplashImage : MonoBehaviour {

    [HideInInspector]
    public RawImage LoadingImage;

    void Awake()
    {
        LoadingImage = GetComponent<RawImage>();
        LoadLocalSplashImage();
    }

    void LoadLocalSplashImage()
    {
        if (PlayerPrefs.HasKey("SplashImage"))
        {
            string base64Str = PlayerPrefs.GetString("SplashImage");
            byte[] data = System.Convert.FromBase64String(base64Str);

            // The 1×1 size is only a start. LoadImage resizes the texture to the decoded image.
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(data);
            LoadingImage.texture = texture;
        }
    }
}
