/*
 * Covers how screen shape and size affect the cameras and the device kind, which edition-only
 * objects remain, and the formatting helpers in Common. Tests that change Screen put it back to
 * 800×480 at 160 dpi afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void AFourByThreeScreenIsLetterboxedAndItsUiFitted()
    {
        Play.Start(SystemLanguage.English, 1024, 768);
        Play.Game();
        Camera ui = NGUITools.FindCameraForLayer(8);
        // The main camera uses 0.75 of the height, offset by (1 - 0.75) / 2 = 0.125, so the bands
        // above and below are equal.
        Assert.Equal(0.75f, Camera.main.rect.height, 4);
        Assert.Equal(0.125f, Camera.main.rect.y, 4);
        Assert.Equal(0.75f, ui.rect.height, 4);
        // Works out to 0.78125 * 0.8 = 0.625.
        Assert.Equal(800f / 1024 * (1024f / 768 / (5f / 3)), ui.orthographicSize, 4);
        Screen.width = 800;
        Screen.height = 480;
    }

    [Theory]
    [InlineData(1024, 768, 132, PubChooser.DeviceType.BigTablet)]
    [InlineData(1280, 800, 213, PubChooser.DeviceType.SmallTablet)]
    [InlineData(1080, 1920, 480, PubChooser.DeviceType.Phone)]
    public void TheDeviceKindFollowsTheScreensSizeInInches(int width, int height, float dpi, PubChooser.DeviceType kind)
    {
        Screen.width = width;
        Screen.height = height;
        Screen.dpi = dpi;
        // These sizes give diagonals of about 9.7, 7.1 and 4.6 inches.
        Assert.Equal(kind, PubChooser.getDeviceType());
        // isTablet holds for both tablet kinds and is false only for a phone.
        Assert.Equal(kind != PubChooser.DeviceType.Phone, Common.isTablet());
        Screen.width = 800;
        Screen.height = 480;
        Screen.dpi = 160;
    }

    [Fact]
    public void EditionObjectsRemoveThemselvesOutsideTheirBuild()
    {
        Play.Start();
        Assert.Null(GameObject.Find("IOSOnly"));
        Assert.Null(GameObject.Find("OnlyOBRETIX"));
        Assert.NotNull(GameObject.Find("AndroidOnly"));
        Assert.NotNull(GameObject.Find("NotOBRETIX"));
    }

    [Fact]
    public void CommonFormatsCountsTimesAndShares()
    {
        Assert.Equal("007", Common.int2String000(7));
        Assert.Equal("0042", Common.int2String0000(42));
        // The true flag appends hundredths. Without it, the fraction is dropped.
        Assert.Equal("01:05.25", Common.FormatSeconds(65.25f, true));
        Assert.Equal("01:05", Common.FormatSeconds(65.25f));
        Assert.Equal(50, Common.getPourcent(1, 2));
        // 3 out of 2 is capped at 100, not 150.
        Assert.Equal(100, Common.getPourcent(3, 2));
        int[] shuffled = Common.RandomizeIntArray(Enumerable.Range(0, 20).ToArray());
        // The shuffle keeps the same twenty values, each once. Only their order may change.
        Assert.Equal(Enumerable.Range(0, 20), shuffled.OrderBy(i => i));
    }
}
