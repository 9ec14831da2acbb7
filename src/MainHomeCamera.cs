/*
 * Drives the home menu. PanelToDisplay holds the current screen, and every change goes through
 * switchDisplay, which shows that screen's panels after a short delay. Start makes the plugin
 * calls and signs in on the first launch. It picks the opening panel from one-shot flags in
 * GlobalVariables, then builds one ItemGrid tile per sprite in the table atlas. In Update the
 * Android back key walks the panels backwards unless the MMUSIA list is open, and the camera turns
 * slowly about the vertical axis.
 */
using System.Collections;
using UnityEngine;

public class MainHomeCamera : MonoBehaviour
{
    public GameObject PanelHome;
    public GameObject PanelDifficulty;
    public GameObject PanelTableSelection;
    public GameObject PanelQuit;
    public GameObject PanelBackButton;
    public GameObject PanelAchievOrLeaderboard;
    public UIGrid TableSelectionGrid;
    public GameObject prefabItemTableSelection;
    public UIAtlas atlasTables;
    public UIDraggableCamera DraggableCameraForLevelSelection;
    public UIDraggablePanel DraggablePanel;
    public GameObject AppOfDayIOSButton;
    public GameObject NewsButton;
    public GameObject GameCenterButton;
    public GameObject FacebookButton;
    public GameObject RemoveAdsButton;
    public GameObject promoButton;
    public GameObject DialogRestorePurchases;

    public enum enumPanelToDisplay
    {
        Home,
        Difficulty,
        TableSelection,
        Quit,
        popupAchiev,
        dialogRestorePurchases,
    }

    public enumPanelToDisplay PanelToDisplay;
    /// <summary>
    /// Set and cleared by MMUSIAListOpen and MMUSIAListClose. While it is true, the back key is
    /// ignored.
    /// </summary>
    public bool mmusiaIsOpen = false;

    /// <summary>
    /// Waits five seconds and then quits the application.
    /// </summary>
    IEnumerator killMeBetaExpired()
    {
        yield return new WaitForSeconds(5);
        Application.Quit();
    }

    void Start()
    {
        if (Common.firstLaunch())
        {
            PluginScript.Instance.GPGSLogin();
            Common.setFirstLaunch();
        }
        PluginScript.Instance.showPromo();
        PluginScript.Instance.track("Home");
        PluginScript.Instance.hidePub(0);
        PluginScript.Instance.startAsk4Rate();
        // switchDisplayThread waits 0.1 s before it reads PanelToDisplay, and Start finishes
        // first. So this early call still shows the panel chosen just below.
        switchDisplay();
		
        // These flags are one-shot, cleared as soon as they are used. Only a plain arrival on Home
        // adds to the launch count.
        if (GlobalVariables.Instance.HomeSelectTableDirect) {			
			GlobalVariables.Instance.HomeSelectTableDirect = false;
			PanelToDisplay = MainHomeCamera.enumPanelToDisplay.TableSelection;
		} else if (GlobalVariables.Instance.HomeSelectDifficultyDirect) {			
			GlobalVariables.Instance.HomeSelectDifficultyDirect = false;
			PanelToDisplay = MainHomeCamera.enumPanelToDisplay.Difficulty;
		} else {
			Common.addGameLaunchedCount();
			PanelToDisplay = MainHomeCamera.enumPanelToDisplay.Home;
		}
		
        //fill tableselectiongrid
        for (int i = 0; i < atlasTables.spriteList.Count; i++)
        {
            // The sprite named testing.mhx gets no tile.
            if(atlasTables.spriteList[i].name != "testing.mhx"){
                GameObject newTableSelection = Instantiate(prefabItemTableSelection) as GameObject;
                ItemGrid itemGridScript = newTableSelection.GetComponent<ItemGrid>();
                itemGridScript.UISlicedSprite.GetComponent<UISlicedSprite>().spriteName = atlasTables.spriteList[i].name;
                UIPanel panel = newTableSelection.transform.GetComponent<UIPanel>();
                // The instance's own UIPanel component is removed before it is parented under the
                // grid.
                Destroy(panel);
                newTableSelection.transform.parent = TableSelectionGrid.transform;
                newTableSelection.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                // This x position of 135 * (i + 1) gives 135 for i = 0 and 405 for i = 2. It is
                // only provisional, because TableSelectionGrid.Reposition below lays the children
                // out again.
                newTableSelection.transform.localPosition = new Vector3(135 * (i + 1), 0, 0);
                // Both extensions are stripped, so a sprite named pool.mha becomes the table name
                // pool, which the setter shows as POOL.
                itemGridScript.TableName = atlasTables.spriteList[i].name.Replace(".mhx", string.Empty).Replace(".mha", string.Empty);
                newTableSelection.GetComponent<UIDragPanelContents>().draggablePanel = DraggablePanel;
                // setItem is called only after TableName is set, because it looks up the best time
                // by that name.
                newTableSelection.GetComponent<ItemGrid>().setItem();
            }
        }
        TableSelectionGrid.Reposition();

        // A second call once the grid is filled. It shows the same panel, with TableSelectionGrid
        // repositioned if table selection is the target.
        switchDisplay();
        
    }

    /// <summary>
    /// The menu buttons: a panel, then a difficulty that leads to the table selection.
    /// </summary>
    public void showPanel(enumPanelToDisplay panel)
    {
        PanelToDisplay = panel;
        switchDisplay();
    }

    /// <summary>
    /// Stores the chosen difficulty globally, then moves on to the table list.
    /// </summary>
    public void selectDifficulty(GlobalVariables.enumDifficulty difficulty)
    {
        GlobalVariables.Instance.currentDifficulty = difficulty;
        showPanel(enumPanelToDisplay.TableSelection);
    }

    void MMUSIAListOpen(){
        mmusiaIsOpen = true;
    }
    void MMUSIAListClose(){
        mmusiaIsOpen = false;
    }

    void Update()
    {
        // Turns 5 degrees per second about world up, independent of frame rate.
        transform.Rotate(Vector3.up * 5 * Time.deltaTime);

        //handle Android BACK key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The back-key map sends Home to Quit and TableSelection to Difficulty. Difficulty,
            // Quit, popupAchiev and dialogRestorePurchases all go back to Home.
            if (mmusiaIsOpen == false) {
            if (PanelToDisplay == enumPanelToDisplay.Home)
            {
                PanelToDisplay = enumPanelToDisplay.Quit;
                switchDisplay();
            }
            else if (PanelToDisplay == enumPanelToDisplay.TableSelection)
            {
                PanelToDisplay = enumPanelToDisplay.Difficulty;
                switchDisplay();
            }
            else if (PanelToDisplay == enumPanelToDisplay.Difficulty)
            {
                PanelToDisplay = enumPanelToDisplay.Home;
                switchDisplay();
            }
            else if (PanelToDisplay == enumPanelToDisplay.Quit)
            {
                PanelToDisplay = enumPanelToDisplay.Home;
                switchDisplay();
            }
            else if (PanelToDisplay == enumPanelToDisplay.popupAchiev)
            {
                PanelToDisplay = enumPanelToDisplay.Home;
                switchDisplay();

            }
            else if (PanelToDisplay == enumPanelToDisplay.dialogRestorePurchases)
            {
                PanelToDisplay = enumPanelToDisplay.Home;
                switchDisplay();

            }
            }
        }
    }

    public void switchDisplay()
    {
        // The coroutine is started by name, and rapid calls each start one. Each reads
        // PanelToDisplay only when its delay ends, so all of them show the latest value.
        StartCoroutine("switchDisplayThread");
    }

    IEnumerator switchDisplayThread()
    {
        yield return new WaitForSeconds(0.1f);

        // All seven panels are hidden first, so only the ones enabled for the current value below
        // stay visible.
        PanelHome.SetActiveRecursively(false);
        PanelDifficulty.SetActiveRecursively(false);
        PanelTableSelection.SetActiveRecursively(false);
        PanelBackButton.SetActiveRecursively(false);
        PanelQuit.SetActiveRecursively(false);
        PanelAchievOrLeaderboard.SetActiveRecursively(false);
        DialogRestorePurchases.SetActiveRecursively(false);
        switch (PanelToDisplay)
        {
            case enumPanelToDisplay.Home:
                PanelHome.SetActiveRecursively(true);
                break;

            case enumPanelToDisplay.Difficulty:
                PanelDifficulty.SetActiveRecursively(true);
                PanelBackButton.SetActiveRecursively(true);
                break;

            case enumPanelToDisplay.TableSelection:
                PanelTableSelection.SetActiveRecursively(true);
                PanelBackButton.SetActiveRecursively(true);
                // This needs a ResizeGridSelection on the same GameObject. It runs before
                // Reposition so the grid uses the cell sizes for the current orientation.
                GetComponent<ResizeGridSelection>().setOrientation();
                TableSelectionGrid.Reposition();
                break;

            case enumPanelToDisplay.Quit:
                PanelQuit.SetActiveRecursively(true);
                break;
            case enumPanelToDisplay.popupAchiev:
                PanelAchievOrLeaderboard.SetActiveRecursively(true);
                PanelBackButton.SetActiveRecursively(true);
                break;
            case enumPanelToDisplay.dialogRestorePurchases:
                DialogRestorePurchases.SetActiveRecursively(true);
                break;
        }
    }
}
