/*
 * Holds a card as two integers, CardNumber and CardType. A card is built from a two-character name
 * or drawn at random.
 */
using System;
using Assets.Scripts.Core.Network;
using UnityEngine;

public class Card { 
	public Card() {
	}

	public Card(string cardName) {
		if (cardName.Length == 2) {
			// The first character is read as one hex digit, so "A2" gives number 10 and type 2.
			// Any other length leaves both at 0, and a null name throws.
			CardNumber = int.Parse(cardName[0].ToString(),System.Globalization.NumberStyles.HexNumber);
			CardType = int.Parse(cardName[1].ToString());
		}
	}
	public static Card randomCard() {
            return new Card()
            {
                CardNumber = UnityEngine.Random.Range(0, 13) + 1,
                CardType = UnityEngine.Random.Range(0, 4)
            };
	}

	public int CardNumber {
		get;
		set;
	}

	public int CardType {
		get;
		set;
	}
}
