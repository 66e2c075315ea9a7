/*
 * Holds the seat, chip name and user id of a chip; Init sets all three together.
 */
using UnityEngine;

public class ChipView : MonoBehaviour
{
	[HideInInspector] public Transform Seat;
	[HideInInspector] public string ChipName;
	[HideInInspector] public string userId;

	internal void Init(string chipName, Transform fromSeat, string userId)
	{
		Seat = fromSeat;
		ChipName = chipName;
		this.userId = userId;
	}
}
