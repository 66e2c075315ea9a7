/*
 * Replaces currency placeholders in the attached Text once, on Awake. Matching is case-sensitive:
 * [GOLD] becomes RING, while [Gold] becomes Ring. Text set later is not processed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UITextCurrency : MonoBehaviour
{
	private void Awake()
	{
		this.text = base.GetComponent<Text>();
		this.text.text = this.text.text.Replace("[GOLD]", "Ring".ToUpper());
		this.text.text = this.text.text.Replace("[SILVER]", "Xu".ToUpper());
		this.text.text = this.text.text.Replace("[Gold]", "Ring");
		this.text.text = this.text.text.Replace("[Silver]", "Xu");
	}

	private Text text;
}
