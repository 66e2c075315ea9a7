/*
 * Paints the six faces of a die from lstSprite, rotating the assignment so the face at index
 * DiceResult - 1 gets the sprite for result.
 */
using UnityEngine;

public class DiceView : MonoBehaviour
{
	public int DiceResult;
	public Sprite[] lstSprite;
	public SpriteRenderer[] lstFace;

	internal void SetResult(int result)
	{
		// Example: DiceResult 1 and result 2 give faces 0 to 5 the sprites 2, 3, 4, 5, 0, 1;
		// result must be a valid sprite index.
		lstFace[DiceResult - 1].sprite = lstSprite[result];
		lstFace[DiceResult % 6].sprite = lstSprite[(result + 1) % 6];
		lstFace[(DiceResult + 1) % 6].sprite = lstSprite[(result + 2) % 6];
		lstFace[(DiceResult + 2) % 6].sprite = lstSprite[(result + 3) % 6];
		lstFace[(DiceResult + 3) % 6].sprite = lstSprite[(result + 4) % 6];
		lstFace[(DiceResult + 4) % 6].sprite = lstSprite[(result + 5) % 6];
	}
}
