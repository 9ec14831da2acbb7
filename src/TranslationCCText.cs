/*
 * At start, picks this object's UILabel font from the current language code, then replaces the
 * label's text with its translation. The Japanese, Chinese and Korean fonts also turn white text
 * black. The shared Foo96px font and the default font recolor the label light blue when
 * recolorMeIfFoo is set. Without a UILabel, nothing changes.
 */
using UnityEngine;

public class TranslationCCText : MonoBehaviour
{
	public UIFont DefaultFont;
	public UIFont FontJap;
	public UIFont FontChinese;
	public UIFont FontKorean;
    public UIFont Foo96px;
    public UIFont FontEL;
    public UIFont FontTH;
	public bool recolorMeIfFoo;
	public bool removeAdsLabel;
	public bool translateMe=true;
	
	
    void Start()
    {
        string s = BaseTextManager.GetLang();
        // Every later GetComponent call relies on this check passing.
        if (GetComponent<UILabel>() != null)
        {

            if (s == "ja")
            {
                // Each font branch does nothing when its font field is unassigned, so the label
                // keeps its scene font and color.
                if (FontJap != null)
                {
                    // Only exact white is swapped to black; other colors are kept.
                    if (GetComponent<UILabel>().color == Color.white)
                    {
                        GetComponent<UILabel>().color = Color.black;
                    }
                    GetComponent<UILabel>().font = FontJap;
                }
            }
            else if (s == "zhcn")
            {
                if (FontChinese != null)
                {
                    if (GetComponent<UILabel>().color == Color.white)
                    {
                        GetComponent<UILabel>().color = Color.black;
                    }
                    GetComponent<UILabel>().font = FontChinese;
                }
            }
            else if (s == "ko")
            {
                if (FontKorean != null)
                {
                    if (GetComponent<UILabel>().color == Color.white)
                    {
                        GetComponent<UILabel>().color = Color.black;
                    }
                    GetComponent<UILabel>().font = FontKorean;
                }
            }
            else if (s == "lt")
            {
                // lt, cs, tr and ru share the same font and recolor steps.
                if (Foo96px != null)
                {
                    GetComponent<UILabel>().font = Foo96px;
                    if (recolorMeIfFoo)
                    {
                        // The color is 72, 160, 255 out of 255, and alpha stays at 1.
                        GetComponent<UILabel>().color = new Color(72f / 255f, 160f / 255f, 255f / 255f);
                    }
                }
            }
            else if (s == "cs")
            {
                if (Foo96px != null)
                {
                    GetComponent<UILabel>().font = Foo96px;
                    if (recolorMeIfFoo)
                    {
                        GetComponent<UILabel>().color = new Color(72f / 255f, 160f / 255f, 255f / 255f);
                    }
                }
            }
            else if (s == "tr")
            {
                if (Foo96px != null)
                {
                    GetComponent<UILabel>().font = Foo96px;
                    if (recolorMeIfFoo)
                    {
                        GetComponent<UILabel>().color = new Color(72f / 255f, 160f / 255f, 255f / 255f);
                    }
                }
            }
            else if (s == "ru")
            {
                if (Foo96px != null)
                {
                    GetComponent<UILabel>().font = Foo96px;
                    if (recolorMeIfFoo)
                    {
                        GetComponent<UILabel>().color = new Color(72f / 255f, 160f / 255f, 255f / 255f);
                    }
                }
            }
            else if (s == "el")
            {
                // el and th switch the font only and never recolor.
                if (FontEL != null)
                {
                    GetComponent<UILabel>().font = FontEL;
                }
            }
            else if (s == "th")
            {
                if (FontTH != null)
                {
                    GetComponent<UILabel>().font = FontTH;
                }
            }
            else if (DefaultFont != null)
            {
                // A language matched above never reaches this default, even when its own font is
                // null.
                GetComponent<UILabel>().font = DefaultFont;
                if (recolorMeIfFoo)
                {
                    GetComponent<UILabel>().color = new Color(72f / 255f, 160f / 255f, 255f / 255f);
                }
            }
            if (translateMe && GetComponent<UILabel>() != null)
            {
                string key;
                // For removeAdsLabel in fr or en, the lookup key is fixed text. In every other
                // case, the label's current text is the key.
                if (removeAdsLabel && BaseTextManager.GetLang() == "fr")
                {
                    key = "Supprimer pub?";
                }
                else if (removeAdsLabel && BaseTextManager.GetLang() == "en")
                {
                    key = "Remove Ads?";
                }
                else
                {
                    key = GetComponent<UILabel>().text;
                }
                // The label's text is overwritten with the result, so the key is gone after Start.
                GetComponent<UILabel>().text = BaseTextManager.GetText(key);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
