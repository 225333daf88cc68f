/*
 * Runs a vending-machine game: it switches between the main menu, pause, skins, level-selection
 * and in-game panels, and reads mouse clicks in Update to insert pooled coins, press machine
 * buttons, buy from rows and review bought items. The PauseGame flag is the shared gate: menus and
 * the fade coroutines set it, and while it is true Update handles only the Escape key. The balance
 * lives in MoneyInVendingMachine, and changes go through AddMoney so the machine's text display
 * stays in step. Level start, replay, game over and level finish each wait for the ScreenFader to
 * finish fading in before swapping panels, then fade back out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// When true, ShowLevel marks no rows, StartgameIE resets CurrentLevel to 0, and NextLevel does
    /// not advance the level.
    /// </summary>
    public bool EndlessMode;

    // Socials
    public Socials S;

    // UI
    public GameObject UI_LevelFinished, UI_LevelFailed, UI_PauseMenu, UI_MainMenu, UI_InGame, UI_Tutorial, UI_RotatingBG, UI_LevelSelection,UI_SkinsMenu,UI_DisableAtReviewScreen,UI_Tut_1,UI_Tut_2, UI_Tut_3, NewSkinsTextObject;
    public ParticleSystem CoinRemover,MachineSmoke,MachineSmoke2,MachineExplosion;
    public CameraMovement CM;
    public Transform ItemReviewPos;
    public Transform CoinSpawnPos;

    // booleans
    public bool PauseGame, HasItemWaiting;

    // ints
    public int ItemsBought;
    /// <summary>
    /// Balance in cents; AddMoney changes it and redraws the display, and NextTutorial compares it
    /// with TutorialObjectprice.
    /// </summary>
    public int MoneyInVendingMachine;
    /// <summary>
    /// Tutorial stage that must match the visible panel for NextTutorial to advance: 0 for panel 1,
    /// 1 for panel 2, 2 for panel 3.
    /// </summary>
    public int tutorialint;

    // Level
    public int CurrentLevel, SelectedMaterial;
    /// <summary>
    /// Count of rows to mark as level items, indexed by CurrentLevel; an entry must not exceed
    /// VendingRows.Length, or ShowLevel runs out of rows to draw from.
    /// </summary>
    public int[] Levels;

    // References
    public MeshRenderer VendingMachineRenderer;
    public TextMesh MoneyInVendingMachineTxt;
    public Text NextContinueLevelButton;

    // pools
    public GameObject[] Pool_Coins_1d, Pool_Coins_10c, Pool_Coins_50c;

    // lists
    public List<GameObject> DroppedItems = new List<GameObject>();

    // arrays
    public VendingRow[] VendingRows;

    /// <summary>
    /// Indexed by skin ID; SelectOrUnlockVendingMachineSkin puts the chosen one into the machine's
    /// first material slot.
    /// </summary>
    public Material[] VendingMachineMaterials;

    // mask
    public LayerMask RowMask, ItemMask;
    public SoundManager SM;

    // item review
    private VendingItem LastReviewedItem;

    // timers
    private float GameTimer ,TutorialTimer;

    // Pool Spawn Valuses
    private int CoinInPool, MaxActiveCans = 10, CanInPool, ActiveCans;

    /// <summary>
    /// Price of the last row ShowLevel marked; the first tutorial panel waits until the balance
    /// reaches it.
    /// </summary>
    private int TutorialObjectprice;
    void Start()
    {
        // The game opens paused on the main menu; skin 0 is flagged unlocked on every run, so the
        // default selection of 0 (read when nothing was saved) is applied instead of asking for a
        // reward video.
        CloseAllMenus_UI();
        UI_MainMenu.SetActive(true);
        PauseGame = true;
        PlayerPrefs.SetInt("VendingMachineSkin_0_Unlocked", 1);
        SelectedMaterial = PlayerPrefs.GetInt("SelectedMaterial");
        Debug.Log("SelectedMaterial: " + SelectedMaterial);
        SelectOrUnlockVendingMachineSkin(SelectedMaterial);
        MoneyInVendingMachineTxt.text = CentsToString(MoneyInVendingMachine);

        // Rows are filled once at startup; ShowLevel later only re-marks which rows count for the
        // level.
        FillAllRows();
    }
  
	// Update is called once per frame
	void Update () {
        // pausing
        if (Input.GetKeyDown(KeyCode.Escape) && !UI_LevelFinished.activeSelf && !UI_LevelFailed.activeSelf && !UI_LevelSelection.activeSelf && !UI_MainMenu.active && !UI_SkinsMenu.activeSelf)
        {
            // Escape toggles pause only when no end-of-level, selection, main or skins panel is
            // open, since those screens set PauseGame themselves.
            SM.ClickSound();
            PauseTheGame();
        }

        // stop game
        if (PauseGame)
            return;

        // Debug spawn
        if (Input.GetKeyDown(KeyCode.Keypad1))
            SpawnCoin(1);

        // Keypad keys use the same pool indices as clicks: 1 for the 1d coin, 2 for 10c, 3 for
        // 50c.
        if (Input.GetKeyDown(KeyCode.Keypad2))
            SpawnCoin(2);

        if (Input.GetKeyDown(KeyCode.Keypad3))
            SpawnCoin(3);

        // click
        if (Input.GetMouseButtonDown(0))
        {
            // Set when the item-layer hit did something, so the same click does not also buy from
            // a row behind it.
            bool clickHandled = false;
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 500,ItemMask))
            {
                if (hit.transform.CompareTag("Item"))
                {
                    clickHandled = true;

                    // Clicking an item that is under review closes the review: the hidden panel
                    // returns, the camera goes back to Target1 and the item is removed.
                    if (hit.transform.GetComponent<VendingItem>().GoToItemReview)
                    {
                        UI_DisableAtReviewScreen.SetActive(true);
                        CM.CurrentTarget = CM.Target1;
                        HasItemWaiting = false;
                        hit.transform.GetComponent<VendingItem>().RemoveItem();
                    }
                    else if(hit.transform.GetComponent<VendingItem>().Bought)
                    {
                        // Only one item is reviewed at a time, so the previous one is removed
                        // before the new one is shown.
                        if (LastReviewedItem != null)
                            LastReviewedItem.RemoveItem();

                        hit.transform.GetComponent<VendingItem>().ReviewItem();
                        UI_DisableAtReviewScreen.SetActive(false);
                        CM.CurrentTarget = CM.Target1;
                        LastReviewedItem=hit.transform.GetComponent<VendingItem>();

                    }
                }
                    

                if (hit.transform.CompareTag("ClearCash"))
                {
                    SM.ClearCashSound();
                    hit.transform.GetComponent<ClearCash>().Pressed();
                    // Subtracting the current balance brings it to zero through AddMoney, which
                    // also redraws the display.
                    AddMoney(-MoneyInVendingMachine);
                    clickHandled = true;
                }
                // Number buttons only play the press and a click; they share the ClearCash
                // component's Pressed but change no money.
                if (hit.transform.CompareTag("NumberButton"))
                {
                    SM.ClickSound();
                    hit.transform.GetComponent<ClearCash>().Pressed();
                    clickHandled = true;
                }
                // insert coins
                if (hit.transform.CompareTag("Coin_1d"))
                {
                    SM.ClickSound();
                    SpawnCoin(1);
                    clickHandled = true;
                }
                if(hit.transform.CompareTag("Coin_50c"))
                {
                    SM.ClickSound();
                    // The 50c coin is pool 3 and the 10c coin pool 2, matching the branches in
                    // SpawnCoin.
                    SpawnCoin(3);
                    clickHandled = true;
                }
                if (hit.transform.CompareTag("Coin_10c"))
                {
                    SM.ClickSound();
                    SpawnCoin(2);
                    clickHandled = true;
                }
            }
            // no need to click on items
            if (clickHandled)
                return;

            // click on row
            if (Physics.Raycast(ray, out hit, 500, RowMask))
            {
                // Objects named Row_1 to Row_16 map to VendingRows[0] to VendingRows[15]; any
                // other name buys nothing, and the higher names need VendingRows to hold that many
                // entries.
                if (hit.transform.name == "Row_1")
                    VendingRows[0].BuyItem();

                if (hit.transform.name == "Row_2")
                    VendingRows[1].BuyItem();

                if (hit.transform.name == "Row_3")
                    VendingRows[2].BuyItem();

                if (hit.transform.name == "Row_4")
                    VendingRows[3].BuyItem();

                if (hit.transform.name == "Row_5")
                    VendingRows[4].BuyItem();

                if (hit.transform.name == "Row_6")
                    VendingRows[5].BuyItem();

                if (hit.transform.name == "Row_7")
                    VendingRows[6].BuyItem();

                if (hit.transform.name == "Row_8")
                    VendingRows[7].BuyItem();

                if (hit.transform.name == "Row_9")
                    VendingRows[8].BuyItem();

                if (hit.transform.name == "Row_10")
                    VendingRows[9].BuyItem();

                if (hit.transform.name == "Row_11")
                    VendingRows[10].BuyItem();

                if (hit.transform.name == "Row_12")
                    VendingRows[11].BuyItem();

                if (hit.transform.name == "Row_13")
                    VendingRows[12].BuyItem();

                if (hit.transform.name == "Row_14")
                    VendingRows[13].BuyItem();

                if (hit.transform.name == "Row_15")
                    VendingRows[14].BuyItem();

                if (hit.transform.name == "Row_16")
                    VendingRows[15].BuyItem();

            }
        }

        // increase timer
        GameTimer += Time.deltaTime;

        // StartgameIE sets TutorialTimer to 1 when a tutorial starts; once it passes 12 it is
        // reset to 0 and the tutorial panel hidden.
        if (TutorialTimer >= 1f)
        {
            
            if (TutorialTimer > 12f)
            {
                TutorialTimer = 0;
                UI_Tutorial.SetActive(false);
            }
        }

	}
    /// <summary>
    /// Steps through the three tutorial panels; the first step also waits until the balance covers
    /// TutorialObjectprice, so pressing early leaves panel 1 showing.
    /// </summary>
    public void NextTutorial()
    {
        if(UI_Tut_1.activeSelf && tutorialint==0)
        {
            if(MoneyInVendingMachine >= TutorialObjectprice )
            {
                UI_Tut_1.SetActive(false);
                UI_Tut_2.SetActive(true);
            }
        }
        else if(UI_Tut_2.activeSelf && tutorialint == 1)
        {
            UI_Tut_2.SetActive(false);
            UI_Tut_3.SetActive(true);
        }
        else if (UI_Tut_3.activeSelf && tutorialint == 2)
        {
            UI_Tut_3.SetActive(false);
            UI_Tutorial.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the menu panels but leaves the tutorial, review and background objects alone; callers
    /// then turn on the one panel they want.
    /// </summary>
    void CloseAllMenus_UI() {
        UI_LevelFinished.SetActive(false);
        UI_LevelFailed.SetActive(false);
        UI_PauseMenu.SetActive(false);
        UI_MainMenu.SetActive(false);
        UI_InGame.SetActive(false);
        UI_LevelSelection.SetActive(false);
        UI_SkinsMenu.SetActive(false);
    }
    /// <summary>
    /// Clears every row's arrow so only the rows ShowLevel marks next are pointed at.
    /// </summary>
    public void ResetlevelArrows()
    {
        for(int i=0;i<VendingRows.Length;i++)
        {
            VendingRows[i].Arrow.SetActive(false);
        }
    }
    public void ShowLevel()
    {
        ResetlevelArrows();
        // Each level starts from a zero balance; AddMoney(0) only redraws the display.
        MoneyInVendingMachine = 0;
        AddMoney(0); // refresh money display

        // don't show items
        if (EndlessMode)
            return;
    
        // Draws rows without repeats from a shrinking copy: with 16 rows and an entry of 3, the
        // draws come from 16, then 15, then 14 rows.
        int nLevelItems = Levels[CurrentLevel];
        List<VendingRow> RemainingRows = VendingRows.ToList();

        List<VendingRow> LevelRows=new List<VendingRow>();
        for(int i=0;i<VendingRows.Length;i++)
        {
            // Flags from the previous level are cleared first so old marks don't carry over.
            VendingRows[i].IsLevelItem = false;
        }


        for(int i=0;i<nLevelItems;i++)
        {
            int index = Random.Range(0, RemainingRows.Count);
            LevelRows.Add(RemainingRows[index]);
            RemainingRows.RemoveAt(index);
        }

        for(int i=0;i<LevelRows.Count;i++)
        {
            LevelRows[i].Arrow.SetActive(true);
            LevelRows[i].IsLevelItem = true;

            // With several level rows, the loop leaves the price of the last one drawn.
            TutorialObjectprice = LevelRows[i].Price;
        }
    }
    void ResetGameObjects()
    {   
        ItemsBought = 0;
    }
    /// <summary>
    /// Each row sets itself up through SetVariables; Start calls this once.
    /// </summary>
    public void FillAllRows()
    {
        for(int i=0;i<VendingRows.Length;i++)
        {
            VendingRows[i].SetVariables();
        }
    }
    public void NextLevel()
    {
        PauseGame = false;
        ResetGameObjects();
        CloseAllMenus_UI();
        UI_InGame.SetActive(true);
        // At the last entry of Levels the index stays, so finishing the final level plays it
        // again.
        if(!EndlessMode && CurrentLevel < Levels.Length - 1)
        CurrentLevel++;
        ShowLevel();
        // The ads handler may be absent from the scene, so each banner call is guarded.
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.ShowBanner();
        }

      

    }

    #region pools
    // Pool functions
    void SpawnCoin(int index)
    {
        // 1D coin
        if(index==1)
        {
            // Activates the first inactive coin of the chosen pool at CoinSpawnPos; when every
            // coin in that pool is active, nothing is inserted, and indices other than 1 to 3 do
            // nothing.
            for(int i=0;i<Pool_Coins_1d.Length;i++)
            {
                if(!Pool_Coins_1d[i].activeSelf)
                {
                    Pool_Coins_1d[i].SetActive(true);
                    Pool_Coins_1d[i].transform.position = CoinSpawnPos.position;
                    break;
                }
            }
        }

        // 10C coin
        if (index == 2)
        {
            for (int i = 0; i < Pool_Coins_10c.Length; i++)
            {
                if (!Pool_Coins_10c[i].activeSelf)
                {
                    Pool_Coins_10c[i].SetActive(true);
                    Pool_Coins_10c[i].transform.position = CoinSpawnPos.position;
                    break;
                }
            }
        }

        // 50C coin
        if (index == 3)
        {
            for (int i = 0; i < Pool_Coins_50c.Length; i++)
            {
                if (!Pool_Coins_50c[i].activeSelf)
                {
                    Pool_Coins_50c[i].SetActive(true);
                    Pool_Coins_50c[i].transform.position = CoinSpawnPos.position;
                    break;
                }
            }
        }






    }


    /// <summary>
    /// Refuses when MaxActiveCans (10) cans are out or the pool has no inactive can, then activates
    /// the first inactive can without moving it.
    /// </summary>
    void SpawnCan(Vector3 Pos,Vector3 Rot, int ID )
    {
        if (ActiveCans >= MaxActiveCans || !CheckPoolHasInactiveItem(ID))
            return;

        ActiveCans++;
        GameObject[] actualList = GetCanPool(ID);
  

        for (int i = 0; i < actualList.Length; i++)
        {
            if (!actualList[i].activeSelf)
            {
                actualList[i].SetActive(true);
             
                break;
            }
        }



    }
    GameObject[] GetCanPool(int ID)
    {
        // Finds the pool by reflection, reading the public field named "Pool_Can_" plus the ID (ID
        // 2 reads Pool_Can_2) and casting it to GameObject[].
        return ((GameObject[])this.GetType().GetField("Pool_Can_" + ID).GetValue(this));
    }
    bool CheckPoolHasInactiveItem(int ID)
    {
        // Becomes true at the first inactive object; an empty pool gives false.
        bool hasInactive = false;

        GameObject[] actualList = GetCanPool(ID);

        for (int i = 0; i < actualList.Length; i++)
        {
            if (!actualList[i].activeSelf)
            {
                hasInactive = true;
               
                break;
            }
        }


        return hasInactive;
    }
    #endregion

    /// <summary>
    /// Returning to the menu pauses, hides the banner, destroys dropped items and puts the camera
    /// back on Target1.
    /// </summary>
    public void BackToMainMenu()
    {
        PauseGame = true;
        CloseAllMenus_UI();
        UI_MainMenu.SetActive(true);
        ResetGameObjects();
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.HideBanner();
        }

        Removeitems();
        UI_DisableAtReviewScreen.SetActive(true);
        CM.CurrentTarget = CM.Target1;
        HasItemWaiting = false;
    }
    public void PauseTheGame()
    {
        // Pause cannot toggle while the failed or finished screen is up.
        if (UI_LevelFailed.activeSelf || UI_LevelFinished.activeSelf)
            return;

        // Opening pause hides the banner; closing it restores the in-game panel and the banner.
        PauseGame = !PauseGame;
        CloseAllMenus_UI();

        if (PauseGame)
        {
            UI_PauseMenu.SetActive(true);
            if (AdsHandler.Instance != null)
            {
                AdsHandler.Instance.HideBanner();
            }
            
        }
        else
        {

            UI_InGame.SetActive(true);
            if (AdsHandler.Instance != null)
            {
                AdsHandler.Instance.ShowBanner();
            }
            
        }

    }
    public void ShowLevelSelection()
    {
        CloseAllMenus_UI();
        UI_LevelSelection.SetActive(true);
    }
    public void ShowSkinsMenu()
    {
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.HideBanner();

           
        }
        // The skins menu pauses so clicks behind it don't reach the machine; CloseSkinsMenu
        // unpauses and restores the in-game panel.
        PauseGame = true;
        CloseAllMenus_UI();
        UI_SkinsMenu.SetActive(true);
    }
    public void CloseSkinsMenu()
    {
        PauseGame = false;
        CloseAllMenus_UI();
        UI_InGame.SetActive(true);
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.ShowBanner();
        }

    }
    public void StartGame(bool EndlessModeSelected = false)
    {
        // Runs the coroutine so a UI button can start a level through a plain method call.
        StartCoroutine(StartgameIE(EndlessModeSelected));
    }
    public IEnumerator StartgameIE(bool EndlessModeSelected = false)
    {
        EndlessMode = EndlessModeSelected;
        // Kept paused during the fade so clicks are ignored until the level is set up.
        PauseGame = true;
 
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        // Waits frame by frame until the fader reports the screen fully covered, so panels change
        // out of sight.
        while (!Sf.FadingInDone)
        {
            yield return null;
        }
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.ShowBanner();

           
        }
        if (EndlessMode)
            CurrentLevel = 0;

        // The tutorial restarts from panel 1 for levels 0 to 2 and for every endless run.
        if (CurrentLevel <= 2 || EndlessMode)
        {
            UI_Tutorial.SetActive(true);
            TutorialTimer = 1f;
            tutorialint = 0;
            UI_Tut_1.SetActive(true);
            UI_Tut_2.SetActive(false);
            UI_Tut_3.SetActive(false);
        }
            

        // ShowLevel zeroes the balance, marks this level's rows and sets TutorialObjectprice,
        // which NextTutorial compares against.
        ShowLevel();
        CloseAllMenus_UI();
        UI_InGame.SetActive(true);
        PauseGame = false;
        Sf.StartFadeOut();
    }
    public void ReplayLevel()
    {
        StartCoroutine(ReplayIE());
    }
    /// <summary>
    /// Replay resets the bought counter and panels but does not call ShowLevel, so the marked rows
    /// and the balance stay as they were.
    /// </summary>
    public IEnumerator ReplayIE()
    {
        PauseGame = true;

        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        while (!Sf.FadingInDone)
        {
            yield return null;
        }
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.ShowBanner();
        }

        Sf.ShowAdvertisement();

        yield return new WaitForSeconds(.1f);
        PauseGame = false;

        ResetGameObjects();
        CloseAllMenus_UI();
        UI_InGame.SetActive(true);
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Gameplay", "Level", "Replay game ", 1);

        }

        Sf.StartFadeOut();
    }
    /// <summary>
    /// Shows the failed panel behind the fade; PauseGame stays true, so the round stays frozen
    /// until a menu action changes it.
    /// </summary>
    public IEnumerator GameOver()
    {
        SM.GameOverSound();
        PauseGame = true;

        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        while (!Sf.FadingInDone)
        {
            yield return null;
        }
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.HideBanner();
        }

        Sf.ShowAdvertisement();

        yield return new WaitForSeconds(.1f);
        CloseAllMenus_UI();
        UI_LevelFailed.SetActive(true);
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Gameplay", "Level", "GameOver", 1);

        }

        Sf.StartFadeOut();
    }
    /// <summary>
    /// Logs the finish, then after the fade either loads the level-3 interstitial or shows a normal
    /// ad and counts toward the rate prompt.
    /// </summary>
    public IEnumerator LevelFinished()
    {
        SM.FinishSound();
        PauseGame = true;
        if (EndlessMode)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogEvent("Gameplay", "Level", "Finished_EndlessMode", 1);

            }
        }
        else
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogEvent("Gameplay", "Level", "Finished: " + CurrentLevel, 1);
            }
        }

        ScreenFader Sf =FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        while (!Sf.FadingInDone)
        {
            yield return null;
        }
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.HideBanner();
        }
        // Level index 3 uses the vg_interstitial banner instead, and that branch skips the rate-me
        // counter.
        if(CurrentLevel==3)
        {
            FindObjectOfType<vg_interstitial>().StartCoroutine(FindObjectOfType<vg_interstitial>().loadbanner(0));
        }
        else
        {
            Sf.ShowAdvertisement();
            
            // Counts finishes in prefs; on reaching 3 it resets to 0 and asks for a rating, so the
            // prompt comes every third counted finish.
            PlayerPrefs.SetInt("ShowRateMe", PlayerPrefs.GetInt("ShowRateMe") + 1);

            if (PlayerPrefs.GetInt("ShowRateMe") >= 3)
            {
                PlayerPrefs.SetInt("ShowRateMe", 0);
                S.RateGame();
            }
        }


        
      

        yield return new WaitForSeconds(.1f);
        CloseAllMenus_UI();
        UI_LevelFinished.SetActive(true);
    
        if (EndlessMode)
            NextContinueLevelButton.text = "Continue";
        else
            NextContinueLevelButton.text = "Next Level";
        
        Sf.StartFadeOut();
    }

    /// <summary>
    /// Cents may be negative, as ClearCash uses; above 9999 the text is replaced by a fixed maximum
    /// while the stored balance keeps its real value.
    /// </summary>
    public void AddMoney(int Cents)
    {
        MoneyInVendingMachine += Cents;

        MoneyInVendingMachineTxt.text = CentsToString(MoneyInVendingMachine);

       
        if(MoneyInVendingMachine > 9999)
        {
            MoneyInVendingMachineTxt.text = "$: 99,99";
        }

    }
    public void InstantCash()
    {
        // The reward code tells the video handler what to grant: 2 here for instant cash, 1 for a
        // skin.
        PlayerPrefs.SetInt("RewardVideoReward", 2);
        VideoAdHandler.instance.ShowAdvertisement();
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Ads", "Reward video", "Called: Instant cash", 1);

        }
    }
    /// <summary>
    /// Applies the skin when its prefs flag is 1, otherwise asks for a reward video with code 1;
    /// SelectedMaterial takes the ID either way, but only an unlocked skin is saved and drawn.
    /// </summary>
    public void SelectOrUnlockVendingMachineSkin(int ID)
    {
        SelectedMaterial = ID;
        if (PlayerPrefs.GetInt("VendingMachineSkin_" + ID + "_Unlocked") == 1)
        {
            Debug.Log("Selected skin: "+ID);
            //unlocked
            PlayerPrefs.SetInt("SelectedMaterial", SelectedMaterial);

            //unlocked
            Material[] Mts = VendingMachineRenderer.materials;
            // Renderer.materials returns a copy of the array, so the edited array has to be
            // assigned back for the change to show.
            Mts[0] = VendingMachineMaterials[SelectedMaterial];
            VendingMachineRenderer.materials = Mts;
      
        }
        else
        {
            PlayerPrefs.SetInt("RewardVideoReward", 1);
            VideoAdHandler.instance.ShowAdvertisement();
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogEvent("Ads", "Reward video", "Called: Skin", 1);

            }
        }

        // text
        bool AllUnlocked = true;
        // Hides the new-skins notice once every index in VendingMachineMaterials has its unlocked
        // flag set; a missing key reads as 0 and counts as locked.
        for(int i=0;i<VendingMachineMaterials.Length;i++)
        {
            if (PlayerPrefs.GetInt("VendingMachineSkin_" + i + "_Unlocked") == 0)
                AllUnlocked = false;
        }
        if(AllUnlocked)
        {
            NewSkinsTextObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears review leftovers: stops the smoke, destroys each dropped item and returns the camera;
    /// entries already destroyed compare equal to null and are skipped.
    /// </summary>
    void Removeitems()
    {
        UI_RotatingBG.SetActive(false);
        MachineSmoke.Stop();
        MachineSmoke2.Stop();
        for (int i = 0; i < DroppedItems.Count; i++)
        {
            if (DroppedItems[i] != null)
            {
                Destroy(DroppedItems[i]);
            }
        }
       
        DroppedItems.Clear();
        HasItemWaiting = false;
        UI_DisableAtReviewScreen.SetActive(true);
        CM.CurrentTarget = CM.Target1;
    }
    /// <summary>
    /// After clearing, an open pause is closed by toggling it back off.
    /// </summary>
    public void ClearItems()
    {
        Removeitems();
        if (PauseGame)
            PauseTheGame();
        
    }

    /// <summary>
    /// Splits cents into whole units and remainder by subtracting 100 at a time, then pads each
    /// part to two digits: 1234 gives 12 and 34, "¥:12,34"; 505 gives "¥:05,05". Zero or negative
    /// input gives "¥:00,00", and 10000 or more gives three or more unit digits.
    /// </summary>
    public string CentsToString(int num)
    {
        int cents = num;
        int multi = 0;
        while (cents >= 100)
        {
            cents -= 100;
            multi++;
        }
        string FinalForm = multi.ToString();
        string CentsFinal = cents.ToString();

        if (multi < 10)
            FinalForm = "0" + multi.ToString();

        if (multi <= 0)
            FinalForm = "00";

        if (cents < 10)
            CentsFinal = "0" + cents.ToString();

        if (cents <= 0)
            CentsFinal = "00";

        return "¥:" + FinalForm + "," + CentsFinal;
    }
}
