/*
 * Runs a tile-matching board game scene: it deals tile IDs onto layout coordinates, handles taps
 * that select and remove matching free pairs, and tracks time, hints, shuffles and undos until the
 * board is cleared or no moves remain. Start calls RestartGame, which loads the layout and then
 * reaches newGame and shuffle through loadGame to assign IDs. Update then frames the camera,
 * checks for win or loss each frame and routes short taps to processClick. The static pieces array
 * is the shared board state: a null entry is a removed tile, and GrayTiles, hasMatch, BackTiles
 * and reshuffleNow all scan it. Removed tiles are kept as inactive clones in piecesRemoved so
 * BackTiles can restore the most recent pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class MainScript : MonoBehaviour
{
    /// <summary>
    /// Path of the board save file, set in RestartGame under the persistent data folder; saveGame
    /// writes to it.
    /// </summary>
    public static string SavedGameFile;
    public GameObject tile;
    public Texture tileset;
    /// <summary>
    /// Tile picked by the first tap of a pair; null when nothing is selected. processClick compares
    /// the next free tile tapped against it.
    /// </summary>
    private TileScript selected;
    private Layout layout;
    /// <summary>
    /// GameObject arrays that stores all the tiles of the game. **NULL** entry means the tile has been removed from the game field.
    /// </summary>
    public static GameObject[] pieces;
    /// <summary>
    /// Stores the tiles that are currently removed from the game field. This is used for Back button
    /// </summary>
    static ArrayList piecesRemoved;
    /// <summary>
    /// Set in RestartGame to the component that last ran it.
    /// </summary>
    public static MainScript instance;
    public Transform target;
    Camera selectedCamera;
    int MODE_EASY = 0;
    int MODE_MEDIUM = 1;
    public int AvailableHints = 3;
    public int AvailableShuffles = 3;
    public int AvailableBacks = 3;
    Quaternion rotation;
    Vector3 position;
    /// <summary>
    /// Used to be able to desmiss a touch.
    /// </summary>
    float lastClick;
    public Material CubeBaseMat;
    public Material CubeRedMat;
    public Material CubeGrayMat;
    public Material CubeHintMat;
    public Material[] PlaneBaseMat;
    public Material[] PlaneRedMat;
    public Material[] PlaneGrayMat;
    public Material[] PlaneHintMat;
    /// <summary>
    /// Index into the four Plane*Mat arrays that picks the current face set; newGame reloads it
    /// from Common.getTilesTemplate and switchTilesMaterial changes it.
    /// </summary>
    public int currentPlaneIndex = 0;
    /// <summary>
    /// Backing field of DisplayGray; when true, GrayTiles paints blocked tiles with the gray
    /// materials.
    /// </summary>
    bool _DisplayGray = true;

    public GameObject LabelTime;
    public GameObject LabelMatches;
    public GameObject LabelMatchesImg;
    public GameObject[] LabelHints;
    public GameObject[] LabelShuffles;
    public GameObject[] LabelBacks;

    /// <summary>
    /// Seconds of play, advanced in Update only while the game is neither finished nor paused.
    /// </summary>
    float currentTime = 0;
    bool finished = false;
    /// <summary>
    /// Time shown while paused or finished; Pausing and the win and loss checks in Update copy
    /// currentTime into it.
    /// </summary>
    float finishedTime = 0;
    public bool isPaused = false;

    public GameObject HintParticles;

    public GameObject NGUIAskNoMoreMatches;
    public GameObject NGUIAskHint;
    public GameObject NGUIAskShuffle;
    public GameObject NGUIPause;
    public GameObject NGUIGameWin;
    public GameObject NGUIGameLost;
    public GameObject NGUITuto;
    public GameObject NGUIRemoveAds;

    public GameObject buttonSoundPortrait;
    public GameObject buttonSoundLandscape;

	public GameObject buttonPromo;

	public AudioClip audioClip;

    public bool StartAnimationDone = false;
    /// <summary>
    /// Frames left during which tile taps are ignored. processClick sets it to 10 after a tap on
    /// the "Border" object and Update lowers it by one per frame, so canClickTiles stays false for
    /// about ten frames.
    /// </summary>
    public int canClickOnTile = 0;
    public enum enumGameIs { Running, Win, Lost };
    public enumGameIs gameIs;
    int hardness = 0;

	
	/// <summary>
	/// Running bounds of all tiles, widened by createTileFromCoord; positionCameraRepere places the
	/// framing markers from them.
	/// </summary>
	float minX;
	float minY;
	float minZ;
	
	float maxX;
	float maxY;
	float maxZ;
	
	public GameObject particlesContainer;
	public GameObject removedContainer;

    public GameObject[] hintButton;
    public GameObject[] shuffleButton;
    public GameObject[] backButton;

    public AudioClip SoundSelectTile;
    public AudioClip SoundUnSelectTile;
    public AudioClip SoundMatchTile;
    public AudioClip SoundLockedTile;
    public AudioClip SoundWrongTile;

    /// <summary>
    /// Camera pose captured in Awake; RestartGame puts the camera back to it before the framing
    /// pass in Update runs again.
    /// </summary>
    private Vector3 initCamPosition;
    private Quaternion initCamRotation;

    public UILabel LabelTxtWinTime;
    public UILabel LabelTxtNewBestTime;
    public UILabel[] LabelShuffleLeft;
    public UILabel LabelHintLeft;

    /// <summary>
    /// Makes the 72-unit label lift happen once, since both Awake and RestartGame attempt it.
    /// </summary>
    private bool repositioned = false;

    /// <summary>
    /// Camera pose recorded at the frame where the framing pass in Update finishes.
    /// </summary>
    private Vector3 finalCamPosition;
    private Quaternion finalCamRotation;

    /// <summary>
    /// Captures the starting camera pose before anything moves the camera. When ads are removed,
    /// the match label, its image and the time label are lifted by 72 local units, so a label at y
    /// = 300 moves to 372.
    /// </summary>
    void Awake()
    {
        initCamPosition = Camera.main.transform.position;
        initCamRotation = Camera.main.transform.rotation;

        bool RemoveAddsPlz = false;

        if (GlobalVariables.Instance.shouldRemoveAdd()) {
            RemoveAddsPlz = true;
        }

        if (RemoveAddsPlz && !repositioned) {
            repositioned = true;
            LabelMatches.transform.localPosition = new Vector3(LabelMatches.transform.localPosition.x, LabelMatches.transform.localPosition.y + 72, LabelMatches.transform.localPosition.z);
            LabelMatchesImg.transform.localPosition = new Vector3(LabelMatchesImg.transform.localPosition.x, LabelMatchesImg.transform.localPosition.y + 72, LabelMatchesImg.transform.localPosition.z);
            LabelTime.transform.localPosition = new Vector3(LabelTime.transform.localPosition.x, LabelTime.transform.localPosition.y + 72, LabelTime.transform.localPosition.z);
		}
    }

    /// <summary>
    /// Marks the game as running, deals a board through RestartGame, reports the start with
    /// difficulty and table name, then starts the periodic ping.
    /// </summary>
    void Start()
    {
        gameIs = enumGameIs.Running;
        RestartGame();

        PluginScript.Instance.track("GameStart/" + GlobalVariables.Instance.currentDifficulty + "/" + GlobalVariables.Instance.TableToLoad);

        StartCoroutine(pingTrack());
    }

    /// <summary>
    /// Each run waits 60 seconds, sends "ping" and starts a fresh copy of itself, so one ping goes
    /// out per minute while this component runs coroutines.
    /// </summary>
    IEnumerator pingTrack() {
        yield return new WaitForSeconds(60);
        PluginScript.Instance.track("ping");
        StartCoroutine(pingTrack());
    }
	
	/// <summary>
	/// Resets everything for a new deal. The camera returns to the Awake pose and readyToPlay is
	/// cleared, so Update repeats the framing pass before tile input resumes.
	/// </summary>
	public void RestartGame() {
        PluginScript.Instance.hidePub(0);

        // Orbit control stays off until Update calls StartNow at the end of the framing pass.
        GetComponent<TBDragOrbitNix>().started = false;

        gameIs = enumGameIs.Running;
        readyToPlay = false;
        StartAnimationDone = false;
        GetComponent<StartCameraAnim>().Reset();
        Camera.main.transform.position = initCamPosition;
        Camera.main.transform.rotation = initCamRotation;

        if (NGUIAskNoMoreMatches.active) {
            NGUIAskNoMoreMatches.SetActiveRecursively(false);
        }
        if (NGUIAskHint.active) {
            NGUIAskHint.SetActiveRecursively(false);
        }
        if (NGUIAskShuffle.active) {
            NGUIAskShuffle.SetActiveRecursively(false);
        }
        if (NGUIPause.active){
            NGUIPause.SetActiveRecursively(false);
        }
        if (NGUIGameWin.active) {
            NGUIGameWin.SetActiveRecursively(false);
        }
        if (NGUIGameLost.active) {
            NGUIGameLost.SetActiveRecursively(false);
        }
        
        // Undo clones from the previous game are destroyed and their list replaced.
        foreach (Transform child in removedContainer.transform) {
            Destroy(child.gameObject);
        }
		piecesRemoved = new ArrayList();
		SavedGameFile = Application.persistentDataPath + "/MySavedGame.game";
        instance = this;

        // Materials are published to GlobalVariables for other code to read; newGame later
        // overwrites the plane entries using the saved template index.
        GlobalVariables.Instance.CubeBaseMat = CubeBaseMat;
        GlobalVariables.Instance.CubeRedMat = CubeRedMat;
        GlobalVariables.Instance.CubeGrayMat = CubeGrayMat;
        GlobalVariables.Instance.CubeHintMat = CubeHintMat;
        GlobalVariables.Instance.PlaneBaseMat = PlaneBaseMat[currentPlaneIndex];
        GlobalVariables.Instance.PlaneRedMat = PlaneRedMat[currentPlaneIndex];
        GlobalVariables.Instance.PlaneGrayMat = PlaneGrayMat[currentPlaneIndex];
        GlobalVariables.Instance.PlaneHintMat = PlaneHintMat[currentPlaneIndex];
		
        // The layout must be loaded before loadGame, because newGame creates one tile per
        // layout.coords entry.
        layout = new Layout("AllTables/" + GlobalVariables.Instance.TableToLoad);
		layout.load();

        // loadGame calls newGame, which creates and shuffles the tiles and runs GrayTiles.
        loadGame();

        currentTime = 0f;
        finishedTime = 0f;
        finished = false;
        // Counters reset after the deal; GameWin grants an achievement only for a counter still at
        // 3.
        AvailableHints = 3;
        AvailableShuffles = 3;
        AvailableBacks = 3;

        LabelTime.GetComponent<UILabel>().text = string.Format(BaseTextManager.GetText("{0}"), Common.FormatSeconds(currentTime));
        for (int i = 0; i < LabelHints.Length; i++) {
            LabelHints[i].GetComponent<UILabel>().text = string.Format(BaseTextManager.GetText("{0}"), AvailableHints);
            LabelHints[i].GetComponent<UILabel>().color = new Color(255,255,255,255);
        }
        for (int i = 0; i < LabelShuffles.Length; i++) {
            LabelShuffles[i].GetComponent<UILabel>().text = string.Format(BaseTextManager.GetText("{0}"), AvailableShuffles);
            LabelShuffles[i].GetComponent<UILabel>().color = new Color(255, 255, 255, 255);
        }
        for (int i = 0; i < LabelBacks.Length; i++) {
            LabelBacks[i].GetComponent<UILabel>().text = string.Format(BaseTextManager.GetText("{0}"), AvailableBacks);
            LabelBacks[i].GetComponent<UILabel>().color = new Color(255, 255, 255, 255);
        }

        // No pair has been removed yet, so undo starts disabled; processClick enables it after the
        // first match.
        for (int i = 0; i < backButton.Length; i++) {
            backButton[i].GetComponent<UIButton>().isEnabled = false;
        }
        for (int i = 0; i < hintButton.Length; i++) {
            hintButton[i].GetComponent<UIButton>().isEnabled = true;
        }
        for (int i = 0; i < shuffleButton.Length; i++) {
            shuffleButton[i].GetComponent<UIButton>().isEnabled = true;
        }

        // The tutorial opens while the stored game counter, read before saveGameCounter runs, is
        // below 3.
        if (Common.getGameCounter() < 3) {
            displayTuto();
        }
        Common.saveGameCounter();

        bool RemoveAddsPlz = false;

        if (GlobalVariables.Instance.shouldRemoveAdd()) {
            RemoveAddsPlz = true;
        }

        // Same one-time label lift as in Awake; the repositioned flag keeps the two from adding up
        // to 144 units. The image is turned off and on again after it moves.
        if (RemoveAddsPlz && !repositioned) {
            repositioned = true;
            LabelMatches.transform.localPosition = new Vector3(LabelMatches.transform.localPosition.x, LabelMatches.transform.localPosition.y + 72, LabelMatches.transform.localPosition.z);
            LabelMatchesImg.transform.localPosition = new Vector3(LabelMatchesImg.transform.localPosition.x, LabelMatchesImg.transform.localPosition.y + 72, LabelMatchesImg.transform.localPosition.z);
            LabelMatchesImg.gameObject.SetActive(false);
            LabelMatchesImg.gameObject.SetActive(true);
            LabelTime.transform.localPosition = new Vector3(LabelTime.transform.localPosition.x, LabelTime.transform.localPosition.y + 72, LabelTime.transform.localPosition.z);
        }

        // The sound buttons for both orientations get the sprite that matches the stored sound
        // setting, for the normal, hover, pressed and background states.
        if (!GlobalVariables.Instance.soundActivated) {
            Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().normalSprite = "sound_off";
            Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().hoverSprite = "sound_off";
            Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().pressedSprite = "sound_off";

            Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().normalSprite = "sound_off";
            Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().hoverSprite = "sound_off";
            Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().pressedSprite = "sound_off";
            
            Camera.main.GetComponent<MainScript>().buttonSoundLandscape.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sound_off";
            Camera.main.GetComponent<MainScript>().buttonSoundPortrait.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sound_off";
        } else {
            Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().normalSprite = "sound_on";
            Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().hoverSprite = "sound_on";
            Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().pressedSprite = "sound_on";

            Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().normalSprite = "sound_on";
            Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().hoverSprite = "sound_on";
            Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().pressedSprite = "sound_on";

            Camera.main.GetComponent<MainScript>().buttonSoundLandscape.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sound_on";
            Camera.main.GetComponent<MainScript>().buttonSoundPortrait.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sound_on";
        }
        // The banner is shown only when ads are not removed; RestartGame hid it at the top.
        if (!GlobalVariables.Instance.shouldRemoveAdd()) {
            PluginScript.Instance.showPub(0, 0, 0);
        }
	}
	
	/// <summary>
	/// Recentres orbit panning. It is ignored during the framing pass or while taps are blocked.
	/// </summary>
	public void resetCamera() {
        if (!readyToPlay) {
            return;
        }
        if (!canClickTiles()) { 
            return;
        }
        GetComponent<TBDragOrbitNix>().ResetPanning();
	}
    
    /// <summary>
    /// Changes the tile face set and restyles the board. With three plane sets, switchTiles cycles
    /// 0, 1, 2, 0. With any other count it toggles between 0 and 1, and without switching an index
    /// above 1 falls back to 0, so index 2 becomes 0. track reports the resulting set name.
    /// Afterwards each live tile re-reads its material, GrayTiles repaints blocked tiles and the
    /// index is saved as the tile template.
    /// </summary>
    public void switchTilesMaterial(bool switchTiles, bool track) {
        if (PlaneBaseMat.Length == 3) {
            if (switchTiles) {
                currentPlaneIndex++;
                if (currentPlaneIndex > 2) {
                    currentPlaneIndex = 0;
                }
            }
            if (track) {
                if (currentPlaneIndex == 0) {
                    PluginScript.Instance.track("SelectTileSet/ClassicSet");
		        } else if (currentPlaneIndex == 1) {
                    PluginScript.Instance.track("SelectTileSet/AlphabetSet");
		        } else {
                    PluginScript.Instance.track("SelectTileSet/ImageSet");
		        }
            }
	    } else {
            if (switchTiles) {
                if (currentPlaneIndex == 0) {
                    currentPlaneIndex = 1;
                } else {
                    currentPlaneIndex = 0;
                }
            } else {
                if (currentPlaneIndex > 1) {
                    currentPlaneIndex = 0;
                }
            }
            if (track) {
                if (currentPlaneIndex == 0) {
                    PluginScript.Instance.track("SelectTileSet/ClassicSet");
                } else {
                    PluginScript.Instance.track("SelectTileSet/MagmaSet");
                }
            }
	    }
        switchMaterialInGlobal();
        for (int i = 0; i < pieces.Length; i++) {
            if (pieces[i] != null) {
                pieces[i].GetComponent<TileScript>().updateMaterial();
            }
        }
        GrayTiles();

        Common.saveTilesTemplate(currentPlaneIndex);
    }

    /// <summary>
    /// Copies the four plane materials for currentPlaneIndex into GlobalVariables; the index must
    /// be within each of the four arrays.
    /// </summary>
    public void switchMaterialInGlobal() {
        GlobalVariables.Instance.PlaneBaseMat = PlaneBaseMat[currentPlaneIndex];
        GlobalVariables.Instance.PlaneRedMat = PlaneRedMat[currentPlaneIndex];
        GlobalVariables.Instance.PlaneGrayMat = PlaneGrayMat[currentPlaneIndex];
        GlobalVariables.Instance.PlaneHintMat = PlaneHintMat[currentPlaneIndex];
    }
    
        /// <summary>
        /// True between ZALRIVIAListOpen and ZALRIVIAListClose; Update ignores Escape while it is
        /// set.
        /// </summary>
        public bool zalriviaIsOpen = false;

        /// <summary>
        /// Hides the banner and sets zalriviaIsOpen.
        /// </summary>
        void ZALRIVIAListOpen() {
            PluginScript.Instance.hidePub(0);
		    zalriviaIsOpen = true;
	    }
	
	    /// <summary>
	    /// Shows the banner again and clears zalriviaIsOpen.
	    /// </summary>
	    void ZALRIVIAListClose() {
            PluginScript.Instance.showPub(0, 0, 0);
		    zalriviaIsOpen = false;
	    }

    
	void Update()
	{
		// Escape is handled before the start animation finishes. It toggles pause while running,
		// and returns to the home scene with the difficulty selection once the game is won or
		// lost. It does nothing while the zalrivia list is open.
		if (Input.GetKeyDown(KeyCode.Escape)) {
            if (zalriviaIsOpen) {
                return;
            }

            if(NGUITuto.activeSelf) {
                hideTuto();
            }

            print("GAMEIS "+gameIs);
            if (gameIs == enumGameIs.Running) {
                if (isPaused) {
                    unPause();
                } else {
                    Pausing();
                }
            } else if (gameIs == enumGameIs.Lost || gameIs == enumGameIs.Win) {
                GlobalVariables.Instance.currentLoadingScene = 1;
                GlobalVariables.Instance.HomeSelectDifficultyDirect = true;
                Application.LoadLevel(GlobalVariables.Instance.scenes[0]);
            }

            return;
        }
        
        // After the Escape check, nothing else runs until the start camera animation reports done.
        // The whole frame is also skipped while any dialog checked by canClickOptionsButtons is
        // open, which stops the clock, the win and loss checks and tile input.
        if (!StartAnimationDone) {
            return;
        }
        if (!canClickOptionsButtons()) {
            return;
        }


        // Counts down the tap block that processClick sets.
        if (canClickOnTile > 0) {
            canClickOnTile--;
        }

        // Framing pass. Each frame, the camera backs off along its own axis at 10 units per second
        // while repere1 projects left of or below the screen, or repere2 right of or above it. It
        // shifts at 5 units per second while repere2 sits higher on screen than the match label as
        // seen by the layer 8 UI camera. readyToPlay stays true only on a frame where no test
        // moves the camera.
        if (!readyToPlay) {
            readyToPlay = true;

            Vector3 r1 = Camera.main.WorldToScreenPoint(repere1.transform.position);
            Vector3 r2 = Camera.main.WorldToScreenPoint(repere2.transform.position);
            if (r1.x < 0 || r1.y < 0) {
                Camera.main.transform.Translate(-Vector3.forward * 10 * Time.deltaTime);
                readyToPlay = false;
            }
            if (r2.x > Screen.width || r2.y > Screen.height) {
                readyToPlay = false;
                Camera.main.transform.Translate(-Vector3.forward * 10 * Time.deltaTime);
            }

            Vector3 repere2ToScreenCoord = Camera.main.WorldToScreenPoint(repere2.transform.position);
            Vector3 labelNGUIToScreenCord = NGUITools.FindCameraForLayer(8).WorldToScreenPoint(LabelMatches.transform.position);
            if (repere2ToScreenCoord.y > labelNGUIToScreenCord.y) {
                readyToPlay = false;
                Camera.main.transform.Translate(-Vector3.down * 5 * Time.deltaTime);
            }

            // Framing done: the pose is stored and orbit control begins. Either way the rest of
            // this frame is skipped.
            if (readyToPlay) {
                finalCamPosition = Camera.main.transform.position;
                finalCamRotation = Camera.main.transform.rotation;
                GetComponent<TBDragOrbitNix>().StartNow();
            }
            return;
        }

        // matchAvailable holds the count from the last hasMatch call, and hasMatch is run again
        // before acting. With no shuffles left and tiles remaining, the game is lost. With
        // shuffles left, the no-more-matches dialog opens, and the dialog check above then keeps
        // Update from reopening it on later frames.
        if (matchAvailable == 0 && AvailableShuffles <= 0 && piecesLeftCount() > 0 && gameIs == enumGameIs.Running) {
            if (!hasMatch()) {
                finishedTime = currentTime;
                GameLost();
            }
        } else if (matchAvailable == 0 && AvailableShuffles > 0 && piecesLeftCount() > 0 && gameIs == enumGameIs.Running && !finished) {
            if(!hasMatch()) {
                NGUIAskNoMoreMatches.SetActiveRecursively(true);
                for (int i = 0; i < LabelShuffleLeft.Length; i++) {
                    LabelShuffleLeft[i].text = string.Format(BaseTextManager.GetText("{0} Shuffle(s) left"), AvailableShuffles);
                }
            }
        }

        // A pieces array with no live entries means every tile was matched.
        if (piecesLeftCount() == 0 && gameIs == enumGameIs.Running) {
            finishedTime = currentTime;
            GameWin();
        }

        // While paused or finished, the label shows the frozen finishedTime and currentTime does
        // not advance.
        if (finished || isPaused) {
            LabelTime.GetComponent<UILabel>().text = string.Format(BaseTextManager.GetText("{0}"), Common.FormatSeconds(finishedTime));
        } else {
            currentTime += Time.deltaTime;
            LabelTime.GetComponent<UILabel>().text = string.Format(BaseTextManager.GetText("{0}"), Common.FormatSeconds(currentTime));
        }

        // Counters are redrawn every frame, so changes made by hint, shuffle and undo show up.
        for (int i = 0; i < LabelHints.Length; i++) {
            LabelHints[i].GetComponent<UILabel>().text = string.Format(BaseTextManager.GetText("{0}"), AvailableHints);
        }
        for (int i = 0; i < LabelShuffles.Length; i++) {
            LabelShuffles[i].GetComponent<UILabel>().text = string.Format(BaseTextManager.GetText("{0}"), AvailableShuffles);
        }
        for (int i = 0; i < LabelBacks.Length; i++) {
            LabelBacks[i].GetComponent<UILabel>().text = string.Format(BaseTextManager.GetText("{0}"), AvailableBacks);
        }


		// A tap counts only if the button is released less than 0.5 seconds after it was pressed;
		// longer presses never reach processClick.
		if (canClickTiles()) {
			if(Input.GetMouseButtonDown(0))
			{
				lastClick = Time.time;
			}else if(Input.GetMouseButtonUp(0) && (Time.time - lastClick) < 0.5f)
			{
				processClick();
			}
		} 
	}
	
	/// <summary>
	/// Number of tiles still on the board, counted as non-null pieces entries.
	/// </summary>
	public int piecesLeftCount() {
        int c = 0;
        for (int i = 0; i < pieces.Length; i++) {
            if (pieces[i] != null) {
                c++;
            }
        }
        return c;
    }

    /// <summary>
    /// Ends a won game. A stored best of 0 counts as no record, so the first win always saves.
    /// Otherwise only a strictly lower time replaces the record. Each helper counter still at 3
    /// earns its achievement.
    /// </summary>
    public void GameWin() {
        PluginScript.Instance.track("GameWin/"+GlobalVariables.Instance.TableToLoad);

        gameIs = enumGameIs.Win;
        finished = true;

        float best = Common.getBestTimeTable(GlobalVariables.Instance.TableToLoad);
        bool isBestTime = false;
        if (best == 0) {
            isBestTime = true;
        } else if (finishedTime < best) {
            isBestTime = true;
        }

        if (isBestTime) {
            LabelTxtNewBestTime.gameObject.SetActive(true);
            Common.saveBestTimeTable(GlobalVariables.Instance.TableToLoad, finishedTime);
        } else {
            LabelTxtNewBestTime.gameObject.SetActive(false);
        }

        // The label is deactivated while its text changes and activated again afterwards.
        LabelTxtWinTime.gameObject.SetActive(false);
        LabelTxtWinTime.text = Common.FormatSeconds(finishedTime);
        LabelTxtWinTime.gameObject.SetActive(true);

        Common.addGameWonCount();

		if(AvailableHints == 3){
		PluginScript.Instance.submitAchievement(PluginScript.AchievementID.ACHIEVEMENTID_NOHINT_ACHIEVEMENT);
		}
		if(AvailableShuffles == 3){
		PluginScript.Instance.submitAchievement(PluginScript.AchievementID.ACHIEVEMENTID_NORESHUFFLE);
		}
		if(AvailableBacks == 3){
		PluginScript.Instance.submitAchievement(PluginScript.AchievementID.ACHIEVEMENTID_NOUNDOS);
		}

            // Without ad removal, a win count that is a multiple of 7 but not of 5 shows the
            // remove-ads panel instead of the win panel: 7, 14, 21 and 28 do, while 35 and 70 do
            // not. showGoodJobAfterRemoveAds opens the win panel afterwards.
            if (!GlobalVariables.Instance.shouldRemoveAdd() && Common.getGameWonCount() % 7 == 0  && Common.getGameWonCount() % 5 != 0) {
                NGUIRemoveAds.SetActiveRecursively(true);
            } else {
                NGUIGameWin.SetActiveRecursively(true);
                if (!isBestTime) {
                    LabelTxtNewBestTime.gameObject.SetActive(false);
                }
            }

    }
    
    /// <summary>
    /// Shown after the remove-ads panel closes. A record was already saved in GameWin, so
    /// finishedTime then equals the stored value.
    /// </summary>
    public void showGoodJobAfterRemoveAds() {
        NGUIRemoveAds.SetActiveRecursively(false);
        NGUIGameWin.SetActiveRecursively(true);

        float best = Common.getBestTimeTable(GlobalVariables.Instance.TableToLoad);
        bool isBestTime = false;
        if (best == 0) {
            isBestTime = true;
        } else if (finishedTime <= best) {
            isBestTime = true;
        }

        if (!isBestTime) {
            LabelTxtNewBestTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the tutorial 0.1 seconds later and lets TutoManager set it up if an instance exists.
    /// </summary>
    public void displayTuto() {
        StartCoroutine("displayTutoThread");
    }

    IEnumerator displayTutoThread() {
        yield return new WaitForSeconds(0.1f);
        NGUITuto.SetActiveRecursively(true);
        if (TutoManager.instance != null) {
            TutoManager.instance.initTuto();
        }
    }

    /// <summary>
    /// Closes the tutorial after 0.1 seconds.
    /// </summary>
    public void hideTuto() {
        StartCoroutine("hideTutoThread");
    }

    IEnumerator hideTutoThread() {
        yield return new WaitForSeconds(0.1f);
        NGUITuto.SetActiveRecursively(false);
    }

    /// <summary>
    /// Ends a lost game. It sets the state and the loss count, then after 0.1 seconds replaces the
    /// no-more-matches dialog with the lost panel.
    /// </summary>
    public void GameLost() {
        PluginScript.Instance.track("GameOver/" + GlobalVariables.Instance.currentDifficulty + "/" + GlobalVariables.Instance.TableToLoad);

        gameIs = enumGameIs.Lost;
        finished = true;
        Common.addGameLostCount();

        StartCoroutine("GameLostThread");
    }

    IEnumerator GameLostThread() {
        yield return new WaitForSeconds(0.1f);
        if (NGUIAskNoMoreMatches.active) {
            NGUIAskNoMoreMatches.SetActiveRecursively(false);
        }
        NGUIGameLost.SetActiveRecursively(true);
    }

    /// <summary>
    /// Resets every live tile to unassigned, with unpaired true and TileID -1. That is the state
    /// that setRandomPieceType and removePair fill in.
    /// </summary>
    private void clearPieces() {
        int n = pieces.Length;
        for (int i = 0; i < n; i++) {
            if (pieces[i] != null) {
                pieces[i].GetComponent<TileScript>().unpaired = true;
                pieces[i].GetComponent<TileScript>().TileID = -1;
            }
        }
    }

    /// <summary>
    /// Tries one pairing deal using c copies of each identical pair. Pairs are assigned until
    /// removePair stops. The result is true when tiles remain unassigned, which means the attempt
    /// failed and shuffle should retry.
    /// </summary>
    private bool smartShuffle(int c)
    {

        // Every tile starts unassigned: unpaired is true and TileID is -1.
        clearPieces();
        // With c copies, the deck holds 34 × c identical pairs plus 4 mixed pairs. c = 2 gives 72
        // pairs, which is 144 tiles; c = 4 gives 140 pairs, which is 280 tiles. On a board with
        // fewer tiles, the extra pairs stay in the deck.
        Stack<Pair> deck = buildDeck(c);
        while (removePair(deck)) ;
        
        return getRemainingBlocCount() != 0;
    }

    /// <summary>
    /// Assigns one pair and marks both tiles as taken (unpaired = false), so isFreeSmartShuffle ignores
    /// them for the next pick. Returns false to stop the loop when an odd number of tiles remain,
    /// or when fewer than two free tiles are available.
    /// </summary>
    private bool removePair(Stack<Pair> deck)
    {
        if (getRemainingBlocCount() % 2 == 1)
        {
            return false;
        }
        Stack<TileScript> freeTiles = getFreeBlocList();
        if (freeTiles.Count < 2)
        {
            return false;
        }
        // The two tiles are distinct because rand removes each pick from the list. The pair is
        // removed from the deck, so each pair is used once.
        TileScript tile1 = freeTiles.rand();
        TileScript tile2 = freeTiles.rand();
        Pair pair = deck.rand();

        tile1.unpaired = false;
        tile2.unpaired = false;

        tile1.TileID = pair.a;
        tile2.TileID = pair.b;
        return true;
    }

    /// <summary>
    /// Builds the pair deck. Each ID from 1 to 34 gets maximum pairs with both halves equal. IDs
    /// 35–38 and 39–42 each form two mixed pairs by drawing without replacement, for example (37,
    /// 35) and (38, 36), so every ID of a group is used once. hasMatch treats each group as a
    /// single match key.
    /// </summary>
    private Stack<Pair> buildDeck(int maximum)
    {
        Stack<Pair> results = new Stack<Pair>();

        //Add the usual triples (playstation, arrows, etc)
        for (int i = 1; i <= 34; ++i)
        {
            for (int j = 0; j < maximum; ++j)
            {
                results.Add(new Pair(i));
            }
        }

        //Season are all displayed randomly and are always 2
        Stack<int> toUse = new Stack<int>();
        toUse.Add(35);
        toUse.Add(36);
        toUse.Add(37);
        toUse.Add(38);

        for (int j = 0; j < 2; j++)
        {
            results.Add(new Pair(toUse.rand(), toUse.rand()));
        }

        //Flowers are all displayed randomly and are always 2
        Stack<int> toUse2 = new Stack<int>();
        toUse2.Add(39);
        toUse2.Add(40);
        toUse2.Add(41);
        toUse2.Add(42);

        for (int j = 0; j < 2; j++)
        {
            results.Add(new Pair(toUse2.rand(), toUse2.rand()));
        }
        return results;
    }

    /// <summary>
    /// Compute the number of tiles remaining (not null in the tiles GameObject arrays)
    /// </summary>
    /// <returns></returns>
    private int getRemainingBlocCount()
    {
        // Counts tiles whose unpaired flag is still true, meaning removePair has not yet given
        // them an ID. Every pieces entry is dereferenced, so this expects a board with no removed
        // tiles, as during newGame.
        int max = pieces.Length;
        int remaining = 0;
        for (int i = 0; i < max; ++i)
        {
            TileScript tile = pieces[i].GetComponent<TileScript>();
            if (tile.unpaired)
            {
                remaining++;
            }
        }
        return remaining;
    }

    /// <summary>
    /// Lists the unassigned tiles that TileScript.isFreeSmartShuffle accepts; like the count above,
    /// it expects no null entries.
    /// </summary>
    private Stack<TileScript> getFreeBlocList()
    {
        Stack<TileScript> freeTiles = new Stack<TileScript>();
        int max = pieces.Length;
        for (int i = 0; i < max; ++i)
        {
            TileScript tile = pieces[i].GetComponent<TileScript>();
            if (tile.unpaired && tile.isFreeSmartShuffle())
            {
                freeTiles.Add(tile);
            }
        }
        return freeTiles;
    }

    /// <summary>
    /// Deals IDs at random with no pairing guarantee. A board of exactly 144 tiles gets four of
    /// each ID from 1 to 34 and one of each from 35 to 42 (136 + 8). Any other size gets only IDs
    /// 1, 1, 2 and 3 on its first four tiles, and the rest stay at -1.
    /// </summary>
    private void randomShuffle(int trycount)
    {
        clearPieces();
        //Check for errors
        if (pieces.Length != (34 * 4) + (4 + 4))
        {
            //Special for tests
            pieces[0].GetComponent<TileScript>().TileID = 1;
            pieces[0].GetComponent<TileScript>().selected = false;
            pieces[0].GetComponent<TileScript>().unpaired = true;

            pieces[1].GetComponent<TileScript>().TileID = 1;
            pieces[1].GetComponent<TileScript>().selected = false;
            pieces[1].GetComponent<TileScript>().unpaired = true;

            pieces[2].GetComponent<TileScript>().TileID = 2;
            pieces[2].GetComponent<TileScript>().selected = false;
            pieces[2].GetComponent<TileScript>().unpaired = true;

            pieces[3].GetComponent<TileScript>().TileID = 3;
            pieces[3].GetComponent<TileScript>().selected = false;
            pieces[3].GetComponent<TileScript>().unpaired = true;
            return;
        }
        //end check
        int maxTiles = 42;
        for (int i = 1; i <= maxTiles; i++)
        {
            setRandomPieceType(i);
            // IDs up to 34 get three more copies on top of the first.
            if (i <= 34)
            {
                setRandomPieceType(i);
                setRandomPieceType(i);
                setRandomPieceType(i);
            }

        }//end for
        // If no free pair exists, the deal is redone with trycount 1 to 10, so there are at most
        // eleven deals.
        if (trycount < 10) {
            if (!hasMatch()) {
                randomShuffle(trycount + 1);
            }
        }
    }//end fn

    /// <summary>
    /// Hard uses four copies per identical pair and Medium uses two. Each retries smartShuffle
    /// while it leaves tiles unassigned, and after eleven failures (safe reaching 11) falls back to
    /// randomShuffle. Any other difficulty deals at random straight away.
    /// </summary>
    public void shuffle()
    {
        if (GlobalVariables.Instance.currentDifficulty == GlobalVariables.enumDifficulty.Hard) {
            int safe = 0;
            while (smartShuffle(4))
            {
                safe++;
                if (safe > 10)
                {
                    randomShuffle(0);
                    break;
                }
            }
        } else if (GlobalVariables.Instance.currentDifficulty == GlobalVariables.enumDifficulty.Medium) {
            int safe = 0;
            while (smartShuffle(2)) {
                safe++;
                if (safe > 10) {
                    randomShuffle(0);
                    break;
                }
            }
        } else {
            randomShuffle(0);
        }
        // The pairing shuffle leaves assigned tiles with unpaired false, so every tile is flagged back
        // before play.
        showAll();
    }

    /// <summary>
    /// Sets unpaired back to true on every tile; it expects no null entries.
    /// </summary>
    private void showAll()
    {
        int max = pieces.Length;
        for (int i = 0; i < max; i++)
        {
            pieces[i].GetComponent<TileScript>().unpaired = true;
        }
    }

    /// <summary>
    /// Picks random indices until it finds a tile still at -1, then gives it ID t. It relies on at
    /// least one such tile remaining, which randomShuffle ensures by placing exactly 144 IDs on 144
    /// tiles.
    /// </summary>
    private void setRandomPieceType(int t)
    {
        int max = pieces.Length;

        while (true)
        {
            int rnd = Random.Range(0, max);
            TileScript tile = pieces[rnd].GetComponent<TileScript>();

            if (tile.TileID == -1)
            {
                tile.TileID = t;
                return;
            }
        }

    }//end fn

    /// <summary>
    /// Wraps the angle by 360 at most once, then clamps it to [min, max]: -370 becomes -10 before
    /// clamping, while -800 only reaches -440.
    /// </summary>
    public static float ClampAngle (float angle , float min , float max) {     
        if (angle < -360) {
            angle += 360;
        }
        if (angle > 360) {
            angle -= 360;
        }
        return Mathf.Clamp(angle,min ,max) ;
    }
	
    /// <summary>
    /// Process touch click
    /// </summary>
    public void processClick()
	{
		// Two-step selection. The first free tile tapped is selected and tapping it again
		// deselects it. A second, different free tile is compared with it. Blocked tiles only play
		// a sound, and a tap that hits no tile clears the selection.
		bool found = false;

        GameObject clickedObject = Common.GetClickedItem( Camera.main );

        if (clickedObject != null) {
            // Tapping the object named "Border" blocks tile taps for ten frames through
            // canClickOnTile.
            if (clickedObject.name == "Border") {
                canClickOnTile = 10;
                return;
            }
            if (clickedObject.name == "tile")
            {
                found = true;
                TileScript tile = clickedObject.transform.GetComponent<TileScript>();

                if (!tile.isFree())
                {
                    if (GlobalVariables.Instance.soundActivated)
                    {
                        NGUITools.PlaySound(SoundLockedTile, 1f, 1f);
                    }
                    return; //If this tile is not free, we simply do nothing.
                }

                if (selected == null)
                {
                    selected = tile;
                    selected.selectMe();
                    if (GlobalVariables.Instance.soundActivated)
                    {
                        NGUITools.PlaySound(SoundSelectTile, 1f, 1f);
                    }
                }
                else if (selected == tile)
                {
                    selected.unselectMe();
                    selected = null;

                    if (GlobalVariables.Instance.soundActivated)
                    {
                        NGUITools.PlaySound(SoundUnSelectTile);
                    }

                }
                else
                {
                    selected.unselectMe();
                    tile.unselectMe();
                    if (selected.equal(tile))
                    {
                        if (GlobalVariables.Instance.soundActivated)
                        {
                            NGUITools.PlaySound(SoundMatchTile, 1f, 1f);
                        }

                        // Clones are pushed in the order tapped tile, then selected tile, before
                        // the live objects are destroyed and their slots nulled. BackTiles takes
                        // the last two entries to restore this pair.
                        piecesRemoved.Add(CloneTileAndDesactivate(pieces[tile.index]));
                        piecesRemoved.Add(CloneTileAndDesactivate(pieces[selected.index]));
                        pieces[tile.index] = null;
                        pieces[selected.index] = null;
 
                        tile.gameObject.active = false;
                        selected.gameObject.active = false;
                        DestroyImmediate(tile.gameObject);
                        DestroyImmediate(selected.gameObject);
                        GrayTiles();
                        removeHints();

                        // Undo is offered once a match exists to undo and backs remain.
                        if (AvailableBacks > 0) {
                            for (int i = 0; i < backButton.Length; i++) {
                                backButton[i].GetComponent<UIButton>().isEnabled = true;
                            }
                        }



                    }
                    else
                    {
                        if (GlobalVariables.Instance.soundActivated)
                        {
                            NGUITools.PlaySound(SoundWrongTile, 1f, 1f);
                        }
                    }
                    // Any second tap ends the selection, whether or not it matched.
                    unselectAll();
                }
            }
        }

        if (!found)
        {
            if (selected != null)
            {
                if (GlobalVariables.Instance.soundActivated)
                {
                    NGUITools.PlaySound(SoundUnSelectTile);
                }
            }
            unselectAll();
        }

    }//end fn

    /// <summary>
    /// Makes an inactive copy of a tile under removedContainer for undo. TileID is copied
    /// explicitly, and BackTiles reads index from the copy to return it to its pieces slot.
    /// </summary>
    public GameObject CloneTileAndDesactivate(GameObject tile) {
        
        GameObject clone = (GameObject)Instantiate(tile);
        clone.name = "tile";
        clone.SetActiveRecursively(false);
        clone.transform.parent = removedContainer.transform;
        clone.GetComponent<TileScript>().TileID = tile.GetComponent<TileScript>().TileID;
        return clone;
    }

    /// <summary>
    /// Undoes the most recent match. With nothing recorded or no backs left, it only disables the
    /// buttons. Otherwise it spends one back and reactivates the last two clones. Each clone goes
    /// back into pieces at its index with its layout coordinate and unpaired true, and is detached
    /// from removedContainer. The clones are then dropped from the list and the board is repainted.
    /// </summary>
    public void BackTiles() {
        if (piecesRemoved.Count <= 0 || AvailableBacks <= 0) {
            for (int i = 0; i < backButton.Length; i++) {
                backButton[i].GetComponent<UIButton>().isEnabled = false;
            }
            return;
        }
        if (AvailableBacks == 0) {
            return;
        }
        AvailableBacks--;
        if (AvailableBacks == 0) {
            for (int i = 0; i < LabelBacks.Length; i++) {
                LabelBacks[i].GetComponent<UILabel>().color = new Color(255,255,255,255);
            }
        }

        // The last entry is the selected tile of the newest match and the one before it is the
        // other tile, because processClick adds the tapped tile first.
        GameObject tile = (GameObject)piecesRemoved[piecesRemoved.Count - 1];
        tile.SetActiveRecursively(true);
        pieces[tile.GetComponent<TileScript>().index] = tile;
        tile.GetComponent<TileScript>().coord = layout.coords[tile.GetComponent<TileScript>().index];
        tile.GetComponent<TileScript>().unpaired = true;
        tile.transform.parent = null;

        tile = (GameObject)piecesRemoved[piecesRemoved.Count - 2];
        tile.SetActiveRecursively(true);
        pieces[tile.GetComponent<TileScript>().index] = tile;
        tile.GetComponent<TileScript>().unpaired = true;
        tile.GetComponent<TileScript>().coord = layout.coords[tile.GetComponent<TileScript>().index];
        tile.transform.parent = null;


        piecesRemoved.RemoveAt(piecesRemoved.Count - 1);
        piecesRemoved.RemoveAt(piecesRemoved.Count - 1);
        GrayTiles();

        // Buttons turn off once the history is empty or backs run out. With one back left, one
        // undo brings it to 0 and disables them.
        if (piecesRemoved.Count <= 0 || AvailableBacks <= 0) {
            for (int i = 0; i < backButton.Length; i++) {
                backButton[i].GetComponent<UIButton>().isEnabled = false;
            }
        }
    }

    /// <summary>
    /// Deselects the current tile, if any.
    /// </summary>
    public void unselectAll() {
        if (selected != null)
        {
            selected.unselectMe();
            selected = null;
        }
    }

    /// <summary>
    /// Clear @ GameObject[] pieces
    /// </summary>
    public void clearGame()
    {
        // Destroys each remaining tile and nulls its slot; pieces keeps its length until newGame
        // replaces the array.
        if (pieces != null)
        {
            for (int i = 0; i < pieces.Length; i++)
            {
                if (pieces[i] != null)
                {
                    Destroy(pieces[i]);
                    pieces[i] = null;
                }
            }//end for
        }//end if
    }//end fn

    /// <summary>
    /// Create a Tile GameObject from its Coord
    /// </summary>
    public GameObject createTileFromCoord(Layout.Coord c, int tileID, int Index)
	{		
		// Instantiates the tile prefab at (x, y, -z) of the layout coordinate under the
		// "tileContainer" object, with the given ID and pieces index. It then widens the min/max
		// bounds by the tile position plus or minus the full collider size on each axis, so a tile
		// at x = 4 with collider width 2 covers 2 to 6.
		GameObject tilePrefab =  (GameObject) Instantiate(tile);
        tilePrefab.transform.localPosition = new Vector3(c.x, c.y, -c.z);
        tilePrefab.name = "tile";
        tilePrefab.transform.parent = GameObject.Find("tileContainer").transform;
		TileScript tileScript = tilePrefab.GetComponent<TileScript>();
        tileScript.coord = c;
        tileScript.TileID = tileID;
        tileScript.index = Index;

		//Construct BoundBox
        float min_x = (tilePrefab.transform.position.x - tilePrefab.GetComponent<Collider>().bounds.size.x);
        float min_y = (tilePrefab.transform.position.y - tilePrefab.GetComponent<Collider>().bounds.size.y);
        float min_z = (tilePrefab.transform.position.z - tilePrefab.GetComponent<Collider>().bounds.size.z);

        float max_x = (tilePrefab.transform.position.x + tilePrefab.GetComponent<Collider>().bounds.size.x);
        float max_y = (tilePrefab.transform.position.y + tilePrefab.GetComponent<Collider>().bounds.size.y);
        float max_z = (tilePrefab.transform.position.z + tilePrefab.GetComponent<Collider>().bounds.size.z);


        if (minX > min_x)
        {
            minX = min_x;
        }
        if (maxX < max_x)
        {
            maxX = max_x;
        }

        if (minY > min_y)
        {
            minY = min_y;
        }
        if (maxY < max_y)
        {
            maxY = max_y;
        }


        if (minZ > min_z)
        {
            minZ = min_z;
        }
        if (maxZ < max_z)
        {
            maxZ = max_z;
        }
		return tilePrefab;
	}//end fn

    /// <summary>
    /// Opens the shuffle dialog after 0.2 seconds and shows the number of shuffles left.
    /// </summary>
    public void askReShuffle() {
        StartCoroutine("askReShuffleThread");
    }

    IEnumerator askReShuffleThread() {
        yield return new WaitForSeconds(0.2f);
        NGUIAskShuffle.SetActiveRecursively(true);
        for (int i = 0; i < LabelShuffleLeft.Length; i++) {
            LabelShuffleLeft[i].text = string.Format(BaseTextManager.GetText("{0} Shuffle(s) left"), AvailableShuffles);
        }
    }

    /// <summary>
    /// Closes the shuffle dialog after 0.2 seconds without shuffling.
    /// </summary>
    public void cancelReShuffle() {
        StartCoroutine("cancelReShuffleThread");
    }

    IEnumerator cancelReShuffleThread() {
        yield return new WaitForSeconds(0.2f);
        NGUIAskShuffle.SetActiveRecursively(false);
    }

    /// <summary>
    /// After 0.1 seconds, reshuffles, closes both shuffle dialogs and clears any hint highlights.
    /// </summary>
    public void validReShuffle() {
        StartCoroutine("validReShuffleThread");
    }

    IEnumerator validReShuffleThread() {
        yield return new WaitForSeconds(0.1f);

        reshuffleNow(0);

        NGUIAskShuffle.SetActiveRecursively(false);
        NGUIAskNoMoreMatches.SetActiveRecursively(false);
        removeHints();
    }
	
	/// <summary>
	/// Shuffles the IDs of the remaining tiles among their positions. IDs are collected in pieces
	/// order, permuted by Common.RandomizeIntArray and written back in the same order, so the set
	/// of IDs stays the same: [5, 5, 12, 12] may become [12, 5, 5, 12].
	/// </summary>
	public void reshuffleNow(int trycount) {
        int nbTiles = 0;
		for (int i = 0; i < pieces.Length; i++) {
			if (pieces[i] != null) {
                nbTiles++;
            }
        }
        int[] tilesIDs = new int[nbTiles];
        int k = 0;
        for (int i = 0; i < pieces.Length; i++)
        {
            if (pieces[i] != null)
            {
                tilesIDs[k] = pieces[i].GetComponent<TileScript>().TileID;
                k++;
            }
        }
        tilesIDs = Common.RandomizeIntArray(tilesIDs);
        k = 0;

        for (int i = 0; i < pieces.Length; i++) {
            if (pieces[i] != null) {
                pieces[i].GetComponent<TileScript>().TileID = tilesIDs[k];
                k++;
            }
        }

        
		GrayTiles();
        // The retries below belong to the same press, which spends one shuffle.
        if (trycount == 0) {
            AvailableShuffles--;
        }
        // When the last shuffle is spent, the shuffle labels and buttons are switched to their
        // spent state.
        if (AvailableShuffles == 0) { 
            for (int i = 0; i < LabelHints.Length; i++) {
                LabelShuffles[i].GetComponent<UILabel>().color = new Color(255, 255, 255, 255);
            }
            for (int i = 0; i < shuffleButton.Length; i++) {
                shuffleButton[i].GetComponent<UIButton>().isEnabled = false;
            }
        }

        // The undo history is discarded, so removed tiles cannot return after a shuffle.
        foreach (Transform child in removedContainer.transform) {
            Destroy(child.gameObject);
        }
        piecesRemoved.Clear();

        for (int i = 0; i < backButton.Length; i++) {
            backButton[i].GetComponent<UIButton>().isEnabled = false;
        }

        // Retries while no free pair exists, with at most ten extra permutations.
        if (trycount < 10){
            if (!hasMatch()) {
                reshuffleNow(trycount + 1);
            }
        }
    }

    /// <summary>
    /// Opens the hint dialog after 0.2 seconds.
    /// </summary>
    public void askHint() {
        StartCoroutine("askHintThread");
    }

    IEnumerator askHintThread() {
        yield return new WaitForSeconds(0.2f);
        NGUIAskHint.SetActiveRecursively(true);
        LabelHintLeft.text = string.Format(BaseTextManager.GetText("{0} Hint(s) left"), AvailableHints);
    }

    public void validAskHint() {
        StartCoroutine("validAskHintThread");
    }

    /// <summary>
    /// After 0.2 seconds, spends a hint. The first pass finds the first match key seen twice among
    /// free tiles, using the same grouping as hasMatch. The second pass marks every free tile with
    /// that key using the hint materials and a particle effect, so three or four tiles may light
    /// up. The hint is spent even when no key repeats.
    /// </summary>
    IEnumerator validAskHintThread() {

        yield return new WaitForSeconds(0.2f);

        matchAvailable = 0;
        ArrayList lst = new ArrayList();
        int matchId = -1;
        for (int i = 0; i < pieces.Length; i++) {
            if (pieces[i] != null) {
                TileScript tile = pieces[i].GetComponent<TileScript>();
                if (tile.isFree()) {
                    int tid = tile.TileID;
                    if (tid > 34 && tid <= 38) {
                        tid = 1000;
                    } else if (tid > 38 && tid <= 42) {
                        tid = 1001;
                    }
                    if (lst.Contains(tid)) {
                        matchId = tid;
                        break;
                    } else {
                        lst.Add(tid);
                    }
                }
            }
        }

        for (int i = 0; i < pieces.Length; i++) {
            if (pieces[i] != null) {
                if (pieces[i].GetComponent<TileScript>().isFree()) {
                    int tid = pieces[i].GetComponent<TileScript>().TileID;
                    if (tid > 34 && tid <= 38) {
                        tid = 1000;
                    } else if (tid > 38 && tid <= 42) {
                        tid = 1001;
                    }
                    if (tid == matchId) {
                        pieces[i].GetComponent<TileScript>().CubeObj.GetComponent<Renderer>().material = GlobalVariables.Instance.CubeHintMat;
                        pieces[i].GetComponent<TileScript>().PlaneObj.GetComponent<Renderer>().material = GlobalVariables.Instance.PlaneHintMat;
                        GameObject particle = (GameObject)Instantiate(HintParticles);
                        particle.name = "particleMagic";
                        particle.transform.position = pieces[i].transform.position;
                        particle.transform.parent = particlesContainer.transform;
                    }
                }
            }
        }

        AvailableHints--;
        
        if (AvailableHints == 0) {
            for (int i = 0; i < LabelHints.Length; i++) {
                LabelHints[i].GetComponent<UILabel>().color = new Color(255, 255, 255, 255);
            }
            for (int i = 0; i < hintButton.Length; i++) {
                hintButton[i].GetComponent<UIButton>().isEnabled = false;
            }
        }

        // Closes the dialog; unPause clears the pause after 0.1 seconds.
        NGUIAskHint.SetActiveRecursively(false);
        unPause();
    }

    public void cancelAskHint() {
        StartCoroutine("cancelAskHintThread");
    }

    /// <summary>
    /// Closes the hint dialog without spending a hint and unpauses.
    /// </summary>
    IEnumerator cancelAskHintThread() {
        yield return new WaitForSeconds(0.2f);
        NGUIAskHint.SetActiveRecursively(false);
        unPause();
    }

    /// <summary>
    /// After 0.1 seconds, destroys all hint particles and repaints, which also replaces the hint
    /// materials.
    /// </summary>
    public void removeHints() {
        StartCoroutine("removeHintsThread");
    }

    IEnumerator removeHintsThread() {
        yield return new WaitForSeconds(0.1f);
        foreach (Transform child in particlesContainer.transform) {
            Destroy(child.gameObject);
        }
        GrayTiles();
    }

    /// <summary>
    /// Setting it repaints the board at once.
    /// </summary>
    public bool DisplayGray {
        get {
            return _DisplayGray;
        }
        set {
            _DisplayGray = value;
            GrayTiles();
        }
    }

	/// <summary>
	/// Paints each live tile. With DisplayGray on, blocked tiles get the gray materials and free
	/// tiles the base ones; with it off, all tiles get the base ones. It ends with hasMatch, so the
	/// match count label follows every repaint.
	/// </summary>
	public void GrayTiles()
	{
		if (DisplayGray) {
            for (int i = 0; i < pieces.Length; i++) {
                if (pieces[i] != null) {
                    if (!pieces[i].GetComponent<TileScript>().isFree()) {
						pieces[i].GetComponent<TileScript>().CubeObj.GetComponent<Renderer>().material = GlobalVariables.Instance.CubeGrayMat;
                        pieces[i].GetComponent<TileScript>().PlaneObj.GetComponent<Renderer>().material = GlobalVariables.Instance.PlaneGrayMat;
					} else {
                        pieces[i].GetComponent<TileScript>().CubeObj.GetComponent<Renderer>().material = GlobalVariables.Instance.CubeBaseMat;
                        pieces[i].GetComponent<TileScript>().PlaneObj.GetComponent<Renderer>().material = GlobalVariables.Instance.PlaneBaseMat;
                    }
                }
            }
        } else {
            for (int i = 0; i < pieces.Length; i++) {
                if (pieces[i] != null) {
                    pieces[i].GetComponent<TileScript>().CubeObj.GetComponent<Renderer>().material = GlobalVariables.Instance.CubeBaseMat;
                    pieces[i].GetComponent<TileScript>().PlaneObj.GetComponent<Renderer>().material = GlobalVariables.Instance.PlaneBaseMat;
                }
            }
        }

        hasMatch();
	}
	
	/// <summary>
	/// Result of the last hasMatch call, counting the extra free tiles per match key; Update reads
	/// it.
	/// </summary>
	int matchAvailable = 0;
	/// <summary>
	/// Counts available matches among free tiles. IDs 35–38 share key 1000 and IDs 39–42 share key
	/// 1001, and each key with n free tiles adds n - 1. Three free tiles with ID 7 plus free tiles
	/// 36 and 38 give 2 + 1 = 3. The label is updated, and the result is true when the count is
	/// above zero.
	/// </summary>
	public bool hasMatch() {
		matchAvailable = 0;
		ArrayList lst = new ArrayList();
		for (int i = 0; i < pieces.Length; i++) {
			if (pieces[i] != null) {
                TileScript tile = pieces[i].GetComponent<TileScript>();
                if (tile.isFree()) {
					int tid = tile.TileID;
					if (tid > 34 && tid <= 38) {
						tid = 1000;
					} else if (tid > 38 && tid <= 42) {
						tid = 1001;
					}
					if (lst.Contains(tid)) {
						matchAvailable++;
					} else {
						lst.Add(tid);
					}
				}
			}
		}
		LabelMatches.GetComponent<UILabel>().text = matchAvailable + "";
		if (matchAvailable > 0) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// Initalize/Reset the game and generate a new random game.
    /// </summary>
    public void newGame()
    {
        // Rebuilds the board. It restores the saved face set, destroys the old tiles and creates
        // one unassigned tile (ID -1) per layout coordinate. It then sets the camera markers from
        // the new bounds, deals IDs and repaints. The markers come after tile creation because the
        // bounds are widened there.
        currentPlaneIndex = Common.getTilesTemplate();
        switchMaterialInGlobal();
        clearGame();
        pieces = new GameObject[layout.coords.Length];
        for (int i = 0; i < layout.coords.Length; i++)
        {
            pieces[i] = createTileFromCoord(layout.coords[i], -1, i);
        }
        positionCameraRepere();
        shuffle();
        GrayTiles();
    }//end fn

    /// <summary>
    /// Replaces the old markers, placing repere1 at (minX, maxY, minZ) and repere2 at (maxX, maxY,
    /// maxZ). These are the opposite top corners of the tile bounds that the framing pass keeps on
    /// screen. The "PositionCamera" object moves to the middle of the bounds in x and z and keeps
    /// its own y.
    /// </summary>
    public void positionCameraRepere() {
        if (repere1 != null) {
            Destroy(repere1);
            Destroy(repere2);
        }
        repere1 = new GameObject();
        repere1.name = "repere1";
		repere1.transform.position = new Vector3(minX,maxY,minZ);
        repere2 = new GameObject();
        repere2.name = "repere2";
        repere2.transform.position = new Vector3(maxX,maxY,maxZ);
        Vector3 minRepere = new Vector3(minX, GameObject.Find("PositionCamera").transform.position.y, minZ);
        Vector3 maxRepere = new Vector3(maxX, GameObject.Find("PositionCamera").transform.position.y, maxZ);
        GameObject.Find("PositionCamera").transform.localPosition = (maxRepere + minRepere)/2f;
    }

    /// <summary>
    /// Save game into a file save/load
    /// </summary>
    public void saveGame()
    {

        // Writes one record per layout slot: byte 0 for a removed tile, or byte 1 followed by the
        // TileID as a byte. Slots holding ID 5, a removed tile and ID 12 become 1, 5, 0, 1, 12.
        Stream output = File.Open(SavedGameFile, FileMode.Create);
        for (int i = 0; i < layout.coords.Length; i++)
        {
            if (pieces[i] != null)
            {
                output.WriteByte(1); // Not null
                TileScript tileScript = pieces[i].GetComponent<TileScript>();
                output.WriteByte((byte)tileScript.TileID);
            }
            else
            {
                output.WriteByte(0); // Null
            }
        }

        output.Close();
    }//end fn

    /// <summary>
    /// Deals a fresh board through newGame.
    /// </summary>
    public void loadGame()
    {
        newGame();
    }//end fn
    /// <summary>
    /// The board is written out when the application quits.
    /// </summary>
    public void OnApplicationQuit() {
        saveGame();
    }
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
    /// <summary>
    /// Clamps this object's position to x in [-25, 25], y in [15, 90] and z in [-30, 20].
    /// </summary>
    void checkBorders() {
        if (transform.position.z > 20f) {
            transform.position = new Vector3(transform.position.x, transform.position.y, 20f);
        }
        if (transform.position.z < -30f) {
            transform.position = new Vector3(transform.position.x, transform.position.y, -30f);
        }

        if (transform.position.x < -25f) {
            transform.position = new Vector3(-25f, transform.position.y, transform.position.z);
        }
        if (transform.position.x > 25f) {
            transform.position = new Vector3(25f, transform.position.y, transform.position.z);
        }

        if (transform.position.y < 15f) {
            transform.position = new Vector3(transform.position.x, 15f, transform.position.z);
        }
        if (transform.position.y > 90f) {
            transform.position = new Vector3(transform.position.x, 90f, transform.position.z);
        }

    }

    /// <summary>
    /// False while any of the hint, shuffle, pause, no-more-matches, win or lost dialogs is active.
    /// The tutorial and remove-ads panels are not checked.
    /// </summary>
    public bool canClickOptionsButtons() {
        if (NGUIAskHint.active) {
            return false;
        }
        if (NGUIAskShuffle.active) {
            return false;
        }
        if (NGUIPause.active) {
            return false;
        }
        if (NGUIAskNoMoreMatches.active) {
            return false;
        }
        if (NGUIGameWin.active) {
            return false;
        }
        if (NGUIGameLost.active) {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Tiles accept taps only when the tutorial is hidden, the orbit control is not moving and the
    /// Border countdown has reached zero.
    /// </summary>
    public bool canClickTiles() {
        if (NGUITuto.active) {
            return false;
        }
        if (GetComponent<TBDragOrbitNix>().isMoving()) {
            return false;
        }
        return canClickOnTile <= 0;

    }

    /// <summary>
    /// Pauses unless the tutorial is open. It shows the pause panel, closes the other prompts and
    /// freezes the shown time at currentTime.
    /// </summary>
    public void Pausing() {
        if (NGUITuto.active) {
            return;
        }
        isPaused = true;
        if (!NGUIPause.active) {
            NGUIPause.SetActiveRecursively(true);
        }
        if (NGUIAskHint.active) {
            NGUIAskHint.SetActiveRecursively(false);
        }
        if (NGUIAskShuffle.active) {
            NGUIAskShuffle.SetActiveRecursively(false);
        }
        if (NGUIAskNoMoreMatches.active) {
            NGUIAskNoMoreMatches.SetActiveRecursively(false);
        }
        finishedTime = currentTime;
    }

    /// <summary>
    /// Clears the pause and hides the pause panel after 0.1 seconds.
    /// </summary>
    public void unPause() {
        StartCoroutine("unPauseThread");
    }

    IEnumerator unPauseThread() {
        yield return new WaitForSeconds(0.1f);
        isPaused = false;
        if (NGUIPause.active) {
            NGUIPause.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Moves 10 units along its own forward axis, then clamps. If that axis points along +z, z = 15
    /// would reach 25 and be clamped to 20.
    /// </summary>
    public void Zoom() {
        transform.Translate(Vector3.forward * 10);
        checkBorders();
    }

    public void UnZoom() {
        transform.Translate(Vector3.forward * -10);
        checkBorders();
    }

    /// <summary>
    /// Two IDs dealt to a pair of tiles; the one-argument constructor makes both halves equal.
    /// </summary>
    private class Pair
    {
        public int a;
        public int b;
        public Pair(int v)
        {
            a = b = v;
        }
        public Pair(int a, int b)
        {
            this.a = a;
            this.b = b;
        }
    }

    /// <summary>
    /// A List rather than a last-in-first-out stack: rand removes and returns the element at a
    /// random index, so repeated calls draw without replacement.
    /// </summary>
    private class Stack<T> : List<T>
    {
        public Stack()
        {
        }
        public T rand()
        {
            int i;
            if (Count == 1)
            {
                i = 0;
            }
            else
            {
                i = Random.Range(0, Count);
            }
            T result = this[i];
            RemoveAt(i);
            return result;
        }
    }

    /// <summary>
    /// False until the framing pass in Update leaves the camera in place; while false it blocks the
    /// rest of Update and resetCamera.
    /// </summary>
    bool readyToPlay = false;
    /// <summary>
    /// Marker objects created by positionCameraRepere and projected to the screen during framing.
    /// </summary>
    GameObject repere1, repere2;
}//end class
