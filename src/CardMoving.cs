using UnityEngine;

/*
 * ステージ５（GameManager_P04）のカード　tag Card
 * 表はcardtypeのパン（1～9）、99は焦げカード
 */
public class CardMoving : MonoBehaviour
{
	public int cardtype;
	// 表向きか
	public bool isOpen;
	// そろえ済みか
	public bool isFinish;

	// 裏
	public Sprite CardBack;
	// 表　cardtype 1～9
	public Sprite[] CardFront;
	// 焦げカード
	public Sprite CardKoge;

	/// <summary>
	/// めくる（裏なら表、表なら裏にする）
	/// </summary>
	public void Tap()
	{
		isOpen = !isOpen;
		SetSprite();
	}

	/// <summary>
	/// 裏向きに戻す（配り直し）
	/// </summary>
	public void Reset()
	{
		isOpen = false;
		isFinish = false;
		SetSprite();
	}

	void SetSprite()
	{
		if (isOpen == false)
		{
			GetComponent<SpriteRenderer>().sprite = CardBack;
		}
		else if (cardtype == 99)
		{
			GetComponent<SpriteRenderer>().sprite = CardKoge;
		}
		else
		{
			GetComponent<SpriteRenderer>().sprite = CardFront[cardtype - 1];
		}
	}
}
