/*
 * Fills one leaderboard row's texts from a RecordItem and chooses a medal sprite from its rank,
 * with the sprites assigned in the Inspector.
 */
using UnityEngine.UI;
using UnityEngine;

public class RecordUIItem : SliderElemet
{
	[SerializeField]
	Text m_userPosition;
	[SerializeField]
	Text m_userName;
	[SerializeField]
	Text m_userScore;
	[SerializeField]
	Text m_userLvl;
	[SerializeField]
	Image m_prizePlaceIcon;
	[SerializeField, Header("Records sprites:")]
	PrizeSprites m_prizeSprites;

	[System.Serializable]
	struct PrizeSprites
	{
		public Sprite firstRecordSprite;
		public Sprite secondRecordSprite;
		public Sprite thirdRecordprite;
		public Sprite normalRecordSprite;
	}

	public void InitData(RecordItem _item)
	{
		m_userPosition.text = _item.p.ToString();
		m_userName.text = _item.n.ToString();
		// A row whose name is exactly "..." shows "..." for score and level instead of numbers.
		m_userScore.text = _item.n == "..."? "..."  :  _item.s.ToString();
		m_userLvl.text = _item.n == "..." ? "..." : _item.l.ToString();
		m_prizePlaceIcon.sprite = GetSpriteFromPrizePlace(_item.p);
		// When sl equals 1, position, name and score turn yellow while level keeps its default
		// color; any other value sets them white.
		m_userPosition.color = _item.sl == 1 ? Color.yellow : Color.white;
		m_userName.color = _item.sl == 1 ? Color.yellow : Color.white;
		m_userScore.color = _item.sl == 1 ? Color.yellow : Color.white;
	}

	/// <summary>
	/// Ranks 1, 2 and 3 get the matching medal; every other value, including 0 or negative, gets
	/// the normal sprite.
	/// </summary>
	private Sprite GetSpriteFromPrizePlace(int prizePlace)
	{
		switch(prizePlace)
		{
		    case 1:
			    return m_prizeSprites.firstRecordSprite;
		    case 2:
			    return m_prizeSprites.secondRecordSprite;
		    case 3:
			    return m_prizeSprites.thirdRecordprite;
		    default:
			    return m_prizeSprites.normalRecordSprite;
		}

	}
}
