using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Orders images by local Y position, lowest first; the other image must be non-null.
/// </summary>
public class ImageComparator : Image, IComparable<Image>
{
    public int CompareTo(Image other)
    {
        Vector3 position = this.gameObject.GetComponent<Transform>().localPosition;
        return position.y.CompareTo(other.gameObject.GetComponent<Transform>().localPosition.y);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
