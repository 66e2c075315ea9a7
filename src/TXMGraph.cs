/*
 * Base component for history graphs: Awake reads the RectTransform size and splits it into steps,
 * e.g. width 280 over 15 points gives 20 per step; subclasses fill InitData.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.XocDia.Network.TXM;

public abstract class TXMGraph : MonoBehaviour
{
	public List<TXMHistory> history;

	protected RectTransform rect;

	public float width;

	public float height;

	public float widthOfset;

	public float heightOfset;

	protected float maxHistory = 15;

	public abstract void InitData(List<TXMHistory> data);

	// Use this for initialization
	void Awake()
	{
		rect = GetComponent<RectTransform>();
		if (rect != null)
		{
			width = rect.rect.width;
			height = rect.rect.height;
			widthOfset = width / (maxHistory - 1);
			heightOfset = height / 6;
		}
	}
}
