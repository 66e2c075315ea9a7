using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys out every image under this object with the shared grayscale material, or restores their
/// own look.
/// </summary>
public class GrayScale : MonoBehaviour
{
    private static Material grayMaterial;

    private bool isGray;

    public void SetGrayScale(bool isGray)
    {
        this.isGray = isGray;
        if (grayMaterial == null)
        {
            grayMaterial = Resources.Load<Material>("Shaders/GrayScale/GrayScale");
        }
        foreach (Image image in GetComponentsInChildren<Image>(true))
        {
            // A null material returns the image to its default look.
            image.material = isGray ? grayMaterial : null;
        }
    }

    public void EnableGrayScale(bool enable)
    {
        SetGrayScale(enable);
    }
}
