/*
 * Exercises the home scene's menu flow, its table grid and the start of a game, all driven through
 * the Play, Host and Engine helpers. ShownPanels turns the watched panel objects into the names of
 * those active now, so each check expects exactly one visible panel. A switch that depends on
 * time, such as the first move away from PanelHome, only shows after a Host.Run call. Escape
 * presses are each followed by a 0.2 second run before the panel is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// Skips null entries and inactive objects, and leaves out PanelBackButton, which can be active
    /// alongside a panel. A one-element result therefore means a single panel is shown.
    /// </summary>
    static string[] ShownPanels()
    {
        return Scenes.Watched.Where(w => w != null && w.activeInHierarchy && w.name != "PanelBackButton").Select(w => w.name).ToArray();
    }

    [Fact]
    public void OnePanelAtATimeAndBackWalksTheMenu()
    {
        Play.Start();
        Assert.Equal(new[] { "PanelHome" }, ShownPanels());
        // The press returns null and the home panel stays until time is run, so the change to
        // PanelDifficulty is delayed and not immediate.
        Assert.Null(Host.Press("play"));
        Assert.Equal(new[] { "PanelHome" }, ShownPanels());
        Host.Run(0.1f);
        Assert.Equal(new[] { "PanelDifficulty" }, ShownPanels());
        Play.Press("hard");
        Assert.Equal(new[] { "PanelTableSelection" }, ShownPanels());

        // From table selection, Escape steps back to difficulty and then home. On home it opens
        // PanelQuit, and a further Escape on PanelQuit returns home.
        foreach (string next in new[] { "PanelDifficulty", "PanelHome", "PanelQuit", "PanelHome" })
        {
            Host.Key(KeyCode.Escape);
            Host.Run(0.2f);
            Assert.Equal(new[] { next }, ShownPanels());
        }

        // Each pair holds a button name and the popup it opens. Escape on either popup goes
        // straight back to PanelHome.
        foreach (string[] popup in new[] { new[] { "achievements", "PanelAchievOrLeaderboard" }, new[] { "restore", "DialogRestorePurchases" } })
        {
            Play.Press(popup[0]);
            Assert.Equal(new[] { popup[1] }, ShownPanels());
            Host.Key(KeyCode.Escape);
            Host.Run(0.2f);
            Assert.Equal(new[] { "PanelHome" }, ShownPanels());
        }

        // While the list opened by this message is up, Escape leaves PanelHome in place. Once the
        // close message is sent, Escape opens the quit panel again as usual.
        GameObject.Find("HomeCamera").SendMessage("MMUSIAListOpen");
        Host.Key(KeyCode.Escape);
        Host.Run(0.2f);
        Assert.Equal(new[] { "PanelHome" }, ShownPanels());
        GameObject.Find("HomeCamera").SendMessage("MMUSIAListClose");
        Host.Key(KeyCode.Escape);
        Host.Run(0.2f);
        Assert.Equal(new[] { "PanelQuit" }, ShownPanels());
        Play.Press("quit-yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheGridListsTheTablesWithTheirBestTimes()
    {
        // The string from Start is handed to Restart, so the best time saved before it is still
        // there when the scene reloads.
        string data = Play.Start();
        // 83.4 seconds is shown as "01:23" further down: 1 minute and 23 seconds, with the
        // fraction dropped.
        Common.saveBestTimeTable("all fours", 83.4f);
        Play.Restart(data);
        // A table named after testing.mhx ends the atlas.
        Engine.LoadScene("Home");
        UIAtlas atlas = GameObject.Find("TablesAtlas").GetComponent<UIAtlas>();
        // The sprite is added after the scene loads. The grid later lists it as "zebra", without
        // the extension.
        atlas.spriteList.Add(new UIAtlas.Sprite { name = "zebra.mha" });
        Host.Run(0.5f);
        Play.Press("play");
        Play.Press("easy");
        // Items are sorted by name so the check does not depend on the order in which the grid
        // placed them.
        ItemGrid[] items = Host.TableItems().OrderBy(i => i.TableName).ToArray();
        Assert.Equal(new[] { "all fours", "fortress", "zebra" }, items.Select(i => i.TableName));
        Assert.Equal("ALL FOURS", items[0].UILabelTableName.GetComponent<UILabel>().text);
        Assert.Equal("01:23", items[0].UILabelUnder.GetComponent<UILabel>().text);
        // Fortress has no saved time, so its label is empty and not a zero time.
        Assert.Equal("", items[1].UILabelUnder.GetComponent<UILabel>().text);

        // The other version's grid filler keeps every sprite, testing.mhx too.
        MainTableSelectionScript other = new GameObject("OtherGrid").AddComponent<MainTableSelectionScript>();
        other.grid = new GameObject("OtherGridItems").AddComponent<UIGrid>();
        other.atlas = atlas;
        other.prefabItemTableSelection = Camera.main.GetComponent<MainHomeCamera>().prefabItemTableSelection;
        Host.Run(Host.Frame);
        // The count takes in every sprite of the atlas, one more than the three tables listed
        // above.
        Assert.Equal(4, other.grid.transform.childCount);

        // From one landscape shape to another, the main camera takes the new aspect.
        Screen.width = 640;
        Host.Run(Host.Frame);
        // With the height at 480, the width of 640 gives an aspect of about 1.3333.
        Assert.Equal(640f / 480, Camera.main.aspect, 4);
        // Puts the width back to 800 so that later tests start from the usual screen.
        Screen.width = 800;
    }

    [Fact]
    public void PickingADifficultyAndATableDealsThatTable()
    {
        Play.Start();
        MainScript main = Play.Game("medium", "fortress");
        Assert.Equal("Game", Engine.CurrentScene);
        Assert.Equal(GlobalVariables.enumDifficulty.Medium, GlobalVariables.Instance.currentDifficulty);
        // Loads the same table file directly so that each tile can be checked against the
        // coordinate at its index. The z value is negated in the tile's position.
        Layout fortress = new Layout("AllTables/fortress");
        fortress.load();
        foreach (TileScript t in Play.Tiles())
            Assert.Equal(new Vector3(fortress.coords[t.index].x, fortress.coords[t.index].y, -fortress.coords[t.index].z), t.transform.position);
        // A freshly dealt fortress has all 144 pieces left.
        Assert.Equal(144, main.piecesLeftCount());
    }
}
