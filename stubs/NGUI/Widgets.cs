// Stand-in for NGUI's widgets: labels, sprites, slider, scroll bar, input field and panel.
using System.Globalization;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text;
	// Table texts write line breaks as the two characters \n.
	public string textEx { get { return text; } set { text = value == null ? null : value.Replace("\\n", "\n"); } }
	internal override string Describe() { return text == null ? null : text.Replace('\n', ' '); }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }
	public enum Flip { Nothing, Horizontally }
	public Flip flip = Flip.Nothing;
	public float fillAmount = 1f;
	/// <summary>
	/// Always Simple in this stub; NGUI's sprite type can be set to Sliced, Tiled or Filled.
	/// </summary>
	public virtual Type type { get { return Type.Simple; } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
	internal override string Describe()
	{
		string s = spriteName;
		if (type != Type.Simple) s += " (" + type + ")";
		if (fillAmount < 1f) s += " fill " + fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
		return s == null ? null : s.Trim();
	}
}

public class UISlider : MonoBehaviour
{
	public float value = 1f;
	internal override string Describe() { return value.ToString("0.##", CultureInfo.InvariantCulture); }
}

public class UIScrollBar : MonoBehaviour { }

public class UIInput : MonoBehaviour
{
	public string value = "";
	internal override string Describe() { return value; }
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}
