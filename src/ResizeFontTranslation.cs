/*
 * At Start, shrinks the object it is attached to, and recolors it for some languages, according to
 * the current language code from BaseTextManager, which is created if it does not exist yet. Each
 * language has a percentage field defaulting to 100, and only the branch for the active code runs.
 * Languages with no branch, such as English, French and Spanish, are left untouched.
 */
using UnityEngine;

public class ResizeFontTranslation : MonoBehaviour {

    /// <summary>
    /// Percent of the original x and y scale; z is never changed. Values of 100 or more are
    /// ignored, except for ThaiResize.
    /// </summary>
    public float JapaneseResize = 100;
	public float KoreanResize = 100;
	public float ChineseResize = 100;
	public float LithuanianResize = 100;
	public float PortugueseResize = 100;
	public float ItalianResize = 100;
	public float CzechResize = 100;
	public float GermanResize = 100;
	public float FinnishResize = 100;
	public float DannishResize = 100;
	public float IndonesianResize = 100;
	public float NorwegianResize = 100;
	public float RussianResize = 100;
	public float SwedishResize = 100;
	public float ThaiResize = 100;
	public float TurcResize = 100;
	public float GrecResize = 100;

    /// <summary>
    /// Each flag recolors the UILabel on this object for its language, so a UILabel component is
    /// needed when a flag is set.
    /// </summary>
    public bool GrecToBlackLabel = false;
    public bool ThaiToBlackLabel = false;
    public bool RusseToWhiteLabel = false;

    void Start()
    {
		// Each test calls GetLang again, but the code comes from the lang field set once when the
		// manager was created, so every test compares against the same value.
		if(BaseTextManager.GetLang().Equals("ja")){
			if(JapaneseResize < 100){
				// A JapaneseResize of 80 turns a local scale of (2, 2, 1) into (1.6, 1.6, 1).
				transform.localScale = new Vector3(transform.localScale.x*(JapaneseResize/100),transform.localScale.y*(JapaneseResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("ko")){
			if(KoreanResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(KoreanResize/100),transform.localScale.y*(KoreanResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("zhcn")){
			if(ChineseResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(ChineseResize/100),transform.localScale.y*(ChineseResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("lt")){
			if(LithuanianResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(LithuanianResize/100),transform.localScale.y*(LithuanianResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("ptbr")){
			if(PortugueseResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(PortugueseResize/100),transform.localScale.y*(PortugueseResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("it")){
			if(ItalianResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(ItalianResize/100),transform.localScale.y*(ItalianResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("cs")){
			if(CzechResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(CzechResize/100),transform.localScale.y*(CzechResize/100),transform.localScale.z);
			}
		}
		else if(BaseTextManager.GetLang().Equals("de")){
			if(GermanResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(GermanResize/100),transform.localScale.y*(GermanResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("fi")){
			if(FinnishResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(FinnishResize/100),transform.localScale.y*(FinnishResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("lt")){
			if(FinnishResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(FinnishResize/100),transform.localScale.y*(FinnishResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("da")){
			if(DannishResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(DannishResize/100),transform.localScale.y*(DannishResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("id")){
			if(IndonesianResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(IndonesianResize/100),transform.localScale.y*(IndonesianResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("no")){
			if(NorwegianResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(NorwegianResize/100),transform.localScale.y*(NorwegianResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("ru")){
			if(RussianResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(RussianResize/100),transform.localScale.y*(RussianResize/100),transform.localScale.z);
			}
			// The color change for Russian does not depend on the resize value and happens even
			// when RussianResize is 100.
			if(RusseToWhiteLabel)
			{
                gameObject.GetComponent<UILabel>().color = new Color(255,255,255);
			}
		}else if(BaseTextManager.GetLang().Equals("sv")){
			if(SwedishResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(SwedishResize/100),transform.localScale.y*(SwedishResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("th")){
			// Unlike the other branches there is no below-100 check, so ThaiResize can also
			// enlarge the object: 125 turns a scale of 1 into 1.25.
			transform.localScale = new Vector3(transform.localScale.x*(ThaiResize/100),transform.localScale.y*(ThaiResize/100),transform.localScale.z);
			if(ThaiToBlackLabel)
			{
                // Black text for Thai when ThaiToBlackLabel is set; Greek below does the same with
                // GrecToBlackLabel, and Russian switches to white.
                gameObject.GetComponent<UILabel>().color = new Color(0, 0, 0);
			}
		}else if(BaseTextManager.GetLang().Equals("tr")){
			if(TurcResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(TurcResize/100),transform.localScale.y*(TurcResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang().Equals("el")){
			// Greek uses the Grec-named fields: GrecResize for size and GrecToBlackLabel for
			// color.
			if(GrecResize < 100){
				transform.localScale = new Vector3(transform.localScale.x*(GrecResize/100),transform.localScale.y*(GrecResize/100),transform.localScale.z);
			}
			if(GrecToBlackLabel)
			{
                gameObject.GetComponent<UILabel>().color = new Color(0, 0, 0);
			}
		}
	
	}

    void Update()
    {
    }
}
