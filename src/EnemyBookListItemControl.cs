using UnityEngine;

/// <summary>
/// One row of the enemy and monster books.
/// </summary>
public class EnemyBookListItemControl : MonoBehaviour {

	public UISprite	slotImage_			= null;
	public UISprite	enemyIconBoxImage_	= null;
	public UISprite	enemyIconImage_		= null;
	public UILabel	enemyNameText_		= null;
	public UILabel	enemyDescText_		= null;
	public UILabel	enemyCntText_		= null;

	/// <summary>
	/// Like the item book's rows: an unknown entry keeps its texts, with a black icon and grey text.
	/// </summary>
	public void SetSlotInfo(bool bKnown, string iconName, string enemyName, string enemyDesc, string cntText)
	{
		enemyIconImage_.spriteName = iconName;
		HeroGlobal.Instance.ClearString();
		enemyNameText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("[{0}]", enemyName).ToString();
		enemyDescText_.text = enemyDesc;
		enemyCntText_.text = cntText;

		Color textColor = bKnown ? Color.white : Color.gray;
		enemyIconImage_.color = bKnown ? Color.white : Color.black;
		enemyNameText_.color = textColor;
		enemyDescText_.color = textColor;
		enemyCntText_.color = textColor;
	}
}
