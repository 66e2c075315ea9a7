/*
 * Each frame sets this object's local z rotation to the negative of its parent's, cancelling the
 * parent's spin.
 */
using UnityEngine;

public class UIRotateBalance : MonoBehaviour
{
	private void Awake()
	{
		this.myTransform = base.transform;
		this.parentTransform = this.myTransform.parent;
	}

	private void Update()
	{
		this.myTransform.localEulerAngles = new Vector3(0f, 0f, -this.parentTransform.localEulerAngles.z);
	}

	private Transform parentTransform;

	private Transform myTransform;
}
