/*
 * Runs the start scene: it starts the CameraPilot flight as an intro, shows an agreement notice on
 * a first session, then loads and merges settings, stash and hero saves. After that it draws an
 * immediate-mode GUI start menu where a saved hero is continued or deleted, or a new one is named,
 * before the "game" scene loads. Control runs through boolean state flags (guiIntro, guiStatement,
 * setupDataFirstStart, setupDataStartMenu, guiStartMenuActive, guiCheckArcadeStart, startGameMode,
 * deleteModeActive), which OnGUI sets on button presses and Update acts on each frame. LoadData
 * must choose gameSettings before it merges hero data, because ComparePlayerData reads and raises
 * gameSettings.difficultyLimit. localPlayerData and arcadePinUp are kept in the same sorted order
 * so that selectionIndexArcade indexes both, and every size on screen is derived from boxSide, a
 * pixel unit computed once from the screen height.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Audio;


public class startManager : MonoBehaviour
{
    /// <summary>
    /// Only maxCap and startCap are read here, to decide when the shop's level cap is shown as
    /// "maxed out" on the start menu.
    /// </summary>
    public BasePlayerStats basePlayerStats;

    public AudioClip buttonClick;
    public AudioClip startGame;
    public AudioClip deleteGame;


    /// <summary>
    /// Index of the difficulty chosen in the new-game dialog: 0, 1 or 2, cast to eGameDifficulty
    /// when the game starts. Closing the dialog does not reset it, so the last choice is
    /// preselected the next time it opens.
    /// </summary>
    int selectedDifficulty = 0;


    /// <summary>
    /// Used by CreatePinUps when a hero has no saved pin-up PNG. Its pixel count has to match the
    /// mask and portrait frames, because those pixel arrays are walked with one shared index.
    /// </summary>
    public Texture2D defaultPinup;

    public GameObject alreadyStarted;

    public GameObject prefabIAP;
    public GameObject prefabShop;
    public GameObject goLoading;
    public GameObject goLoadingScreen;
    public GameObject goScreen;
    public GameObject goGPGSManager;
    public Texture2D texBtSkipIntro;
    public Texture2D texBtStart;
    public Texture2D texBtStartNew;
    public Texture2D texBtStartNewOff;
    public Texture2D texBtCancel;
    public Texture2D texBtDeleteOff;
    public Texture2D texBtDeleteOn;

    public Texture2D texGameLogo;

    /// <summary>
    /// Indexed by (int)eGameDifficulty for each hero row. The two button arrays below are indexed 0
    /// to 2 by the difficulty dialog, so they need three entries.
    /// </summary>
    public Texture2D[] texIconDifficulty;
    public Texture2D[] texBtDifficulty_ON;
    public Texture2D[] texBtDifficulty_OFF;

    public Texture2D texInputBg;
    public Texture2D texBlack;
    public Texture2D texDifficultyBG;
    public Texture2D texMuteAudio;
    public Texture2D texUnMuteAudio;
    public Texture2D texBtShop;
    public Texture2D texInfo;
    public Texture2D texBtInfo;
    public Texture2D texBtInfoStrong;

    public Texture2D texMessage;
    public Texture2D texBtAgree;
    public Texture2D texBtSignIn;
    public Texture2D texBtSignOut;

    [Header("Arcade GameTable")]
    public Texture2D texSelectionHighlight;
    public Texture2D texSelectionDelFrame;
    public Texture2D texSelectionDelBG;
    public Texture2D texSelectionDelNRG;
    public Texture2D texNewsPic;

    /// <summary>
    /// Texture drawn on the delete button: texBtDeleteOn while a hold-to-delete is running,
    /// texBtDeleteOff otherwise. Update switches it back whenever the hold ends.
    /// </summary>
    private Texture2D texDelButton;
    private Rect rectHereticGods;
    /// <summary>
    /// The public pos* values are given in boxSide units; InitGUI turns each one into the matching
    /// private rect* in pixels, once, at start.
    /// </summary>
    public Rect posHereticGods;
    private Rect rectVersion;
    public Rect posNewsPic;
    private Rect rectNewsPic;
    public Vector2 posVersion;
    public float fontSizeVersion;
    public Color colorVersion;

    /// <summary>
    /// Layout of the save list in boxSide units. Row i sits at (posHighScoreHeight +
    /// posHighScoreLineHeight * i) * boxSide, and the other values are column x positions along
    /// that row.
    /// </summary>
    public float posHighScoreHeight;
    public float posHighScoreLineHeight;
    public float posHighScoreDifficulty;
    public float posHighScoreName;
    public float posHighScoreLvlTxt;
    public float posHighScoreLvl;
    public float posHighScoreStageTxt;
    public float posHighScoreStage;
    public float posHighScoreScore;
    /// <summary>
    /// Font sizes are stored as fractions of boxSide and multiplied by it each time OnGUI assigns
    /// them to a skin style.
    /// </summary>
    public float fontsizeHighscoreText;
    public float fontsizeHighscoreInfo;
    public float fontsizeHighscoreNumber;
    public float fontsizeDifficulty;
    public float fontsizeDifficultySelected;
    public float fontsizeDifficultyText;
    public Color colorDifficulty;
    public Color colorDifficultySelected;
    public Color colorDifficultyText;
    public Color colorHighlight;
    public Color colorDelFrame;
    public Color colorDelBG;
    public Color colorDelNRG;
    public Color colorFinished;

    [Header("Arcade Portrait")]

    public Texture2D texArcadePortraitWarrior;
    public Texture2D texArcadePortraitHunter;
    public Texture2D texArcadePortraitMask;
    private Texture2D texArcadePortraitBG;

    private Rect rectArcadePortraitBG;
    /// <summary>
    /// Portrait rects are anchored to the right screen edge: InitGUI subtracts xMin * boxSide from
    /// Screen.width instead of adding it.
    /// </summary>
    public Rect posArcadePortraitBG;
    private Rect rectArcadePortraitName;
    public Rect posArcadePortraitName;
    private Rect rectArcadePortraitLvl;
    public Rect posArcadePortraitLvl;
    private Rect rectArcadePortraitText;
    public Rect posArcadePortraitText;
    private Rect rectArcadePortraitContinue;
    public Rect posArcadePortraitContinue;
    /// <summary>
    /// Pixel rect used twice: OnGUI draws texDelButton in it, and Update tests mouse presses
    /// against it to start a hold-to-delete.
    /// </summary>
    private Rect rectDeleteButton;
    public Rect posArcadePortraitDelete;

    public float fontsizePortraitText;
    public float fontsizePortraitLvl;
    public float fontsizePortraitInfo;


    [Header("Arcade NewGame")]

    public Rect posArcadeNewGameInfo;
    public Rect posArcadeNewGameEnter;
    public Rect posArcadeNewGameButton;

    private Rect rectArcadeNewGameInfo;
    private Rect rectArcadeNewGameEnter;
    private Rect rectArcadeNewGameButton;

    private Rect rectBtGPGsign;

    private Rect rectMessageWindow;
    private Rect rectMessageHeader;
    private Rect rectMessageText;
    private Rect rectMessageUpdate;
    private Rect rectMessageUpcoming;
    private Rect rectMessageButton;
    private Rect rectAcceptCounter;
    /// <summary>
    /// Only width, yMin and height are used; InitGUI centres the window horizontally on the screen.
    /// </summary>
    public Rect posMessageWindow;
    public float heightMessageHeader;
    public Vector2 posMessageText;
    public Vector2 posUpdateText;
    public Vector2 posUpcomingText;
    public float heightMessageButton;
    public float heightAcceptCounter;
    public float fontSizeHeaderText;
    public float fontSizeStandardText;
    public Color colorStandardText;

    /// <summary>
    /// Hold-to-delete state. deleteModeStartTime marks the press, and deleteModeDuration, set to 2
    /// seconds in Start, is how long the press must last before the selected hero is removed.
    /// </summary>
    private bool deleteModeActive = false;
    private float deleteModeStartTime = 0f;
    private float deleteModeDuration;

    /// <summary>
    /// Layout unit in pixels, Screen.height / boxSideDiv. InitGUI sets it once, so rects built from
    /// it do not follow later resolution changes.
    /// </summary>
    private float boxSide;

    /// <summary>
    /// Set by the continue and start buttons in OnGUI. Update then loads the game scene once 0.1
    /// seconds have passed since timestamp.
    /// </summary>
    private bool startGameMode;
    private bool guiIntro;
    private bool guiStartMenuActive;
    private bool guiStatement;
    /// <summary>
    /// True while the difficulty dialog for a new hero is open. While it is set, row selection, the
    /// name field, the continue button and mouse handling in Update are all disabled.
    /// </summary>
    private bool guiCheckArcadeStart;

    /// <summary>
    /// Muting pauses the music source rather than stopping it, so unmuting resumes the track where
    /// it left off.
    /// </summary>
    private bool audioMuted;

    public GUISkin guiSkinIblis;

    private bool textModeArcade;

    /// <summary>
    /// Holds the name typed into the new-game field, and the selected hero's name when continuing.
    /// "newName" serves as a placeholder value that keeps the start button disabled.
    /// </summary>
    private string selectedArcadeGame;

    /// <summary>
    /// Index into both localPlayerData and arcadePinUp; the two lists must stay in the same order
    /// for it to point at matching entries.
    /// </summary>
    private int selectionIndexArcade;

    /// <summary>
    /// Time at which a game start was requested; Update compares it against the current time before
    /// loading the scene.
    /// </summary>
    float timestamp;

    /*
    _____________________LOAD and update_________________
    */
    //____CompareSettingsData_____________________
    [Header("Data")]
    public GameSettings gameSettings;
    /// <summary>
    /// No method here loads cloudSettings, cloudPlayerData or cloudStashData. The compare methods
    /// prefer each of them over the local copy whenever it passes their checks.
    /// </summary>
    public GameSettings cloudSettings;
    public GameSettings localSettings;

    //____ComparePlayerData_____________________
    public List<Texture2D> arcadePinUp;
    /// <summary>
    /// Hero saves shown in the start menu list. They are sorted with ArcadeData.CompareScore, and
    /// the UI stops offering new slots at ten.
    /// </summary>
    public List<ArcadeData> localPlayerData;
    public List<ArcadeData> cloudPlayerData;
    //____CompareStashData_____________________
    public StoryData stashData;
    public StoryData localStashData;
    public StoryData cloudStashData;
    //____UpdateData_____________________
    public bool setupDataFirstStart;
    public bool setupDataStartMenu;

    public bool loadDataSettingsCompleted;
    public bool loadDataStashCompleted;
    public int cloudPlayerDataCount;
    float loadDataStartTime;
    /// <summary>
    /// Set for the whole run of LoadData, so Update starts that coroutine only once even though its
    /// start condition stays true for several frames.
    /// </summary>
    bool loadDataPending;

    /// <summary>
    /// Chooses between the sign-in and sign-out button on the start menu.
    /// </summary>
    public bool gpgSignedIn;
    public string gpgLocalUserName;

    /// <summary>
    /// Both sources are added in Start: the music source loops, and the interface source plays
    /// one-shot clicks by swapping its clip.
    /// </summary>
    AudioSource thisAudioMusic;
    AudioSource thisAudioInterface;
    public AudioClip musicClip;
    public AudioClip clipMenuLoop;



    public AudioMixerGroup mixerMaster;
    public AudioMixerGroup mixerUI;
    public AudioMixerGroup mixerMusic;

    /// <summary>
    /// Saves settings when the application is paused (state true); nothing happens on resume. The
    /// null check covers a pause that comes before any settings have been chosen.
    /// </summary>
    private void OnApplicationPause(bool state)
    {
        if (state)
        {
            if (gameSettings != null)
            {
                FileIO.SaveGameSettings(gameSettings);
            }
        }
    }

    private void OnEnable()
    {
        // Subscription paired with the removal in OnDisable, so the handler is only attached while
        // this component is enabled.
        Application.lowMemory += OnLowMemory;
    }

    private void OnDisable()
    {
        Application.lowMemory -= OnLowMemory;
    }

    /// <summary>
    /// Shows a warning line and drops to quality level 0. Later, LoadData skips restoring the saved
    /// quality level while the current level is 0.
    /// </summary>
    void OnLowMemory()
    {
        AddMessagePrompt("Low Memory warning!", true);
        SetGrapicsQuality(0);
    }

    /// <summary>
    /// Switches only when the level differs, passing true so expensive changes are applied at once.
    /// quality must be a valid index into QualitySettings.names, which also supplies the name for
    /// the log line.
    /// </summary>
    void SetGrapicsQuality(int quality)
    {
        string[] names = QualitySettings.names;
        if (QualitySettings.GetQualityLevel() != quality)
        {
            QualitySettings.SetQualityLevel(quality, true);
            Debug.Log("Set GraphicsQuality to " + names[quality]);
        }
    }

    void Start()
    {
        // Must run before InitGUI, which divides Screen.height by the boxSideDiv chosen here.
        CalculateAspectRatio();
        // Created before anything in this class calls AddMessagePrompt or MessagePrompter, both of
        // which read this list.
        messagePrompter = new List<string>();

        /*_______________ DATA LOAD UP _____________*/

        localSettings = FileIO.LoadGameSettings();


        // texture inits

        texDelButton = texBtDeleteOff;

        // visual inits
        goLoadingScreen.SetActive(false);
        goLoading.SetActive(false);

        // Length of the hold needed to delete a hero. The delete progress bar in OnGUI also
        // divides by this value.
        deleteModeDuration = 2f;

        InitGUI();

        /* ___________________  MUSIC _________________*/
        thisAudioMusic = gameObject.AddComponent<AudioSource>();
        // The intro music loops; SkipIntro later swaps in clipMenuLoop on this same source.
        thisAudioMusic.loop = true;
        thisAudioMusic.clip = musicClip;
        thisAudioMusic.outputAudioMixerGroup = mixerMusic;

        // Sets the exposed mixer parameters to fixed start values. The per-channel volumes stored
        // in gameSettings are not applied by this class.
        mixerMaster.audioMixer.SetFloat("VolumeMaster", 0f);
        thisAudioMusic.outputAudioMixerGroup.audioMixer.SetFloat("VolumeMusic", -10f);

        /* ___________________  SOUND INTERFACE(FX) _________________*/
        thisAudioInterface = gameObject.AddComponent<AudioSource>();
        thisAudioInterface.outputAudioMixerGroup = mixerUI;
        thisAudioInterface.outputAudioMixerGroup.audioMixer.SetFloat("VolumeUI", -10f);

        // SHOP is created below with DontDestroyOnLoad, so finding it means the scene was entered
        // again in the same run. In that case the intro and the notice are skipped, and SkipIntro
        // hands over to the start-menu reload in Update.
        if(GameObject.Find("SHOP"))
        {
            firstSession = false;
            SkipIntro();
        }
        else
        {
            firstSession = true;
            // First session: the persistent managers are created once and renamed, so that later
            // GameObject.Find calls locate them by name. IAP follows after a short delay in
            // InstantiateIAP.
            GameObject gpgManager = Instantiate(goGPGSManager);
            gpgManager.name = "GPG";
            DontDestroyOnLoad(gpgManager);
            AddMessagePrompt("gpg instantiated");
            GameObject shopManager = Instantiate(prefabShop);
            shopManager.name = "SHOP";
            DontDestroyOnLoad(shopManager);
            AddMessagePrompt("shop instantiated");
            StartCoroutine(InstantiateIAP());

            // Quality level 1 is used during the intro; the saved level is applied once LoadData
            // has chosen the settings.
            SetGrapicsQuality(1);

            guiIntro = true;

            InstanceFinder.Find<CameraPilot>().StartFlight();
            thisAudioMusic.Play();
            // OnGUI shows the skip button 3 seconds after this time.
            camflightStartTime = Time.time;
        }
    }

    /// <summary>
    /// Picks cloud settings first and local settings second, each only if spEarned.game exists and
    /// alreadyPlayed is true; otherwise it returns fresh defaults, so it never returns null.
    /// Example: with no cloud settings, a local file whose alreadyPlayed is false still yields
    /// defaults.
    /// </summary>
    GameSettings CompareSettingsData()
    {
        if (cloudSettings != null)
        {
            if (cloudSettings.spEarned.game != null)
            {
                if (cloudSettings.alreadyPlayed)
                {
                    return cloudSettings;
                }
            }
        }
        if (localSettings != null)
        {
            if (localSettings.spEarned.game != null)
            {
                if (localSettings.alreadyPlayed)
                {
                    return localSettings;
                }
            }
        }
        return CreateDefaultGameSettings();
    }

    /// <summary>
    /// Accepts a stash only when inventoryItem is non-empty and its first bag is not null, checking
    /// cloud before local. It returns a copy cleaned by CheckStashData, or a new empty stash, so
    /// the result is never null.
    /// </summary>
    StoryData CompareStashData()
    {
        if (cloudStashData != null)
        {
            if (cloudStashData.inventoryItem != null)
            {
                if (cloudStashData.inventoryItem.Count > 0)
                {
                    if (cloudStashData.inventoryItem[0] != null)
                    {
                        return CheckStashData(cloudStashData);   
                    }
                }
            }
        }
        if (localStashData != null)
        {
            if (localStashData.inventoryItem != null)
            {
                if (localStashData.inventoryItem.Count > 0)
                {
                    if (localStashData.inventoryItem[0] != null)
                    {
                        return CheckStashData(localStashData);
                    }
                }
            }
        }
        return CreateEmptyStashData();
    }

    /// <summary>
    /// Merges cloud heroes into localPlayerData, then sorts the list, unlocks difficulties and
    /// saves every hero. gameSettings must already be assigned, because its difficultyLimit is read
    /// and raised here.
    /// </summary>
    void ComparePlayerData()
    {
        if (localPlayerData != null && localPlayerData.Count > 0)
        {
            // Walks backwards so that RemoveAt does not shift entries not yet checked. Null heroes
            // and heroes without a name are dropped from both lists before merging.
            for (int i = localPlayerData.Count - 1; i >= 0; i--)
            {
                if (localPlayerData[i] == null || string.IsNullOrEmpty(localPlayerData[i].player_name))
                {
                    localPlayerData.RemoveAt(i);
                }
            }
        }
        else
        {
            localPlayerData = new List<ArcadeData>();
        }
        if (cloudPlayerData != null && cloudPlayerData.Count > 0)
        {
            for (int i = cloudPlayerData.Count - 1; i >= 0; i--)
            {
                if (cloudPlayerData[i] == null || string.IsNullOrEmpty(cloudPlayerData[i].player_name))
                {
                    cloudPlayerData.RemoveAt(i);
                }
            }
        }
        else
        {
            cloudPlayerData = new List<ArcadeData>();
        }

        // With no local heroes the cloud list is taken whole; both fields then refer to the same
        // list object.
        if (localPlayerData.Count == 0 && cloudPlayerData.Count > 0)
        {
            localPlayerData = cloudPlayerData;
        }
        else if (localPlayerData.Count > 0 && cloudPlayerData.Count > 0)
        {
            // Heroes are matched by player_name. A cloud hero with equal or more experience
            // replaces the local one: local exp 500 against cloud exp 700 keeps the cloud hero,
            // while cloud exp 400 keeps the local one. Cloud heroes with no local match are
            // collected in newCloudData.
            List<ArcadeData> newCloudData = new List<ArcadeData>();
            for (int cPD = 0; cPD < cloudPlayerData.Count; cPD++)
            {
                bool found = false;
                for (int lPD = 0; lPD < localPlayerData.Count; lPD++)
                {
                    if (localPlayerData[lPD].player_name == cloudPlayerData[cPD].player_name)
                    {
                        found = true;
                        if (cloudPlayerData[cPD].player_exp >= localPlayerData[lPD].player_exp)
                        {
                            // cloudheroes overtake localheroes
                            localPlayerData[lPD] = cloudPlayerData[cPD];
                        }
                    }
                }
                if (!found)
                {
                    newCloudData.Add(cloudPlayerData[cPD]);
                }
            }

            // Cloud-only heroes are appended in cloud order only while fewer than ten are held;
            // any beyond the tenth are not added.
            foreach (ArcadeData ad in newCloudData)
            {
                if (localPlayerData.Count < 10)
                {
                    localPlayerData.Add(ad);
                }
            }
        }
        // compare finished
        if (localPlayerData.Count > 0)
        {
            // Sorted here, and sorted again with the same comparer when CreatePinUps builds the
            // portraits, so both lists end up in the same order.
            sortPlayerDataList(localPlayerData);
            var atLeastOneDifficultyInGameSettingsChanged = false;
            foreach (var heroData in localPlayerData)
            {
                // difficultyLimit rises to the highest difficulty any kept hero has played.
                if (heroData.difficulty > gameSettings.difficultyLimit)
                {
                    atLeastOneDifficultyInGameSettingsChanged = true;
                    gameSettings.difficultyLimit = heroData.difficulty;
                }
                // A hero at stageIndex 11, which the list shows as "Finished", unlocks the next
                // level: finishing Atrium while the limit is Atrium opens Purgatory, and finishing
                // Purgatory opens Inferno unless the limit is already there.
                if (heroData.stageIndex == 11)
                {
                    if (heroData.difficulty == eGameDifficulty.Atrium && gameSettings.difficultyLimit == eGameDifficulty.Atrium)
                    {
                        atLeastOneDifficultyInGameSettingsChanged = true;
                        gameSettings.difficultyLimit = eGameDifficulty.Purgatory;
                    }
                    else if (heroData.difficulty == eGameDifficulty.Purgatory && gameSettings.difficultyLimit < eGameDifficulty.Inferno)
                    {
                        atLeastOneDifficultyInGameSettingsChanged = true;
                        gameSettings.difficultyLimit = eGameDifficulty.Inferno;
                    }
                }
                // Every remaining hero is written back, including local heroes the merge did not
                // change.
                FileIO.SaveArcadeGame(heroData);
            }
            // Settings are written only when a difficulty was raised, so an ordinary merge leaves
            // the settings file untouched.
            if (atLeastOneDifficultyInGameSettingsChanged)
            {
                FileIO.SaveGameSettings(gameSettings);
            }
        }
    }

    /// <summary>
    /// Returns the first index whose name matches. When nothing matches, including an empty or null
    /// list, it returns 0, so the first row is selected.
    /// </summary>
    int GetPlayerDataListIndexForLastGame(string playerName)
    {
        if (localPlayerData != null)
        {
            if (localPlayerData.Count > 0)
            {
                for (int p = 0; p < localPlayerData.Count; p++)
                {
                    if (localPlayerData[p].player_name == playerName)
                    {
                        return p;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Checks its modes in priority order. An active shop suspends everything, and first-start
    /// loading returns early. The start-menu reload runs once and falls through, and an open info
    /// panel swallows all input. Only after those does it handle a pending game start, a running
    /// hold-to-delete, or new clicks.
    /// </summary>
    void Update()
    {
        if (shopControl != null)
        {
            if (shopControl.isActive)
            {
                return;
            }
        }

        // waiting for FirstSetup
        if (setupDataFirstStart)
        {
            // Starts LoadData once the settings and stash flags are set and cloudPlayerDataCount
            // has reached zero. loadDataPending stops it from being started again on the following
            // frames while it runs.
            if (loadDataSettingsCompleted && loadDataStashCompleted && cloudPlayerDataCount == 0 && (!loadDataPending))
            {
                // Complete Data Setup
                StartCoroutine(LoadData());
            }
            // Nothing else in Update is handled until LoadData clears setupDataFirstStart.
            return;
        }
        // waiting for StartMenuSetup

        if (setupDataStartMenu)
        {
            // Cleared first so the reload runs once. It repeats the local half of LoadData without
            // any cloud comparison.
            setupDataStartMenu = false;

            gameSettings = FileIO.LoadGameSettings();

            if (gameSettings == null)
            {
                // Falls back to defaults when no settings file loads, so the code below can use
                // gameSettings without a null check.
                gameSettings = CreateDefaultGameSettings();
            }
            SetGrapicsQuality(gameSettings.graphicsQuality);
	
            localPlayerData = new List<ArcadeData>();
            // Loaded into a fresh list. CreatePinUps then sorts that list in place, which keeps it
            // aligned with arcadePinUp.
            localPlayerData.AddRange(FileIO.LoadAllArcadeGames());
            if (localPlayerData != null && localPlayerData.Count > 0)
            {
                Debug.Log("setupDataStartMenu.localPlayerData found: " + localPlayerData.Count + " playerDataFiles");
            }
            else
            {
                Debug.Log("setupDataStartMenu.localPlayerData NOT found");
            }
            arcadePinUp = CreatePinUps(localPlayerData);

            shopControl = InstanceFinder.Find<GUI_shop>();
            // The shop is given the current settings and the same boxSideDiv, so its layout uses
            // the same unit as this menu.
            shopControl.Initialize(gameSettings, boxSideDiv);
            
            selectionIndexArcade = GetPlayerDataListIndexForLastGame(gameSettings.lastGamePlayed);
            guiStartMenuActive = true;

            // While signed in, settings, the stash and every hero are written out again through
            // FileIO on each return to the start menu.
            if (Social.localUser.authenticated)
            {

                gpgSignedIn = true;
                gpgLocalUserName = Social.localUser.userName;

                FileIO.SaveGameSettings(gameSettings);

                FileIO.SaveStash(FileIO.LoadStash());

                foreach (var heroData in localPlayerData)
                {
                    FileIO.SaveArcadeGame(heroData);
                }
            }            
        }

        /* ___________________  STARTSCREEN _________________*/

        if (infoActive)
        {
            // Any mouse release closes the info panel; while the panel is open, nothing else in
            // Update runs.
            if (Input.GetMouseButtonUp(0))
            {
                infoActive = false;
            }
            return;
        }

        if (startGameMode)
        {
            // gameToPlay is written and the settings saved just before the load, so the game scene
            // receives the name chosen here. That is the continued hero's name, or the name typed
            // for a new one.
            if (Time.time - timestamp > 0.1f)
            {
                startGameMode = false;
                guiStartMenuActive = false;

                goLoadingScreen.SetActive(true);
                goLoading.SetActive(true);

                gameSettings.gameToPlay = selectedArcadeGame;
                FileIO.SaveGameSettings(gameSettings);

                StartCoroutine(asyncLoad("game"));
            }
        }
        else if (deleteModeActive)
        {
            // Holding past deleteModeDuration (2 s) deletes the selected hero's "<name>.hgp" file
            // and its pin-up. It then removes the hero from both parallel lists at the same index
            // and selects row 0. Releasing the mouse before then cancels the hold.
            if (Time.time - deleteModeStartTime > deleteModeDuration)
            {
                texDelButton = texBtDeleteOff;
                deleteModeActive = false;
                FileIO.DeleteFileData(localPlayerData[selectionIndexArcade].player_name + ".hgp", true);
                FileIO.DeletePinUp(localPlayerData[selectionIndexArcade].player_name);
                localPlayerData.RemoveAt(selectionIndexArcade);
                arcadePinUp.RemoveAt(selectionIndexArcade);
                selectionIndexArcade = 0;
                thisAudioInterface.clip = deleteGame;
                thisAudioInterface.Play();
            }
            else
            {
                if (Input.GetMouseButtonUp(0))
                {
                    texDelButton = texBtDeleteOff;
                    deleteModeActive = false;
                }
            }
        }
        else
        {
            // A new press is taken only while the difficulty dialog is closed. mousePosGUI
            // converts the press into GUI coordinates so it can be tested against the pixel rects.
            if (!guiCheckArcadeStart && Input.GetMouseButtonDown(0))
            {
                if (guiStartMenuActive)
                {
                    // accept delete
                    if (rectDeleteButton.Contains(mousePosGUI()) && localPlayerData != null && localPlayerData.Count > 0)
                    {
                        deleteModeActive = true;
                        deleteModeStartTime = Time.time;
                        texDelButton = texBtDeleteOn;
                        thisAudioInterface.clip = buttonClick;
                        thisAudioInterface.Play();
                    }
                }
                // open Credits
                if (guiStartMenuActive)
                {
                    // The info button fills the top-right square, one boxSide wide; the same rect
                    // is drawn in OnGUI.
                    if (new Rect(Screen.width - boxSide, 0, boxSide, boxSide).Contains(mousePosGUI()))
                    {
                        infoActive = true;
                    }

                }
            }
        }
        /* ___________________  END _________________*/
    }

    
    /// <summary>
    /// Runs the first-start merge across several frames, yielding between steps so the loading
    /// panel keeps drawing. The order matters: settings first, since ComparePlayerData and the shop
    /// need gameSettings, then the stash, then heroes and their pin-ups, then the shop, and finally
    /// the selection. It ends by showing the menu and clearing both pending flags.
    /// </summary>
    IEnumerator LoadData()
    {
        loadDataPending = true;
        /*
         ______ LOAD SETTINGS AND EARNED DATA ______
         */
        localSettings = FileIO.LoadGameSettings();
        if (localSettings != null)
        {
            Debug.Log("localSettings loaded (FileIO)");
        }
        else
        {
            Debug.Log("localSettings not loaded (FileIO:null)");
        }
        yield return null;
        Debug.Log("start CompareSettingData()");
        // Cloud settings take precedence over local ones whenever they pass the checks in
        // CompareSettingsData.
        gameSettings = CompareSettingsData();
        yield return null;
        if (gameSettings != null)
        {
            Debug.Log("gameSettings created");
            FileIO.SaveGameSettings(gameSettings);
            Debug.Log("gameSettings saved (FileIO & GPG)");
            // The saved quality is applied only while the current level is above 0, the level that
            // OnLowMemory drops to.
            if (QualitySettings.GetQualityLevel() > 0)
            {
                Debug.Log("set graphicsQuality to gameSettings.graphicsQuality");
                SetGrapicsQuality(gameSettings.graphicsQuality);
            }
        }
        else
        {
            Debug.Log("gameSettings NOT CREATED (null) !!!");
        }
        Debug.Log("Load localStashData (FileIO)");
        localStashData = FileIO.LoadStash();
        yield return null;
        if (localStashData != null)
        {
            Debug.Log("localStashData loaded (FileIO)");
        }
        else
        {
            Debug.Log("localStashData not found (FileIO:null)");
        }
        /*
         ______ LOAD STASH AND EARNED DATA ______
         */
        Debug.Log("start CompareStashData()");
        // The chosen stash, already cleaned by CheckStashData, is saved back straight away.
        stashData = CompareStashData();
        yield return null;
        if (stashData != null)
        {
            FileIO.SaveStash(stashData);
            Debug.Log("stashData saved (FileIO & GPG)");
        }
        else
        {
            Debug.Log("stashData NOT CREATED (null) !!!");
        }
/*
        ______ LOAD PLAYER DATA ______
*/
        Debug.Log("load localPlayerData (FileIO)");
        localPlayerData = new List<ArcadeData>();
        localPlayerData.AddRange(FileIO.LoadAllArcadeGames());
        yield return null;
        if (localPlayerData != null)
        {
            Debug.Log("localPlayerData loaded, count: " + localPlayerData.Count + " (FileIO)");
        }
        else
        {
            Debug.Log("localPlayerData not found (FileIO:null)");
        }
        Debug.Log("start ComparePlayerData()");
        // Merges the cloud heroes in, and may raise and save difficultyLimit.
        ComparePlayerData();
        yield return null;
        if (localPlayerData != null)
        {
            Debug.Log("finalPlayerData created, count: " + localPlayerData.Count + " (FileIO)");
        }
        else
        {
            Debug.Log("finalPlayerData NOT CREATED (null) !!!");
        }
        // Built after the merge and its sort, so each pin-up lines up with its hero by index.
        arcadePinUp = CreatePinUps(localPlayerData);
        Debug.Log("arcadePinUp = CreatePinUps(localPlayerData)");
        yield return null;
        /*
         ______ INIT SHOP ______
         */
        shopControl = InstanceFinder.Find<GUI_shop>();
        yield return null;
        // Settings that record earlier play but hold no game soulpoint entry receive one, taken
        // from GetSoulpointsFromLevelCap(20), before the shop is initialised with them.
        if (gameSettings.alreadyPlayed && gameSettings.spEarned.game.Count == 0)
        {
            gameSettings.spEarned.game.Add(shopControl.GetSoulpointsFromLevelCap(20));
        }
        shopControl.Initialize(gameSettings, boxSideDiv);
        Debug.Log("shopControl.Initialize()");
        yield return null;

        // finishDataSetup
        selectionIndexArcade = GetPlayerDataListIndexForLastGame(gameSettings.lastGamePlayed);
        Debug.Log("set selectionIndexArcade");
        yield return null;
        guiStartMenuActive = true;
        setupDataFirstStart = false;
        loadDataPending = false;
    }

    /* ___________________  OTHERS ___________________ */
    
    public Vector2 mousePosGUI()
    {
        // Input.mousePosition counts y from the bottom, while GUI rects count from the top. On a
        // 1080-pixel-high screen, a mouse y of 100 becomes 980.
        return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
    }

    /* ___________________  STARTSCREEN ___________________ */
    public void SkipIntro()
    {
        // Ends the intro. It stops the camera flight, switches the music to the menu loop and
        // seeds the name field with "newName". On a first session the agreement notice follows;
        // otherwise the start-menu reload runs in Update.
        guiIntro = false;
        selectedArcadeGame = "newName";
        InstanceFinder.Find<CameraPilot>().StopFlight();

        thisAudioMusic.clip = clipMenuLoop;

        // The menu loop starts playing only when audio is not muted; otherwise it waits for the
        // unmute button.
        if (!audioMuted)
        {
            thisAudioMusic.Play();
        }

        if (firstSession)
        {
            guiStatement = true;
            agreeStartTime = Time.time;
        }
        else
        {
            setupDataStartMenu = true;
            loadDataStartTime = Time.time;
        }
    }

    public void AddMessagePrompt(string newText, bool warning = false)
    {
        // Warnings are wrapped in a colour tag before the duplicate search, so a warning and a
        // plain line with the same text are counted as separate entries.
        if (warning)
        {
            newText = "<color=#cc3300>" + newText + "</color>";
        }

        // Repeated lines are folded into one entry carrying a "§n" count suffix. The search strips
        // a suffix found at index above 0 before comparing texts.
        int foundIndex = -1;
        for (int i = 0; i < messagePrompter.Count; i++)
        {
            string checkString = messagePrompter[i];
            if (checkString.IndexOf("§") > 0)
            {
                checkString = checkString.Substring(0, checkString.IndexOf("§"));
            }
            if(checkString == newText)
            {
                foundIndex = i;
                break;
            }
        }

        // Example: adding "gpg instantiated" twice turns the entry into "gpg instantiated§2". The
        // first repeat appends "§1", and the parse then raises it to 2; a third add gives "§3".
        if (foundIndex >= 0)
        {
            string oldText = messagePrompter[foundIndex];
            if (oldText.IndexOf("§") <= 0)
            {
                oldText += "§1";
            }
            oldText = oldText.Substring(0, oldText.IndexOf("§") + 1) + (int.Parse(oldText.Substring(oldText.IndexOf("§") + 1)) + 1).ToString();
            messagePrompter[foundIndex] = oldText;
        }
        else
        {
            messagePrompter.Add(newText);
        }

        // Every add, new or repeated, restarts the 5-second wait after which MessagePrompter
        // begins dropping lines.
        messagePrompterLastStartTime = Time.time;
    }

    /// <summary>
    /// Draws the screens as layers on each GUI event: the intro skip button, the first-session
    /// notice, the loading panel, the mute toggle, the start menu and the new-game difficulty
    /// dialog. Buttons here only change flags and fields; scene loading, deletion and data loading
    /// happen in Update. Nothing is drawn while the shop overlay is active.
    /// </summary>
    void OnGUI()
    {
        if (shopControl != null)
        {
            if (shopControl.isActive)
            {
                return;
            }
        }

        GUI.skin = guiSkinIblis;
        GUI.depth = 2;

        /* ___________________  INTRO _________________*/
        if (guiIntro)
        {
            // The skip button appears 3 seconds after the camera flight started.
            if (Time.time - camflightStartTime > 3f)
            {
                GUI.color = new Color(1f, 1f, 1f, 1f);

                if (GUI.Button(new Rect(Screen.width / 2 - boxSide, Screen.height - boxSide, 2f * boxSide, boxSide), texBtSkipIntro, "button"))
                {
                    SkipIntro();
                    thisAudioInterface.clip = buttonClick;
                    thisAudioInterface.Play();
                }
            }
            // The prompt lines stay visible during the intro, so creation messages from Start can
            // be read.
            MessagePrompter();
        }
        /* ___________________  STATEMENT _________________*/

        if (guiStatement)
        {
            // An 80% black veil covers the scene behind the notice window.
            GUI.color = new Color(1f, 1f, 1f, 0.8f);
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texBlack);
            GUI.color = Color.white;
            GUI.DrawTexture(rectMessageWindow, texMessage);

            GUI.skin.customStyles[7].fontSize = (int)(boxSide * fontSizeHeaderText);
            GUI.color = colorStandardText;
            GUI.Label(rectMessageHeader, "<color=#33ccff>Early Access Information</color> (" + Application.version + ")", "bold_center");
            GUI.skin.customStyles[3].fontSize = (int)(boxSide * fontSizeStandardText);
            GUI.Label(rectMessageText, "This game is not complete and may change further. If you are not excited to use this game\nin its current state, then you should wait to see if it progresses further in development.", "normal_left");
            GUI.skin.customStyles[4].fontSize = (int)(boxSide * fontSizeStandardText);
            GUI.Label(rectMessageUpdate, "<b><color=#33ccff>Check out our forums for tutorials and help</color></b>\n<b><color=#33ccff>https://studio.example/forum/</color></b>", "normal_center");
            GUI.color = Color.white;
            GUI.DrawTexture(rectNewsPic, texNewsPic);



            // After 3 seconds the agree button replaces the dot counter. Agreeing arms first-start
            // loading, which Update starts once the load flags allow it.
            if (Time.time - agreeStartTime > 3f)
            {
                GUI.color = Color.white;
                if (GUI.Button(rectMessageButton, texBtAgree, "button"))
                {
                    thisAudioInterface.clip = buttonClick;
                    thisAudioInterface.Play();
                    guiStatement = false;
                    setupDataFirstStart = true;
                    loadDataStartTime = Time.time;
                }
            }
            else
            {
                GUI.color = Color.gray;
                GUI.skin.customStyles[4].fontSize = (int)(boxSide * fontSizeStandardText);
                // One dot per quarter second: 2 seconds after the notice opened, this gives 8
                // dots.
                string dots = new string('•', (int)((Time.time - agreeStartTime) * 4));
                GUI.Label(rectAcceptCounter, dots, "normal_center");
            }
        }

        // The loading panel covers the screen for as long as either setup flag is set.
        if (setupDataFirstStart || setupDataStartMenu)
        {
            Texture2D texMessageWindow = texMessage;
            GUI.color = Color.white;
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texBlack);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 3 * boxSide, Screen.height / 2 - 1 * boxSide, 6 * boxSide, 2 * boxSide), texMessageWindow);

            GUI.skin.customStyles[7].fontSize = (int)(boxSide * fontSizeHeaderText);
            GUI.color = colorStandardText;
            GUI.Label(new Rect(Screen.width / 2, Screen.height / 2 - 0.7f * boxSide, 0, 0), "<color=#33ccff>Loading Game Data</color>", "bold_center");

            // The sine runs from -1 to 1, so (sin + 2) * 4 gives 4 to 12 dots, which pulse back
            // and forth.
            string dots = new string('•',(int)((Mathf.Sin(Time.time * 10f) + 2) * 4));
            GUI.skin.customStyles[4].fontSize = (int)(boxSide * fontSizeStandardText);
            GUI.Label(new Rect(Screen.width / 2, Screen.height / 2, 0, 0), dots, "normal_center");

            MessagePrompter();
        }

        // Mute pauses the music and unmute resumes it; the interface click still plays in both
        // directions.
        if (audioMuted)
        {
            GUI.color = Color.white;
            if (GUI.Button(new Rect(0, 0, boxSide, boxSide), texUnMuteAudio, "button"))
            {
                thisAudioMusic.UnPause();
                thisAudioInterface.clip = buttonClick;
                thisAudioInterface.Play();
                audioMuted = false;
            }
        }
        else
        {
            GUI.color = Color.white;
            if (GUI.Button(new Rect(0, 0, boxSide, boxSide), texMuteAudio, "button"))
            {
                thisAudioMusic.Pause();
                thisAudioInterface.clip = buttonClick;
                thisAudioInterface.Play();
                audioMuted = true;
            }
        }

        /* ___________________  STARTMENU _________________*/
        
        if (guiStartMenuActive)
        {
            GUI.color = Color.white;
            GUI.DrawTexture(rectHereticGods, texGameLogo);
            GUI.color = colorVersion;
            GUI.skin.customStyles[7].fontSize = (int)(fontSizeVersion * boxSide);
            GUI.Label(rectVersion, "early access " + Application.version, "bold_center");
            // Sign-in sends the player back through first-start loading. It hides the menu, resets
            // both load flags and both hero lists, and calls PlayGamesManager.SignIn; Update then
            // waits for the flags again before rerunning LoadData.
            if (!gpgSignedIn)
            {
                // (sin + 2) / 3 pulses the button's brightness between 1/3 and 1, drawing the eye
                // to it.
                var blinker = (Mathf.Sin(Time.time * 5) + 2) / 3f;
                GUI.color = new Color(blinker, blinker, blinker, 1f);
                if (GUI.Button(rectBtGPGsign, texBtSignIn, "button"))
                {
                    guiStartMenuActive = false;
                    setupDataFirstStart = true;
                    loadDataSettingsCompleted = false;
                    loadDataStashCompleted = false;
                    localPlayerData = new List<ArcadeData>();
                    cloudPlayerData = new List<ArcadeData>();
                    InstanceFinder.Find<PlayGamesManager>().SignIn();
                }
                GUI.color = Color.white;
            }
            else
            {
                GUI.color = Color.white;
                if (GUI.Button(rectBtGPGsign, texBtSignOut, "button"))
                {
                    InstanceFinder.Find<PlayGamesManager>().SignOut();
                }
            }
            
            GUI.skin.customStyles[6].fontSize = (int)(fontsizePortraitLvl * boxSide);

            // The shop button is shown only to players who have already played and are not VIP.
            if (gameSettings.alreadyPlayed && !shopControl.IsVip())
            {
                GUI.color = Color.white;
                if (GUI.Button(new Rect(1f * boxSide, 0f, 2f * boxSide, boxSide), texBtShop, "button"))
                {
                    thisAudioInterface.clip = buttonClick;
                    thisAudioInterface.Play();
                    shopControl.InitShop(eShopFrom.startMenue);
                }
                // The level cap and soulpoint lines appear only while soulpoints are above zero.
                // "maxed out" appears once levelCap reaches basePlayerStats.maxCap + startCap.
                if (shopControl.GetSoulpoints(false) > 0)
                {
                    GUI.color = colorFinished;
                    GUI.Label(new Rect(1.1f * boxSide, 1 * boxSide, 0, 0), string.Format("LevelCap: {0:0}", shopControl.shopInfo.levelCap), "bold_left");
                    GUI.Label(new Rect(1.1f * boxSide, 1.3f * boxSide, 0, 0), string.Format("Soulpoints: {0:0}", shopControl.shopInfo.soulpoints), "bold_left");
                    if (shopControl.shopInfo.levelCap >= basePlayerStats.maxCap + basePlayerStats.startCap)
                    {
                        GUI.Label(new Rect(1.1f * boxSide, 1.6f * boxSide, 0, 0), "maxed out", "bold_left");
                    }
                }
            }
            if (shopControl.IsVip())
            {
                GUI.color = colorFinished;
                GUI.Label(new Rect(1.1f * boxSide, 0.3f * boxSide, 0, 0), "VIP Member", "bold_left");
            }


            ///////////////////////////////////////////////////////Richtiger Start/////////////////////////////////////////////

            GUI.skin.customStyles[0].fontSize = (int)(fontsizeHighscoreText * boxSide);
            GUI.skin.customStyles[3].fontSize = (int)(fontsizeHighscoreInfo * boxSide);
            GUI.skin.customStyles[8].fontSize = (int)(fontsizeHighscoreNumber * boxSide);

            // Ten rows are always drawn. Heroes fill the first rows, and the remaining rows show
            // dashes; "no SaveGames" appears in row 0 only when there are no heroes at all.
            for (int i = 0; i < Mathf.Min(10,10); i++)
            {
                if (localPlayerData != null && localPlayerData.Count > i)
                {                                   
                    if (i == selectionIndexArcade && (!deleteModeActive))
                    {
                        GUI.color = colorHighlight;
                        // Example row position: with posHighScoreHeight 1.5,
                        // posHighScoreLineHeight 0.55 and boxSide 135, row 2 sits at (1.5 + 1.1) *
                        // 135 = 351 pixels. The highlight is drawn at 1.01 times that, 354.51.
                        GUI.DrawTexture(new Rect(0.1f * boxSide, (posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide) * 1.01f, Screen.width * 0.55f, 0.5f * boxSide), texSelectionHighlight);
                    }
                    GUI.color = Color.white;
                    // The difficulty icon is picked by the hero's difficulty value cast to int.
                    GUI.DrawTexture(new Rect(posHighScoreDifficulty * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0.5f * boxSide, 0.5f * boxSide), texIconDifficulty[(int)localPlayerData[i].difficulty]);
                    GUI.Label(new Rect(posHighScoreName * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), localPlayerData[i].player_name, "header_left");

                    GUI.color = Color.gray;
                    GUI.Label(new Rect(posHighScoreLvlTxt * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), "lvl", "normal_left");
                    GUI.color = Color.white;
                    GUI.Label(new Rect(posHighScoreLvl * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), string.Format("{0}",localPlayerData[i].player_lvl), "bold_right");

                    // The stage is shown 1-based, so stageIndex 4 prints "5"; stageIndex 11 or
                    // more prints "Finished" in colorFinished instead.
                    if (localPlayerData[i].stageIndex < 11)
                    {
                        GUI.color = Color.gray;
                        GUI.Label(new Rect(posHighScoreStageTxt * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), "stage", "normal_left");
                        GUI.color = Color.white;
                        GUI.Label(new Rect(posHighScoreStage * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), string.Format("{0}",localPlayerData[i].stageIndex+1), "bold_right");
                    }
                    else
                    {
                        GUI.color = colorFinished;
                        GUI.Label(new Rect(posHighScoreStageTxt * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), "Finished", "normal_left");
                    }
                    GUI.color = Color.white;
                    // "{0:##,#}" prints 12345 with a group separator from the current culture, for
                    // example "12,345"; a score of 0 prints as an empty string.
                    GUI.Label(new Rect(posHighScoreScore * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), string.Format("{0:##,#}",localPlayerData[i].score), "bold_right");

                    if (!deleteModeActive)
                    {
                        if (!guiCheckArcadeStart)
                        {
                            // An invisible button spans the row and selects it. It exists only
                            // while no delete hold is running and the dialog is closed.
                            if (GUI.Button(new Rect(0f, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, Screen.width * 0.52f, posHighScoreLineHeight * boxSide), string.Empty, "button"))
                            {
                                selectionIndexArcade = i;
                                thisAudioInterface.clip = buttonClick;
                                thisAudioInterface.Play();
                            }
                        }
                    }
                    else if (i == selectionIndexArcade)
                    {
                        GUI.color = colorDelBG;
                        GUI.DrawTexture(new Rect(0.1f * boxSide, (posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide) * 1.01f, Screen.width * 0.6f, posHighScoreLineHeight * boxSide * 1.05f), texSelectionDelBG);
                        GUI.color = colorDelNRG;
                        // The bar fills over deleteModeDuration: one second into a two-second
                        // hold, its width is Screen.width * 0.6 * 0.5.
                        GUI.DrawTexture(new Rect(0.1f * boxSide, (posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide) * 1.01f, Screen.width * 0.6f * ((Time.time - deleteModeStartTime) / deleteModeDuration), posHighScoreLineHeight * boxSide * 1.05f), texSelectionDelNRG);
                        GUI.color = colorDelFrame;
                        GUI.DrawTexture(new Rect(0.1f * boxSide, (posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide) * 1.01f, Screen.width * 0.6f, posHighScoreLineHeight * boxSide * 1.05f), texSelectionDelFrame);
                        GUI.skin.customStyles[6].fontSize = (int)(boxSide * fontsizeHighscoreNumber);
                        GUI.color = Color.white;
                        GUI.Label(new Rect(posHighScoreName * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), "Hold to delete <" + localPlayerData[i].player_name + ">", "header_left");
                    }
                }
                else
                {
                    GUI.color = Color.grey;
                    if (i == 0)
                    {
                        GUI.Label(new Rect(posHighScoreName * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), "no SaveGames", "header_left");
                    }
                    else
                    {
                        GUI.Label(new Rect(posHighScoreName * boxSide, posHighScoreHeight * boxSide + posHighScoreLineHeight * i * boxSide, 0, 0), "----------", "header_left");
                    }
                }
            }

            if (localPlayerData != null)
            {
                if (localPlayerData.Count > 0)
                {
                    GUI.color = Color.white;
                    // arcadePinUp must share localPlayerData's order and count for this index to
                    // match. CreatePinUps and the paired RemoveAt calls in Update keep them
                    // aligned.
                    if (arcadePinUp[selectionIndexArcade] != null)
                    {
                        GUI.DrawTexture(rectArcadePortraitBG, arcadePinUp[selectionIndexArcade]);
                    }

                    if (!guiCheckArcadeStart && !deleteModeActive)
                    {
                        // The PLAY label's alpha pulses between 0 and 1, using (sin + 1) / 2.
                        GUI.color = new Color(1f, 1f, 1f, ((Mathf.Sin(Time.time * 3) + 1) / 2));
                        GUI.skin.customStyles[7].fontSize = (int)(fontsizePortraitInfo * boxSide);
                        GUI.Label(rectArcadePortraitText, "PLAY", "bold_center");
                    }

                    GUI.skin.customStyles[1].fontSize = (int)(fontsizePortraitText * boxSide);
                    GUI.color = Color.yellow;
                    GUI.Label(rectArcadePortraitName, localPlayerData[selectionIndexArcade].player_name, "header_center");

                    GUI.color = Color.white;

                    GUI.skin.customStyles[4].fontSize = (int)(fontsizePortraitLvl * boxSide);
                    GUI.Label(rectArcadePortraitLvl, string.Format("LEVEL {0}", localPlayerData[selectionIndexArcade].player_lvl), "normal_center");
                    GUI.DrawTexture(rectDeleteButton, texDelButton);
                    
                    if (!guiCheckArcadeStart && !deleteModeActive)
                    {
                        // Continues the selected hero. continueArcadeSession and the hero's name
                        // are set here in memory, and Update saves them with gameToPlay before
                        // loading the scene 0.1 seconds later.
                        if (GUI.Button(rectArcadePortraitContinue, string.Empty, "button"))
                        {
                            gameSettings.continueArcadeSession = true;
                            selectedArcadeGame = localPlayerData[selectionIndexArcade].player_name;

                            startGameMode = true;
                            timestamp = Time.time;

                            thisAudioInterface.clip = startGame;
                            thisAudioInterface.Play();

                            // The analytics event reports the hero's difficulty, level, 1-based
                            // stage, the number of saves and whether this is a first session.
                            Dictionary<string, object> eventData = new Dictionary<string, object>();
                            eventData.Add("difficulty", localPlayerData[selectionIndexArcade].difficulty);
                            eventData.Add("level", localPlayerData[selectionIndexArcade].player_lvl);
                            eventData.Add("stage", localPlayerData[selectionIndexArcade].stageIndex+1);
                            eventData.Add("savedGames", localPlayerData.Count);
                            eventData.Add("firstSession", firstSession);
                            Analytics.CustomEvent("continueGame", eventData);
                        }
                    }
                }
            }

            if (localPlayerData != null)
            {
                // A new hero can be created only while fewer than ten are held; otherwise the
                // panel asks the player to free a slot.
                if ((localPlayerData.Count < 10))
                {
                    GUI.color = Color.gray;
                    GUI.skin.customStyles[4].fontSize = (int)(fontsizePortraitLvl * boxSide);
                    GUI.Label(rectArcadeNewGameInfo, "to start new game type", "normal_center");

                    GUI.DrawTexture(rectArcadeNewGameEnter, texInputBg);
                    GUI.skin.customStyles[1].fontSize = (int)(fontsizePortraitText * boxSide);
                    if (!guiCheckArcadeStart)
                    {
                        GUI.color = new Color(1f, 1f, 0f, (Mathf.Sin(Time.time * 10) + 2) / 3f);
                        GUI.SetNextControlName("arcadeInput");
                        // TextField caps input at 12 characters. The Regex pass then strips
                        // everything but ASCII letters and digits on every GUI event, so typed
                        // spaces or symbols vanish at once.
                        selectedArcadeGame = GUI.TextField(rectArcadeNewGameEnter, selectedArcadeGame, 12, "header_center");
                        selectedArcadeGame = Regex.Replace(selectedArcadeGame, "[^a-zA-Z0-9]", string.Empty);
                    }
                    else
                    {
                        GUI.color = new Color(1f, 1f, 0f, 1f);
                        GUI.Label(rectArcadeNewGameEnter, selectedArcadeGame, "header_center");
                    }

                    GUI.color = Color.white;
                    // Start is enabled only for a non-empty name that differs from the "newName"
                    // placeholder.
                    if (!guiCheckArcadeStart && !string.IsNullOrEmpty(selectedArcadeGame) && selectedArcadeGame != "newName")
                    {
                        if (GUI.Button(rectArcadeNewGameButton, texBtStartNew, "button"))
                        {
                            // A name equal to an existing hero, compared case-sensitively, resets
                            // the field to "newName" and refocuses it. Any other name opens the
                            // difficulty dialog.
                            bool noDuplicateName = true;
                            foreach (ArcadeData ard in localPlayerData)
                            {
                                if(selectedArcadeGame == ard.player_name)
                                {
                                    noDuplicateName = false;
                                }
                            }
                            if (!noDuplicateName)
                            {
                                GUI.FocusControl("arcadeInput");
                                selectedArcadeGame = "newName";
                            }
                            else
                            {
                                guiCheckArcadeStart = true;
                            }
                            thisAudioInterface.clip = buttonClick;
                            thisAudioInterface.Play();
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(rectArcadeNewGameButton, texBtStartNewOff);
                    }
                }
                else
                {
                    GUI.color = Color.gray;
                    GUI.skin.customStyles[4].fontSize = (int)(fontsizePortraitLvl * boxSide);
                    GUI.Label(rectArcadeNewGameInfo, "no free slots avaliable\nto start a new Game\ndelete one slot first", "normal_center");
                }
            }

            if (!gameSettings.showHints)
            {
                GUI.color = Color.white;
                GUI.DrawTexture(new Rect(Screen.width - boxSide, 0, boxSide, boxSide), texBtInfo, ScaleMode.StretchToFill, true);
            }
            else
            {
                var blinker = (Mathf.Sin(Time.time * 5) + 2) / 3f;
                GUI.color = new Color(blinker, blinker, blinker, 1f);
                GUI.DrawTexture(new Rect(Screen.width - boxSide, 0, boxSide, boxSide), texBtInfoStrong, ScaleMode.StretchToFill, true);
            }

            GUI.color = Color.white;
            if (infoActive)
            {
                GUI.color = Color.white;
                GUI.DrawTexture(new Rect(Screen.width - 16f * boxSide, 0, 16f * boxSide, 8f * boxSide), texInfo, ScaleMode.StretchToFill, true);
            }
        }
        /* ___________________  ARCADE START _________________*/

        if (guiCheckArcadeStart)
        {
            GUI.color = new Color(1f, 1f, 1f, 0.8f);
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texBlack);
            GUI.color = Color.white;
            // Modal dialog over a veil. The three difficulty buttons sit 2 boxSide apart, centred
            // on the screen.
            GUI.DrawTexture(new Rect(Screen.width / 2 - 3.5f * boxSide, Screen.height / 2 - 2 * boxSide, 8 * boxSide, 4 * boxSide), texDifficultyBG);

            // Atrium is always selectable: the chosen difficulty is drawn as a plain texture, and
            // the others are drawn as buttons.
            if (selectedDifficulty == 0)
            {
                GUI.DrawTexture(new Rect(Screen.width / 2 - 2.5f * boxSide, Screen.height / 2 - 1 * boxSide, boxSide, boxSide), texBtDifficulty_ON[0]);

                GUI.color = colorDifficultySelected;
                GUI.skin.customStyles[1].fontSize = (int)(boxSide * fontsizeDifficultySelected);
            }
            else
            {
                if (GUI.Button(new Rect(Screen.width / 2 - 2.5f * boxSide, Screen.height / 2 - 1 * boxSide, boxSide, boxSide), texBtDifficulty_OFF[0], "button"))
                {
                    selectedDifficulty = 0;

                    thisAudioInterface.clip = buttonClick;
                    thisAudioInterface.Play();
                }

                GUI.color = colorDifficulty;
                GUI.skin.customStyles[1].fontSize = (int)(boxSide * fontsizeDifficulty);
            }

            GUI.Label(new Rect(Screen.width / 2 - 2f * boxSide, Screen.height / 2 - 1.5f * boxSide, 0, 0), "Atrium", "header_center");

            // Purgatory becomes a button only once difficultyLimit is above Atrium; otherwise only
            // its label is drawn, in the unselected style.
            if (gameSettings.difficultyLimit > eGameDifficulty.Atrium)
            {
                GUI.color = Color.white;
                if (selectedDifficulty == 1)
                {
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 0.5f * boxSide, Screen.height / 2 - 1 * boxSide, boxSide, boxSide), texBtDifficulty_ON[1]);
                    GUI.color = colorDifficultySelected;
                    GUI.skin.customStyles[1].fontSize = (int)(boxSide * fontsizeDifficultySelected);
                }
                else
                {
                    if (GUI.Button(new Rect(Screen.width / 2 - 0.5f * boxSide, Screen.height / 2 - 1 * boxSide, boxSide, boxSide), texBtDifficulty_OFF[1], "button"))
                    {
                        selectedDifficulty = 1;
                        thisAudioInterface.clip = buttonClick;
                        thisAudioInterface.Play();
                    }
                    GUI.color = colorDifficulty;
                    GUI.skin.customStyles[1].fontSize = (int)(boxSide * fontsizeDifficulty);
                }
        }
        else
        {
            GUI.color = colorDifficulty;
            GUI.skin.customStyles[1].fontSize = (int)(boxSide * fontsizeDifficulty);
        }
            GUI.Label(new Rect(Screen.width / 2, Screen.height / 2 - 1.5f * boxSide, 0, 0), "Purgatory", "header_center");

            // Inferno follows the same rule, requiring difficultyLimit to be above Purgatory.
            if (gameSettings.difficultyLimit > eGameDifficulty.Purgatory)
            {
                GUI.color = Color.white;
                if (selectedDifficulty == 2)
                {
                    GUI.DrawTexture(new Rect(Screen.width / 2 + 1.5f * boxSide, Screen.height / 2 - 1 * boxSide, boxSide, boxSide), texBtDifficulty_ON[2]);
                    GUI.color = colorDifficultySelected;
                    GUI.skin.customStyles[1].fontSize = (int)(boxSide * fontsizeDifficultySelected);
                }
                else
                {
                    if (GUI.Button(new Rect(Screen.width / 2 + 1.5f * boxSide, Screen.height / 2 - 1 * boxSide, boxSide, boxSide), texBtDifficulty_OFF[2], "button"))
                    {
                        selectedDifficulty = 2;
                        thisAudioInterface.clip = buttonClick;
                        thisAudioInterface.Play();
                    }
                    GUI.color = colorDifficulty;
                    GUI.skin.customStyles[1].fontSize = (int)(boxSide * fontsizeDifficulty);
                }
            }
            else
            {
                GUI.color = colorDifficulty;
                GUI.skin.customStyles[1].fontSize = (int)(boxSide * fontsizeDifficulty);
            }
            GUI.Label(new Rect(Screen.width / 2 + 2f * boxSide, Screen.height / 2 - 1.5f * boxSide, 0, 0), "Inferno", "header_center");


            GUI.skin.customStyles[4].fontSize = (int)(boxSide * fontsizeDifficultyText);
            GUI.color = colorDifficultyText;
            GUI.Label(new Rect(Screen.width / 2, Screen.height / 2 + 0.2f * boxSide, 0, 0), "Start new game ?", "bold_center");

            GUI.color = Color.white;
            if (GUI.Button(new Rect(Screen.width / 2 - 2.5f * boxSide, Screen.height / 2 + 1 * boxSide, 2f * boxSide, 1f * boxSide), texBtStart, "button"))
            {
                // The new hero is saved at once with its name, level 1 and difficulty. The cast
                // relies on selectedDifficulty values 0, 1 and 2 following the order of
                // eGameDifficulty.
                ArcadeData newPlayer = new ArcadeData();
                newPlayer.player_name = selectedArcadeGame;
                newPlayer.player_lvl = 1;
                newPlayer.difficulty = (eGameDifficulty)selectedDifficulty;

                FileIO.SaveArcadeGame(newPlayer);

                guiCheckArcadeStart = false;

                startGameMode = true;
                timestamp = Time.time;
                // These settings changes are saved by Update together with gameToPlay, just before
                // the scene load.
                gameSettings.alreadyPlayed = true;
                gameSettings.continueArcadeSession = false;
                gameSettings.difficultyToPlay = (eGameDifficulty)selectedDifficulty;

                thisAudioInterface.clip = startGame;
                thisAudioInterface.Play();

                Dictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("difficulty", newPlayer.difficulty);
                eventData.Add("savedGames", localPlayerData.Count);
                eventData.Add("firstSession", firstSession);
                Analytics.CustomEvent("newGame", eventData);
            }
            // Cancel closes the dialog and keeps the typed name, so the player can return to the
            // dialog or edit the name.
            if (GUI.Button(new Rect(Screen.width / 2 + 0.5f * boxSide, Screen.height / 2 + 1 * boxSide, 2f * boxSide, 1f * boxSide), texBtCancel, "button"))
            {
                guiCheckArcadeStart = false;
                thisAudioInterface.clip = deleteGame;
                thisAudioInterface.Play();
            }
        }
    }

    /// <summary>
    /// Found through InstanceFinder once data is loaded. While it is null, the shop checks at the
    /// top of Update and OnGUI are skipped.
    /// </summary>
    GUI_shop shopControl;
    public bool shopOpen;
    /// <summary>
    /// Set in Start: true when this run created the persistent managers, false when the scene was
    /// entered again.
    /// </summary>
    bool firstSession;
    bool infoActive;

    /// <summary>
    /// Prompt lines shown at the bottom-left; repeated lines carry a "§n" count added by
    /// AddMessagePrompt.
    /// </summary>
    List<string> messagePrompter;
    float messagePrompterLastStartTime = 0f;

    float agreeStartTime;
    float camflightStartTime;

    /// <summary>
    /// Overwritten by CalculateAspectRatio in Start, so a value set in the inspector does not reach
    /// InitGUI.
    /// </summary>
    public float boxSideDiv;
    bool noGameSettingsFound;

    /// <summary>
    /// Draws the prompt lines stacked upward from the bottom edge, each 0.3 * boxSide tall and
    /// prefixed with "&gt; ". Once 5 seconds have passed since the last AddMessagePrompt, every
    /// call removes the oldest line, so the list empties quickly because OnGUI runs several times
    /// per frame.
    /// </summary>
    public void MessagePrompter()
    {
        if (messagePrompter.Count > 0)
        {
            GUI.color = Color.gray;
            GUI.skin.customStyles[6].fontSize = (int)(0.28f * boxSide) ;
            for (int i = 0; i < messagePrompter.Count; i++)
            {
                GUI.Label(new Rect(0, Screen.height - messagePrompter.Count * 0.3f * boxSide + i * 0.3f * boxSide, 0, 0), "> " + messagePrompter[i], "bold_left");
            }
            if (Time.time - messagePrompterLastStartTime > 5)
            {
                messagePrompter.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Converts the inspector layout values, given in boxSide units, into pixel rects once. It
    /// depends on boxSideDiv already being set by CalculateAspectRatio.
    /// </summary>
    void InitGUI()
    {
        // On a 1080-pixel-high screen with boxSideDiv 8, boxSide is 1080 / 8 = 135 pixels.
        boxSide = Screen.height / boxSideDiv;

        rectNewsPic = new Rect(Screen.width / 2 - posNewsPic.xMin * boxSide, posNewsPic.yMin * boxSide, posNewsPic.width * boxSide, posNewsPic.height * boxSide);


        // Right-anchored: with boxSide 135 and xMin 5, the rect starts 675 pixels left of the
        // right edge.
        rectArcadePortraitBG = new Rect(Screen.width - posArcadePortraitBG.xMin * boxSide, posArcadePortraitBG.yMin * boxSide, posArcadePortraitBG.width * boxSide, posArcadePortraitBG.height * boxSide);

        rectArcadePortraitName = new Rect(Screen.width - posArcadePortraitName.xMin * boxSide, posArcadePortraitName.yMin * boxSide, posArcadePortraitName.width * boxSide, posArcadePortraitName.height * boxSide);
        rectArcadePortraitLvl = new Rect(Screen.width - posArcadePortraitLvl.xMin * boxSide, posArcadePortraitLvl.yMin * boxSide, posArcadePortraitLvl.width * boxSide, posArcadePortraitLvl.height * boxSide);
        rectArcadePortraitText = new Rect(Screen.width - posArcadePortraitText.xMin * boxSide, posArcadePortraitText.yMin * boxSide, posArcadePortraitText.width * boxSide, posArcadePortraitText.height * boxSide);
        rectArcadePortraitContinue = new Rect(Screen.width - posArcadePortraitContinue.xMin * boxSide, posArcadePortraitContinue.yMin * boxSide, posArcadePortraitContinue.width * boxSide, posArcadePortraitContinue.height * boxSide);
        rectDeleteButton = new Rect(Screen.width - posArcadePortraitDelete.xMin * boxSide, posArcadePortraitDelete.yMin * boxSide, posArcadePortraitDelete.width * boxSide, posArcadePortraitDelete.height * boxSide);

        rectArcadeNewGameInfo = new Rect(Screen.width - posArcadeNewGameInfo.xMin * boxSide, posArcadeNewGameInfo.yMin * boxSide, posArcadeNewGameInfo.width * boxSide , posArcadeNewGameInfo.height * boxSide);
        rectArcadeNewGameEnter = new Rect(Screen.width - posArcadeNewGameEnter.xMin * boxSide, posArcadeNewGameEnter.yMin * boxSide, posArcadeNewGameEnter.width * boxSide , posArcadeNewGameEnter.height * boxSide);
        rectArcadeNewGameButton = new Rect(Screen.width - posArcadeNewGameButton.xMin * boxSide, posArcadeNewGameButton.yMin * boxSide, posArcadeNewGameButton.width * boxSide , posArcadeNewGameButton.height * boxSide);

        // Centred on the screen: a width of 10 units on a 1920-wide screen with boxSide 135 gives
        // x = 960 - 675 = 285.
        rectMessageWindow = new Rect((Screen.width / 2 )- (posMessageWindow.width / 2) * boxSide, posMessageWindow.yMin * boxSide, posMessageWindow.width * boxSide , posMessageWindow.height * boxSide);
        rectMessageHeader = new Rect(Screen.width / 2, heightMessageHeader * boxSide, 0, 0);
        rectMessageText = new Rect(Screen.width / 2 + posMessageText.x * boxSide, posMessageText.y * boxSide, 0, 0);
        rectMessageUpdate = new Rect(Screen.width / 2, posUpdateText.y * boxSide, 0, 0);
        rectMessageUpcoming = new Rect(Screen.width / 2 + posUpcomingText.x * boxSide , posUpcomingText.y * boxSide, 0, 0);
        rectMessageButton = new Rect(Screen.width / 2 - boxSide, heightMessageButton * boxSide, 2f * boxSide, boxSide);
        rectAcceptCounter = new Rect(Screen.width / 2 - boxSide, heightAcceptCounter * boxSide, 2f * boxSide, boxSide);
        

        rectHereticGods = new Rect(Screen.width / 2 + (posHereticGods.xMin * boxSide), posHereticGods.yMin * boxSide, posHereticGods.width * boxSide , posHereticGods.height * boxSide);
        rectVersion = new Rect(Screen.width / 2 + posVersion.x * boxSide, posVersion.y * boxSide, 0, 0);
        // The sign-in button sits 3 boxSide from the left, beside the mute button at 0 and the
        // two-box shop button starting at 1.
        rectBtGPGsign = new Rect(3 * boxSide, 0, 2f * boxSide, boxSide);
    }

    /// <summary>
    /// Picks how many boxSide units fit the screen height, from the width-to-height ratio. Example:
    /// 1024x768 gives 1.33, so 10 units; 1920x1080 gives 1.78, so 8 units; anything below 1.3 gets
    /// 11 units.
    /// </summary>
    void CalculateAspectRatio()
    {
        Vector2 resolution = new Vector2((float)Screen.width, (float)Screen.height);
        float aspectRatio = resolution.x / resolution.y;
        if (aspectRatio < 1.3f)
        {
            boxSideDiv = 11f;
        }
        else if (aspectRatio < 1.55f)
        {
            boxSideDiv = 10f;
        }
        else if (aspectRatio < 1.61f)
        {
            boxSideDiv = 9f;
        }
        else
        {
            boxSideDiv = 8f;
        }
    }

    /*LOG CAPTURE*/
    void CaptureDebugLog()
    {
        Application.logMessageReceived += LogMessageReceived;
    }

    /// <summary>
    /// The condition line and each stack-trace line become separate prompt entries; exceptions are
    /// shown as warnings. AddMessagePrompt's duplicate folding turns repeated stack lines into
    /// counts.
    /// </summary>
    void LogMessageReceived(string condition, string stackTrace, LogType type)
    {
        AddMessagePrompt(type + ": " + condition, (type == LogType.Exception));

        string[] stackMessages = stackTrace.Split('\n');
        foreach(string stackMessage in stackMessages)
        {
            AddMessagePrompt(stackMessage, (type == LogType.Exception));
        }
    }


    /// <summary>
    /// Waits 0.6 seconds before creating the persistent IAP object, after GPG and SHOP already
    /// exist.
    /// </summary>
    IEnumerator InstantiateIAP(){
        yield return new WaitForSeconds(0.6f);
        GameObject iap = Instantiate(prefabIAP);
        iap.name = "IAP";
        DontDestroyOnLoad(iap);
        AddMessagePrompt("iap instantiated");
    }

    /// <summary>
    /// Builds fresh settings for a player who has not played yet. Only Atrium is unlocked, the
    /// soulpoint lists are empty, the audio arrays are sized by eAudioMixerType, gameplay toggles
    /// are set, and graphics level 3 is chosen. Arrays sized from enum name counts gain a slot when
    /// an enum gains a member, but only the indices listed here receive values.
    /// </summary>
    GameSettings CreateDefaultGameSettings()
    {
        GameSettings inData = new GameSettings();

            inData.alreadyPlayed = false;
            inData.lastGamePlayed = string.Empty;
            inData.difficultyLimit = eGameDifficulty.Atrium;
            inData.pidPurchased = new bool[System.Enum.GetNames(typeof(eProductID)).Length];
            inData.spEarned = new GUI_shop.SpEarned();
            inData.spEarned.vid1 = new List<int>();
            inData.spEarned.vid2 = new List<int>();
            inData.spEarned.game = new List<int>();
            inData.spEarned.spOffset = 0;
                
            int mixerCount = System.Enum.GetNames(typeof(eAudioMixerType)).Length;
            inData.audioVolume = new float[mixerCount];
            inData.audioVolumeSave = new float[mixerCount];
            inData.audioMute = new bool[mixerCount];

            // Each audio channel gets its own starting volume, a saved volume of 0 and mute off.
            inData.audioVolume[(int)eAudioMixerType.Master] = 0.8f;
            inData.audioVolumeSave[(int)eAudioMixerType.Master] = 0f;
            inData.audioMute[(int)eAudioMixerType.Master] = false;

            inData.audioVolume[(int)eAudioMixerType.Music] = 0.58f;
            inData.audioVolumeSave[(int)eAudioMixerType.Music] = 0f;
            inData.audioMute[(int)eAudioMixerType.Music] = false;

            inData.audioVolume[(int)eAudioMixerType.UI] = 0.72f;
            inData.audioVolumeSave[(int)eAudioMixerType.UI] = 0f;
            inData.audioMute[(int)eAudioMixerType.UI] = false;

            inData.audioVolume[(int)eAudioMixerType.SFX] = 0.61f;
            inData.audioVolumeSave[(int)eAudioMixerType.SFX] = 0f;
            inData.audioMute[(int)eAudioMixerType.SFX] = false;

            inData.audioVolume[(int)eAudioMixerType.Voice] = 0.67f;
            inData.audioVolumeSave[(int)eAudioMixerType.Voice] = 0f;
            inData.audioMute[(int)eAudioMixerType.Voice] = false;

            
            inData.showMinimap = true;
            inData.minimapValue = 0.75f;
            inData.autofight = true;
            inData.autofightValue = 0.5f;
            inData.autoheal = false;
            inData.autohealValue = 0.5f;
            inData.autoOpenChests = false;
            inData.autoOpenShrines = false;
            inData.showDamageNumbers = true;
            inData.showTargetVisualisation = true;
            inData.showHints = true;
            inData.adjustStatsForItems = false;
            inData.showHints = true;

            inData.graphicsQuality = 3;
            inData.showFogMesh = true;
            inData.showWeatherParticles = true;
            inData.showFps = false;
            inData.renderShadows = true;
            inData.lightQualityHigh = true;

            inData.showFloorLoot = true;

            // Each ad timestamp starts 600 or 900 seconds before now, so it already lies 10 or 15
            // minutes in the past.
            inData.showAdLastTime = new DateTime[System.Enum.GetNames(typeof(eShowAdType)).Length];
            inData.showAdLastTime[(int)eShowAdType.arcadeStart] = System.DateTime.Now.AddSeconds(-600);
            inData.showAdLastTime[(int)eShowAdType.arcadeClear] = System.DateTime.Now.AddSeconds(-900);
            inData.showAdLastTime[(int)eShowAdType.rllStart] = System.DateTime.Now.AddSeconds(-600);
            inData.showAdLastTime[(int)eShowAdType.rllClear] = System.DateTime.Now.AddSeconds(-900);

            inData.lastTimePlayed = System.DateTime.Now;
        return inData;
    }

    /// <summary>
    /// Builds one 512x512 portrait per hero by blending the hero's saved pin-up over a class frame
    /// through the mask's red channel. newPlayerData is sorted in place first, so the returned list
    /// matches its order. Heroes without a pin-up file get defaultPinup over the warrior frame.
    /// </summary>
    List<Texture2D> CreatePinUps(List<ArcadeData> newPlayerData)
    {
        List<Texture2D> result = new List<Texture2D>();

        if (newPlayerData.Count > 0)
        {
            sortPlayerDataList(newPlayerData);

            Color[] maskPixels = texArcadePortraitMask.GetPixels();
            Color maskTransparent = new Color(1f, 0f, 1f, 1f);
            foreach(ArcadeData ard in newPlayerData)
            {
                Color[] arcadeMenuPixels = texArcadePortraitWarrior.GetPixels();
                Texture2D arcadePinUpTex = FileIO.LoadTextureFromPNG(Application.persistentDataPath + "/" + ard.player_name + "_pinup.png");
                if(arcadePinUpTex == null)
                {
                    arcadePinUpTex = defaultPinup;
                }
                else
                {
                    // The hunter frame is used only when a pin-up file exists and the hero's
                    // ranged damage is greater than its melee damage.
                    if (ard.damTotalRanged > ard.damTotalMelee)
                    {
                        arcadeMenuPixels = texArcadePortraitHunter.GetPixels();
                    }
                }
                Color[] arcadePinUpPixels = arcadePinUpTex.GetPixels();
                Texture2D newPinUpTex = new Texture2D(512, 512, TextureFormat.ARGB32, false);

                // Pin-up pixels equal to pure magenta (1, 0, 1, 1) are skipped and keep the frame
                // colour. Other pixels are mixed by the mask: a mask red of 0.25 gives 25% pin-up
                // and 75% frame. Pin-up, mask and frame must share the result's pixel count.
                for (int i = 0; i < arcadePinUpPixels.Length; i++)
                {
                    if (arcadePinUpPixels[i] != maskTransparent)
                    {
                        arcadeMenuPixels[i] = (arcadePinUpPixels[i] * (maskPixels[i].r) + arcadeMenuPixels[i] * (1 - maskPixels[i].r));
                    }
                }
                newPinUpTex.SetPixels(arcadeMenuPixels);
                newPinUpTex.Apply();

                result.Add(newPinUpTex);
            }
        }
        return result;
    }

    /// <summary>
    /// Loads the scene asynchronously and turns the loading icon at 200 degrees per second until
    /// the load reports done.
    /// </summary>
    IEnumerator asyncLoad(string sceneName)
    {
        AsyncOperation ao = Application.LoadLevelAsync(sceneName);
        while (!ao.isDone)
        {
            goLoading.transform.Rotate(new Vector3(0, 0, 1), 200 * Time.deltaTime);
            yield return null;
        }
    }



    /// <summary>
    /// Returns a new list of rebuilt heroes from a possibly damaged one, skipping null entries.
    /// Nameless heroes get a "Recover" name with a random number, levels of 1 or below become 1,
    /// and item lists lose entries that lack a component or property.
    /// </summary>
    List<ArcadeData> CheckPlayerData(List<ArcadeData> dubiousPlayerData)
    {
        List<ArcadeData> result = new List<ArcadeData>();
        if (dubiousPlayerData == null || dubiousPlayerData.Count == 0)
        {
            return result;
        }

        foreach (ArcadeData arcadeIn in dubiousPlayerData)
        {
            if (arcadeIn == null)
            {
                // A null entry is skipped; the heroes after it are still copied.
                continue;
            }
            result.Add(new ArcadeData());
            if (string.IsNullOrEmpty(arcadeIn.player_name))
            {
                // Random.Range with int bounds excludes the upper bound, so the suffix runs from
                // 111 to 998.
                result[result.Count - 1].player_name = "Recover" + UnityEngine.Random.Range(111, 999);
            }
            else
            {
                result[result.Count - 1].player_name = arcadeIn.player_name;
            }

            if (arcadeIn.player_lvl > 1)
            {
                result[result.Count - 1].player_lvl = arcadeIn.player_lvl;
            }
            else
            {
                result[result.Count - 1].player_lvl = 1;
            }
            result[result.Count - 1].player_exp = arcadeIn.player_exp;

            result[result.Count - 1].player_str = arcadeIn.player_str;
            result[result.Count - 1].player_dex = arcadeIn.player_dex;
            result[result.Count - 1].player_vit = arcadeIn.player_vit;

            result[result.Count - 1].player_skillPointsAvaliable = arcadeIn.player_skillPointsAvaliable;
            result[result.Count - 1].player_skillPointsUsed = arcadeIn.player_skillPointsUsed;
            result[result.Count - 1].player_statPointsAvaliable = arcadeIn.player_statPointsAvaliable;

            result[result.Count - 1].bodyItem = new List<StoryData.ItemSave>();
            if (arcadeIn.bodyItem != null)
            {
                if (arcadeIn.bodyItem.Count > 0)
                {
                    foreach (StoryData.ItemSave isave in arcadeIn.bodyItem)
                    {
                        if (isave.component != null && isave.property != null)
                        {
                            result[result.Count - 1].bodyItem.Add(isave);
                        }
                    }
                }
            }
            // Inventory bags keep their positions: a null bag becomes an empty list, whereas
            // CheckStashData drops empty and null bags.
            result[result.Count - 1].inventoryItem = new List<List<StoryData.ItemSave>>();
            
            if (arcadeIn.inventoryItem != null)
            {
                for (int i = 0; i < arcadeIn.inventoryItem.Count; i++)
                {
                    result[result.Count - 1].inventoryItem.Add(new List<StoryData.ItemSave>());
                    if (arcadeIn.inventoryItem[i] != null)
                    {
                        foreach (StoryData.ItemSave isave in arcadeIn.inventoryItem[i])
                        {
                            if (isave.component != null && isave.property != null)
                            {
                                result[result.Count - 1].inventoryItem[i].Add(isave);
                            }
                        }
                    }
                }
            }

            result[result.Count - 1].gold = arcadeIn.gold;

            // Always three skill-level lists; the source values are copied one by one into the
            // list at the same index.
            result[result.Count - 1].skillLevel = new List<int>[3];
            
            for (int i = 0; i < 3; i++)
            {
                result[result.Count - 1].skillLevel[i] = new List<int>();
            }
            if (arcadeIn.skillLevel != null)
            {
                if (arcadeIn.skillLevel.Length > 0)
                {
                    for (int i = 0; i < arcadeIn.skillLevel.Length; i++)
                    {
                        if (arcadeIn.skillLevel[i] != null)
                        {
                            if (arcadeIn.skillLevel[i].Count > 0)
                            {
                                for (int j = 0; j < arcadeIn.skillLevel[i].Count; j++)
                                {
                                    result[result.Count - 1].skillLevel[i].Add(arcadeIn.skillLevel[i][j]);
                                }
                            }
                        }
                    }
                }
            }

            // Three empty lists are created, and a non-empty source list is then taken over as the
            // list itself rather than having its values copied.
            result[result.Count - 1].skillPoints = new List<int>[3];
            
            for (int i = 0; i < 3; i++)
            {
                result[result.Count - 1].skillPoints[i] = new List<int>();
            }
            if (arcadeIn.skillPoints != null)
            {
                if (arcadeIn.skillPoints.Length > 0)
                {
                    for (int i = 0; i < arcadeIn.skillPoints.Length; i++)
                    {
                        if (arcadeIn.skillPoints[i] != null)
                        {
                            if (arcadeIn.skillPoints[i].Count > 0)
                            {
                                result[result.Count - 1].skillPoints[i] = arcadeIn.skillPoints[i];
                            }
                        }
                    }
                }
            }

            // Five equip slots start at the default Vector2Int; source entries are copied by
            // index, so the source must hold no more than five.
            result[result.Count - 1].skillsEquip = new Vector2Int[5];
            
            for (int i = 0; i < 5; i++)
            {
                result[result.Count - 1].skillsEquip[i] = new Vector2Int();
            }
            if (arcadeIn.skillsEquip != null)
            {
                if (arcadeIn.skillsEquip.Length > 0)
                {
                    for (int i = 0; i < arcadeIn.skillsEquip.Length; i++)
                    {
                        result[result.Count - 1].skillsEquip[i] = arcadeIn.skillsEquip[i];
                    }
                }
            }

            // Three tier levels start at 0; source values are copied by index, so the source must
            // hold no more than three.
            result[result.Count - 1].tierLvl = new int[3];
            
            if (arcadeIn.tierLvl != null)
            {
                if (arcadeIn.tierLvl.Length > 0)
                {
                    for (int i = 0; i < arcadeIn.tierLvl.Length; i++)
                    {
                        result[result.Count - 1].tierLvl[i] = arcadeIn.tierLvl[i];
                    }
                }
            }

            result[result.Count - 1].difficulty = arcadeIn.difficulty;
            result[result.Count - 1].stageIndex = arcadeIn.stageIndex;
            result[result.Count - 1].score = arcadeIn.score;
            result[result.Count - 1].playTime = arcadeIn.playTime;
            result[result.Count - 1].damTotalMelee = arcadeIn.damTotalMelee;
            result[result.Count - 1].damTotalRanged = arcadeIn.damTotalRanged;
            result[result.Count - 1].deflowered = arcadeIn.deflowered;
            result[result.Count - 1].sgOpen = arcadeIn.sgOpen;
            result[result.Count - 1].replayed = arcadeIn.replayed;
        }

        return result;
    }

    /// <summary>
    /// Rebuilds the stash with only the non-empty bags and only items that have a component and a
    /// property. Example: bags [[a, b], null, [], [c]] become [[a, b], [c]]. A bag whose items all
    /// fail the check stays as an empty list.
    /// </summary>
    StoryData CheckStashData(StoryData dubiousStash)
    {
        StoryData result = CreateEmptyStashData();
        if (dubiousStash == null)
        {
            return result;
        }

        if (dubiousStash.inventoryItem != null)
        {
            if (dubiousStash.inventoryItem.Count > 0)
            {
                foreach (List<StoryData.ItemSave> stashItems in dubiousStash.inventoryItem)
                {
                    if (stashItems != null)
                    {
                        if (stashItems.Count > 0)
                        {
                            result.inventoryItem.Add(new List<StoryData.ItemSave>());
                            foreach (StoryData.ItemSave items in stashItems)
                            {
                                if (items.component != null && items.property != null)
                                {
                                    result.inventoryItem[result.inventoryItem.Count - 1].Add(items);
                                }
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns a stash whose inventoryItem list exists but is empty, so callers can add bags
    /// without a null check.
    /// </summary>
    StoryData CreateEmptyStashData()
    {
        StoryData newStash = new StoryData();

        newStash.inventoryItem = new List<List<StoryData.ItemSave>>();

        return newStash;
    }
    /// <summary>
    /// Sorts in place with ArcadeData.CompareScore. ComparePlayerData and CreatePinUps both depend
    /// on this shared order to keep heroes and pin-ups aligned by index.
    /// </summary>
    public void sortPlayerDataList(List<ArcadeData> data)
    {
        data.Sort(ArcadeData.CompareScore);
    }
}
