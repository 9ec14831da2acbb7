/*
 * Checks that text, language codes, fonts, colours and scale follow the system language given to
 * Play.Start. French labels take the texts of the language file, while English labels show their
 * keys. The Label helper builds a stand-alone label with a translation component and a resize
 * component. It runs one frame so they apply, and each check then reads the label's resulting
 * font, colour and scale.
 */
using UnityEngine;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void StartedInFrenchTheMenusAndDialogsShowTheFilesTexts()
    {
        Play.Start(SystemLanguage.French);
        Assert.Equal("Jouer", Play.Label("LabelPlay"));
        Assert.Equal("Supprimer la pub ?", Play.Label("LabelRemoveAds"));
        Play.Press("play");
        Assert.Equal("Difficile", Play.Label("LabelHard"));
        Play.Game();
        Play.Press("hint");
        Assert.Equal("3 indice(s) restant(s)", Play.Label("LabelHintLeft"));
        // A key that is not in the file comes back unchanged from GetText.
        Assert.Equal("Pas dans le fichier", BaseTextManager.GetText("Pas dans le fichier"));
    }

    [Fact]
    public void StartedInEnglishTheLabelsShowTheirKeys()
    {
        Play.Start(SystemLanguage.English);
        Assert.Equal("Play", Play.Label("LabelPlay"));
        Assert.Equal("Remove Ads?", Play.Label("LabelRemoveAds"));
        Play.Game();
        Play.Press("shuffle");
        Assert.Equal("3 Shuffle(s) left", Play.Label("LabelShuffleLeft"));
    }

    /// <summary>
    /// Chinese and Portuguese map to regional codes, and Unknown falls back to "en".
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.Japanese, "ja")]
    [InlineData(SystemLanguage.Chinese, "zhcn")]
    [InlineData(SystemLanguage.Portuguese, "ptbr")]
    [InlineData(SystemLanguage.Unknown, "en")]
    public void TheLanguageCodeFollowsTheSystemLanguage(SystemLanguage language, string code)
    {
        Play.Start(language);
        Assert.Equal(code, BaseTextManager.GetLang());
    }

    /// <summary>
    /// All three fonts sit on the label's own object. The same resize value goes to both Japanese
    /// and Thai, and the single frame run lets both components act before the label is returned.
    /// </summary>
    static UILabel Label(bool removeAds, bool recolor, float resize)
    {
        GameObject go = new GameObject("TestLabel");
        UILabel label = go.AddComponent<UILabel>();
        label.text = "Play";
        TranslationCCText t = go.AddComponent<TranslationCCText>();
        t.DefaultFont = go.AddComponent<UIFont>();
        t.FontJap = go.AddComponent<UIFont>();
        t.Foo96px = go.AddComponent<UIFont>();
        t.removeAdsLabel = removeAds;
        t.recolorMeIfFoo = recolor;
        ResizeFontTranslation r = go.AddComponent<ResizeFontTranslation>();
        // The value acts as a percentage: 50 gives a local scale of 0.5 in Japanese. In Russian
        // the scale stays 1.
        r.JapaneseResize = r.ThaiResize = resize;
        r.ThaiToBlackLabel = true;
        Host.Run(Host.Frame);
        return label;
    }

    [Fact]
    public void FontColourAndScaleFollowTheLanguage()
    {
        Play.Start(SystemLanguage.Japanese);
        UILabel label = Label(false, false, 50);
        Assert.Equal(label.GetComponent<TranslationCCText>().FontJap, label.font);
        Assert.True(label.color == Color.black);
        Assert.Equal(0.5f, label.transform.localScale.x);

        Play.Start(SystemLanguage.Russian);
        label = Label(false, true, 50);
        // With recolor set, Russian takes the Foo96px font and the colour (72, 160, 255)/255.
        // German keeps the default font but gets the same colour.
        Assert.Equal(label.GetComponent<TranslationCCText>().Foo96px, label.font);
        Assert.True(label.color == new Color(72f / 255f, 160f / 255f, 1f));
        Assert.Equal(1f, label.transform.localScale.x);

        Play.Start(SystemLanguage.German);
        label = Label(false, true, 100);
        Assert.Equal(label.GetComponent<TranslationCCText>().DefaultFont, label.font);
        Assert.True(label.color == new Color(72f / 255f, 160f / 255f, 1f));

        Play.Start(SystemLanguage.Thai);
        label = Label(false, false, 100);
        // In Thai the font is left null and, with ThaiToBlackLabel set, the colour is black even
        // though recolor is off.
        Assert.Null(label.font);
        Assert.True(label.color == new Color(0, 0, 0));
    }

    /// <summary>
    /// With removeAds set, French and English show the remove-ads text in place of "Play", while
    /// German leaves "Play" as it was.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.French, "Supprimer la pub ?")]
    [InlineData(SystemLanguage.English, "Remove Ads?")]
    [InlineData(SystemLanguage.German, "Play")]
    public void TheRemoveAdsLabelHasAFixedKeyInFrenchAndEnglish(SystemLanguage language, string text)
    {
        Play.Start(language);
        Assert.Equal(text, Label(true, false, 100).text);
    }
}
