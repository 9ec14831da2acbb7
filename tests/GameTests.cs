/*
 * Game rule tests run through the Play and Host helpers: dealing, pair removal and undo, hints,
 * shuffles, pausing, winning and losing, restart, tile sets, sound, saving and tile matching.
 * MainScript.pieces holds one slot per tile position, and a null slot means the tile is gone.
 * Clear and Keep work on that array directly. Clear searches for a full clearing order and puts
 * every slot back afterwards. Keep removes tiles for good to set up an end-of-game board. Tests
 * that resize the screen set it back to 800 by 480 when they finish.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void EasyDealsEachOrdinaryFaceFourTimesAndEachSeasonAndFlowerOnce()
    {
        Play.Start();
        Play.Game("easy");
        TileScript[] tiles = Play.Tiles();
        Assert.Equal(144, tiles.Length);
        // Ids 1 to 34 appear four times each and ids 35 to 42 once each: 136 + 8 = 144 tiles.
        for (int id = 1; id <= 42; id++) Assert.Equal(id <= 34 ? 4 : 1, tiles.Count(t => t.TileID == id));
    }

    [Theory]
    [InlineData("medium")]
    [InlineData("hard")]
    public void MediumAndHardDealABoardThatCanBeCleared(string difficulty)
    {
        Play.Start();
        Play.Game(difficulty);
        Assert.Equal(144, Play.Tiles().Length);
        // A fresh seen set is passed in, so the search starts with no remembered states.
        Assert.True(Clear(new HashSet<string>()));
    }

    /// <summary>Removes free matching pairs, backtracking, until the board is empty.</summary>
    static bool Clear(HashSet<string> seen)
    {
        GameObject[] pieces = MainScript.pieces;
        // Every slot being null means the board has been cleared, which counts as success.
        if (pieces.All(p => p == null)) return true;
        // A board state is keyed by one '0' or '1' per slot, so a state reached through a
        // different order of removals is searched only once. The search gives up after 20000
        // states.
        if (!seen.Add(string.Concat(pieces.Select(p => p == null ? '0' : '1'))) || seen.Count > 20000) return false;
        // Free tiles are tried highest coord.y first.
        TileScript[] free = Play.Tiles().Where(t => t.isFree()).OrderByDescending(t => t.coord.y).ToArray();
        for (int i = 0; i < free.Length; i++)
            for (int j = i + 1; j < free.Length; j++)
            {
                if (!free[i].equal(free[j])) continue;
                // Removes the pair by nulling both slots, then searches on from the smaller board.
                pieces[free[i].index] = pieces[free[j].index] = null;
                bool cleared = Clear(seen);
                // Both slots are restored before the result is checked, so pieces ends up as it
                // started whether or not the search succeeds.
                pieces[free[i].index] = free[i].gameObject;
                pieces[free[j].index] = free[j].gameObject;
                if (cleared) return true;
            }
        return false;
    }

    [Fact]
    public void TappingAFreeMatchingPairRemovesItAndUndoPutsItBack()
    {
        Play.Start();
        MainScript main = Play.Game();
        TileScript[] pair = Play.FreePair();
        Vector3[] places = pair.Select(t => t.transform.position).ToArray();
        int[] slots = pair.Select(t => t.index).ToArray();

        // Before any pair is taken, pressing undo reports that it is disabled.
        Assert.Equal("undo is disabled", Host.Press("undo"));
        Assert.Null(Host.TapTile(slots[0]));
        Assert.True(pair[0].selected);
        Assert.Null(Host.TapTile(slots[1]));
        Host.Run(0.2f);
        Assert.Null(MainScript.pieces[slots[0]]);
        Assert.Null(MainScript.pieces[slots[1]]);
        // Both slots empty after 0.2 s, leaving 142 of 144 pieces.
        Assert.Equal(142, main.piecesLeftCount());

        Play.Press("undo");
        for (int i = 0; i < 2; i++)
        {
            GameObject back = MainScript.pieces[slots[i]];
            Assert.NotNull(back);
            // Undo puts each tile back in its own slot at its old position with its old face.
            Assert.Equal(places[i], back.transform.position);
            Assert.Equal(pair[i].TileID, back.GetComponent<TileScript>().TileID);
        }
        // One undo uses one of the three backs and leaves undo disabled again.
        Assert.Equal(2, main.AvailableBacks);
        Assert.Equal("undo is disabled", Host.Press("undo"));
    }

    [Fact]
    public void ALockedTileIsNotTakenAndKeepsTheSelection()
    {
        Play.Start();
        Play.Game();
        TileScript free = Play.Tiles().First(t => t.isFree());
        // The locked tile comes from the bottom layer, coord.y 0, so it is not free.
        TileScript locked = Play.Tiles().First(t => !t.isFree() && t.coord.y == 0);
        Host.TapTile(free.index);
        Host.TapTile(locked.index);
        Assert.True(free.selected);
        Assert.False(locked.selected);
        Assert.Equal(144, Play.Tiles().Length);
    }

    /// <summary>Leaves only the given tiles on the board.</summary>
    static void Keep(params TileScript[] keep)
    {
        // Tiles to keep are matched by slot index. Every other occupied slot is deactivated and
        // nulled.
        for (int i = 0; i < MainScript.pieces.Length; i++)
            if (MainScript.pieces[i] != null && !keep.Any(k => k.index == i))
            {
                MainScript.pieces[i].SetActive(false);
                MainScript.pieces[i] = null;
            }
    }

    [Fact]
    public void HintHighlightsOneFreeMatchingGroupThreeTimesAGame()
    {
        Play.Start();
        MainScript main = Play.Game();
        for (int left = 3; left > 0; left--)
        {
            Play.Press("hint");
            Assert.True(Play.Shown("NGUIAskHint"));
            // Each hint asks first, and the label counts down 3, 2, 1 before the three hints are
            // used up.
            Assert.Equal(left + " Hint(s) left", Play.Label("LabelHintLeft"));
            Play.Press("hint-yes");
            Assert.False(Play.Shown("NGUIAskHint"));
        }
        // Highlighted tiles are found by checking whether their material is the PlaneHintMat
        // instance. All of them must be free and match the first one.
        TileScript[] lit = Play.Tiles().Where(t => t.PlaneObj.GetComponent<Renderer>().material == GlobalVariables.Instance.PlaneHintMat).ToArray();
        Assert.True(lit.Length >= 2);
        Assert.All(lit, t => Assert.True(t.isFree() && t.equal(lit[0])));
        Assert.True(main.particlesContainer.transform.childCount >= 2);
        Assert.Equal("hint is disabled", Host.Press("hint"));

        Play.Press("shuffle");
        // Declining the shuffle prompt leaves all three shuffles.
        Play.Press("shuffle-no");
        Assert.False(Play.Shown("NGUIAskShuffle"));
        Assert.Equal(3, main.AvailableShuffles);
    }

    [Fact]
    public void ShuffleDealsTheSameFacesAgainAndClearsUndo()
    {
        Play.Start();
        MainScript main = Play.Game();
        Play.TakePair();
        // The sorted ids record which faces are on the board, and ids records their order by slot.
        string before = string.Join(",", Play.Tiles().Select(t => t.TileID).OrderBy(i => i));
        int[] ids = Play.Tiles().Select(t => t.TileID).ToArray();

        Play.Press("shuffle");
        Assert.Equal("3 Shuffle(s) left", Play.Label("LabelShuffleLeft"));
        Play.Press("shuffle-yes");
        // The shuffle keeps the same faces but in a different order, leaves at least one match,
        // and uses one shuffle. Undo is disabled afterwards even though a pair had been taken.
        Assert.Equal(before, string.Join(",", Play.Tiles().Select(t => t.TileID).OrderBy(i => i)));
        Assert.NotEqual(ids, Play.Tiles().Select(t => t.TileID).ToArray());
        Assert.True(main.hasMatch());
        Assert.Equal(2, main.AvailableShuffles);
        Assert.Equal("undo is disabled", Host.Press("undo"));
    }

    [Fact]
    public void EscapePausesTheClockUntilResume()
    {
        Play.Start();
        MainScript main = Play.Game();
        Host.Key(KeyCode.Escape);
        Host.Run(0.2f);
        Assert.True(Play.Shown("NGUIPause"));
        // The time label stays frozen for 3 s while paused and starts moving again after resume.
        string frozen = Play.Label("LabelTime");
        Host.Run(3);
        Assert.Equal(frozen, Play.Label("LabelTime"));
        Play.Press("resume");
        Assert.False(main.isPaused);
        Host.Run(3);
        Assert.NotEqual(frozen, Play.Label("LabelTime"));
    }

    [Fact]
    public void ClearingTheBoardWinsSavesTheBestTimeAndBackGoesToDifficulty()
    {
        Play.Start();
        MainScript main = Play.Game();
        // Keeping only one free matching pair means the next two taps empty the board.
        Keep(Play.FreePair());
        Host.Run(1);
        TileScript[] pair = Play.Tiles();
        Host.TapTile(pair[0].index);
        Host.TapTile(pair[1].index);
        Host.Run(0.3f);
        Assert.Equal(MainScript.enumGameIs.Win, main.gameIs);
        Assert.True(Play.Shown("NGUIGameWin"));
        Assert.True(main.LabelTxtNewBestTime.gameObject.activeInHierarchy);
        // The best time is stored under "all fours" and the win label shows it through
        // Common.FormatSeconds.
        Assert.True(Common.getBestTimeTable("all fours") > 0);
        Assert.Equal(Common.FormatSeconds(Common.getBestTimeTable("all fours")), main.LabelTxtWinTime.text);
        Assert.Equal(1, Common.getGameWonCount());

        Host.Key(KeyCode.Escape);
        // Escape on the win screen goes back to Home with the difficulty panel open.
        Host.Run(0.5f);
        Assert.Equal("Home", Engine.CurrentScene);
        Assert.True(Play.Shown("PanelDifficulty"));
    }

    [Fact]
    public void TheSeventhWinOffersRemoveAdsThenKeepsTheNewBestTime()
    {
        Play.Start();
        // With 6 wins already stored, this win is the seventh.
        PlayerPrefs.SetInt("woncount", 6);
        MainScript main = Play.Game();
        Keep(Play.FreePair());
        Host.TapTile(Play.Tiles()[0].index);
        Host.TapTile(Play.Tiles()[1].index);
        Host.Run(0.3f);
        Assert.True(Play.Shown("NGUIRemoveAds"));
        Assert.False(Play.Shown("NGUIGameWin"));
        Play.Press("removeads-close");
        Assert.True(Play.Shown("NGUIGameWin"));
        Assert.True(main.LabelTxtNewBestTime.gameObject.activeInHierarchy);
    }

    [Fact]
    public void NoMatchAsksToShuffleAndWithNoShuffleLeftTheGameIsLost()
    {
        Play.Start();
        MainScript main = Play.Game();
        TileScript[] free = Play.Tiles().Where(t => t.isFree()).ToArray();
        // Keeping two free tiles that do not match leaves no move, and GrayTiles runs the check
        // for one.
        TileScript a = free[0], b = free.First(t => !t.equal(a));
        Keep(a, b);
        main.GrayTiles();
        Host.Run(0.3f);
        Assert.True(Play.Shown("NGUIAskNoMoreMatches"));
        Assert.Equal("3 Shuffle(s) left", Play.Label("LabelShuffleLeft"));
        // No order of these two faces makes a match: the retries still spend one shuffle.
        Play.Press("shuffle-yes");
        Assert.Equal(2, main.AvailableShuffles);

        Play.Start();
        main = Play.Game();
        free = Play.Tiles().Where(t => t.isFree()).ToArray();
        a = free[0]; b = free.First(t => !t.equal(a));
        // With no shuffles left, the same dead board is a loss, and the loss is added to the
        // counter.
        main.AvailableShuffles = 0;
        Keep(a, b);
        main.GrayTiles();
        Host.Run(0.3f);
        Assert.Equal(MainScript.enumGameIs.Lost, main.gameIs);
        Assert.True(Play.Shown("NGUIGameLost"));
        Assert.Equal(1, Common.getGameLostCount());
    }

    [Fact]
    public void RestartDealsAFreshBoardWithEveryCounterBack()
    {
        Play.Start();
        MainScript main = Play.Game();
        Play.TakePair();
        Play.Press("hint");
        Play.Press("hint-yes");
        Play.Press("restart");
        // Restart brings back all 144 pieces, three hints and three backs, and undo starts
        // disabled again.
        Assert.Equal(144, main.piecesLeftCount());
        Assert.Equal(3, main.AvailableHints);
        Assert.Equal(3, main.AvailableBacks);
        Assert.Equal("undo is disabled", Host.Press("undo"));
    }

    [Fact]
    public void TileSetsCycleAreSavedAndComeBackAtTheNextDeal()
    {
        string data = Play.Start();
        MainScript main = Play.Game();
        TileScript tile = Play.Tiles()[0];
        // The UVs are captured first to show that changing the tile set swaps the material but
        // keeps each face's mapping.
        Vector2[] face = tile.PlaneObj.GetComponent<MeshFilter>().mesh.uv;
        Play.Press("tiles");
        Assert.Equal(1, main.currentPlaneIndex);
        Assert.Equal(main.PlaneBaseMat[1], GlobalVariables.Instance.PlaneBaseMat);
        Assert.Equal(face, tile.PlaneObj.GetComponent<MeshFilter>().mesh.uv);
        Play.Press("tiles");
        Play.Press("tiles");
        // Three presses bring the index back to 0, so the sets cycle through three entries. The
        // fourth press leaves index 1, which the reload brings back.
        Assert.Equal(0, main.currentPlaneIndex);
        Play.Press("tiles");

        Play.Restart(data);
        main = Play.Game();
        Assert.Equal(1, main.currentPlaneIndex);
    }

    [Fact]
    public void SoundOffSwapsBothButtonsIsSavedAndSilencesTaps()
    {
        string data = Play.Start();
        MainScript main = Play.Game();
        Play.Press("sound");
        Assert.False(GlobalVariables.Instance.soundActivated);
        foreach (GameObject button in new[] { main.buttonSoundLandscape, main.buttonSoundPortrait })
        {
            Assert.Equal("sound_off", button.GetComponent<UIImageButton>().normalSprite);
            Assert.Equal("sound_off", button.transform.FindChild("Background").GetComponent<UISprite>().spriteName);
        }

        Play.Restart(data);
        Play.Game();
        Assert.False(GlobalVariables.Instance.soundActivated);
        // With sound off, tapping a tile writes no "sound:" line to the captured output.
        Assert.DoesNotContain("sound:", Play.Output(() => Host.TapTile(Play.FreePair()[0].index)));
    }

    [Fact]
    public void QuitSavesEachSlotOfTheBoard()
    {
        string data = Play.Start();
        Play.Game();
        Play.TakePair();
        Application.Quit();
        // The save file has one byte per slot: 0 for an empty slot, or 1 followed by the TileID
        // byte. That makes 142 * 2 + 2 = 286 bytes after one pair is taken.
        byte[] saved = File.ReadAllBytes(Path.Combine(data, "MySavedGame.game"));
        List<byte> expected = new List<byte>();
        foreach (GameObject p in MainScript.pieces)
            if (p == null) expected.Add(0); else { expected.Add(1); expected.Add((byte)p.GetComponent<TileScript>().TileID); }
        Assert.Equal(expected.ToArray(), saved);
        Assert.Equal(142 * 2 + 2, saved.Length);
    }

    [Fact]
    public void SeasonsAndFlowersMatchWithinTheirGroupOnly()
    {
        Play.Start();
        Play.Game();
        TileScript a = Play.Tiles()[0], b = Play.Tiles()[1];
        // Each case is {first id, second id, 1 if they match}. Ordinary faces match only the same
        // id, 35 to 38 match each other, 39 to 42 match each other, and faces never match across
        // these groups.
        int[][] cases = { new[] { 5, 5, 1 }, new[] { 5, 6, 0 }, new[] { 35, 38, 1 }, new[] { 39, 42, 1 }, new[] { 38, 39, 0 }, new[] { 34, 35, 0 } };
        foreach (int[] c in cases)
        {
            a.TileID = c[0];
            b.TileID = c[1];
            Assert.Equal(c[2] == 1, a.equal(b));
        }
    }

    [Fact]
    public void TheBorderBlocksTapsForTenFramesAndATapOnNothingClearsTheSelection()
    {
        Play.Start();
        MainScript main = Play.Game();
        TileScript tile = Play.FreePair()[0];
        Host.Tap(Camera.main.WorldToScreenPoint(GameObject.Find("Border").transform.position));
        // A tap on the border sets canClickOnTile above zero, and the next tile tap is ignored
        // while it stays set.
        Assert.True(main.canClickOnTile > 0);
        Host.TapTile(tile.index);
        Assert.False(tile.selected);
        Host.Run(0.4f);
        Host.TapTile(tile.index);
        Assert.True(tile.selected);
        // A tap at (2, 2) hits no tile and clears the selection.
        Host.Tap(new Vector2(2, 2));
        Assert.False(tile.selected);
    }

    [Fact]
    public void TheTutorialShowsForTheFirstThreeGamesAndEscapeClosesItFirst()
    {
        Play.Start();
        Play.Press("play");
        Play.Press("easy");
        // The tutorial shows for the first game and two restarts, then not for the fourth game.
        // Escape closes it without opening the pause panel.
        Play.Press("all fours");
        Assert.True(Play.Shown("NGUITuto"));
        Assert.True(GameObject.Find("TutoPage1").activeSelf);
        Host.Key(KeyCode.Escape);
        Host.Run(0.3f);
        Assert.False(Play.Shown("NGUITuto"));
        Assert.False(Play.Shown("NGUIPause"));
        Play.Press("restart");
        Play.Press("tuto-close");
        Play.Press("restart");
        Assert.True(Play.Shown("NGUITuto"));
        Play.Press("tuto-close");
        Play.Press("restart");
        Assert.False(Play.Shown("NGUITuto"));
    }

    [Theory]
    [InlineData(800, 480)]
    [InlineData(480, 800)]
    public void TheCameraBacksOffUntilTheBoardFits(int width, int height)
    {
        Play.Start(SystemLanguage.English, width, height);
        Play.Game();
        // In both orientations, every tile's position projects inside the camera's pixel
        // rectangle.
        Rect screen = Camera.main.pixelRect;
        foreach (TileScript t in Play.Tiles())
            Assert.True(screen.Contains(Camera.main.WorldToScreenPoint(t.transform.position)));
        Screen.width = 800;
        Screen.height = 480;
    }
}
