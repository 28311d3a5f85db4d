/*
 * Runs the menus and level flow as one shared instance. It shows one active panel at a time,
 * builds a level from the prefab list when a level button is clicked, ticks a per-second
 * countdown, and decides between level completion and game over. Progress is kept in PlayerPrefs:
 * an unlocked-level counter per pack, star counts per level, pack totals and pack unlock flags,
 * which the level selection screen reads to lock buttons and total the stars. Packs A, B and C
 * hold levels 1 to 10, 11 to 20 and 21 to 30, and B and C open at 25 and 55 total stars.
 * resetAllVariables runs between levels to stop the timer and destroy the previous level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start, and other scripts reach the manager through it, so it stays null until Start
	/// has run.
	/// </summary>
	public static UIManager instance;

	public GameObject mainPanel;
	public GameObject levelSelectionPanel;
     public GameObject gamePlayPanel;
     public GameObject gameOverPanel;
     public GameObject completeLevel;
     public GameObject pausePanel;
	 public GameObject videoPanel;
  

     public tk2dTextMesh starText;
	public tk2dTextMesh timerText;

  
	public GameObject heroRef;

	public int totalStar;


     //All Buttons for unlocking
     public GameObject ClosedLevelB;
     public GameObject ClosedLevelC;
     public GameObject LevelA;
     public GameObject LevelB;
     public GameObject LevelC;
     
     public tk2dTextMesh notEnoughMsg;
     public GameObject nextButton;
     
     public tk2dTextMesh starCollectLevel;
     

     /// <summary>
     /// The only panel hideCurrentPanel turns off, so it must be updated whenever another panel is
     /// shown.
     /// </summary>
     private GameObject currentPanel;
     private GameObject previousPanel;
     
     /// <summary>
     /// The level instance built by showGameplayPanel, which DestroyCurrentLevel removes.
     /// </summary>
     private GameObject currentLevel;
     private GameObject levelsButtonsParent;

     /// <summary>
     /// currLvlNo is the 1-based number of the level being played, and nextLevelIndex is one more,
     /// used by Next and Restart.
     /// </summary>
     private int currLvlNo;
     private int nextLevelIndex;
     
     private int maxLevelsA;
    private int maxLevelsC;
    private int maxLevelsB;

    public float timeRemaining = 120;
     public List<GameObject> levels = new List<GameObject>();

    /// <summary>
    /// The starting counters match the PlayerPrefs defaults: the first playable level of each pack
    /// is 1, 11 and 21.
    /// </summary>
    private int unlockedLevelsA = 1;
    private int unLockedLevelsB = 11;
    private int unLockedLevelsC = 21;

	void Start() {
        // The last level number of each pack, which also serves as the loop bounds and the
        // end-of-pack checks.
        maxLevelsA = 10;
        maxLevelsB = 20;
        maxLevelsC = 30;

        instance = this;

		currentPanel = mainPanel;
		showCurrentPanel(currentPanel);
		   
    
    
          // Keeps the screen from dimming during play.
          Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void OnEnable()
    {
        // The click handler is attached only while enabled, so a disabled manager receives no
        // level clicks.
        UIDelegate.onLevelButtonClick += onLevelButtonClick;

    }
    void OnDisable()
    {
        UIDelegate.onLevelButtonClick -= onLevelButtonClick;

    }
   
    void Update()
    {
        // Escape, which is also the Android back key, quits the app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
  
    void showCurrentPanel(GameObject cPanel)
	{
		cPanel.SetActive (true);
	}

	void hideCurrentPanel()
	{
		currentPanel.SetActive (false);
	}

	public void showLevelSelctionPanel()
	{
        AdMobManager.instance.hideBannerAd();

        AdMobManager.instance.showBannerAd();
		SoundManager.instance.LevelSelectionSound();

        // Removes any level still running before the menu appears.
        DestroyCurrentLevel();

        hideCurrentPanel ();

		currentPanel = levelSelectionPanel;
        showCurrentPanel(currentPanel);
        
        // Pack A is always open, so only its buttons and star labels are refreshed.
        ALevelsUnlock();
        //unlock B level========*============*
   
        string levelB = PlayerPrefs.GetString("LevelB");
        print("level B check " + levelB);
        // The unlocked value is written by CheckTotalStarsToUnlockB, and until then the closed
        // cover stays in place.
        if (levelB =="unlocked")
        {
            ClosedLevelB.SetActive(false);
            LevelB.SetActive(true);
        }
        else
        {
            print("Level B is Unlocked");
        }
        // Runs whether or not the pack is open, so the hidden buttons and pack total stay current.
        BLevelsUnlock();
        
        //unlock C Level ================= *==============*
        
        string levelC = PlayerPrefs.GetString("LevelC");
        print("level C check " + levelC);
        if (levelC == "unlocked")
        {
            ClosedLevelC.SetActive(false); 
            LevelC.SetActive(true);

        }
        else
        {
            print("Level C is Unlocked");
        }

       CLevelsUnlock();

        // Runs after the three pack passes because each of them writes the pack total that this
        // sums.
        showTotalStars();
    }
    // make total stars for display and send to other scenes
    public void showTotalStars()
    {
        totalStar = 0;
        int StarA = 0, StarB = 0, StarC = 0, reward = 0;


        StarA = PlayerPrefs.GetInt("totalStarA",0);
        StarB = PlayerPrefs.GetInt("totalStarB", 0);
        StarC = PlayerPrefs.GetInt("totalStarC", 0);
        reward = PlayerPrefs.GetInt("Reward", 0);
        // For example, A 12, B 5, C 0 and reward 8 give 25, which is stored as AllLevelStars and
        // is exactly enough to open pack B.
        totalStar = StarA + StarB + StarC + reward;
        starText.text = "Stars: " + totalStar.ToString();
        PlayerPrefs.SetInt("AllLevelStars", totalStar);
        
    }
    public void addRewardStart(int reward)
    {
        int storedReward = PlayerPrefs.GetInt("Reward", 0);
        print("get total " + storedReward);
        // Adds to the stored reward, so 8 stored plus 5 saves 13, then the total is redisplayed.
        PlayerPrefs.SetInt("Reward", storedReward + reward);
        showTotalStars();
    }
    public void ALevelsUnlock()
    {
        int index = getUnlockedALevel();

        for (int i = 0; i < LevelA.transform.childCount; i++) {

            // index is the highest unlocked level number, and child i is level i plus 1. With
            // index 3, children 0 to 2 (levels 1 to 3) open and the rest lock.
            bool isLocked = i >= index;

            LevelA.transform.GetChild(i).gameObject.GetComponent<UICoreButton>().ToggleLock(isLocked);
           

        }
        totalStarUserA(index);

    }

 
    private int getUnlockedALevel()
    {
        // The default of 1 leaves only the first level open when nothing is saved.
        unlockedLevelsA = PlayerPrefs.GetInt("Unlocked Levels_GameNameA", 1);
        
        return unlockedLevelsA;
    }

    void increaseUnlockedALevels()
    {
        // Stops at 10 so the counter never points past the last level of pack A.
        if (getUnlockedALevel() < maxLevelsA)
        {
            unlockedLevelsA = PlayerPrefs.GetInt("Unlocked Levels_GameNameA", 1) + 1;
            print("unlockedLevels A " + unlockedLevelsA);
            
            PlayerPrefs.SetInt("Unlocked Levels_GameNameA", unlockedLevelsA);
            PlayerPrefs.Save();
        }
        
    }

    public void totalStarUserA(int index)
    {
        int totalStar = 0;

        // Walks levels 1 to index. Each button's third child holds the star display and that
        // holder's second child the text, and counts are read from Level plus the number.
        for (int i = 1; i <= index; i++)
        {

            int starCount = PlayerPrefs.GetInt("Level"+i, 0);
            Transform GameLevel = LevelA.transform.GetChild(i - 1);
            Transform starHolder = GameLevel.GetChild(2);
            starHolder.gameObject.SetActive(true);
            Transform textStar = starHolder.GetChild(1);
            tk2dTextMesh starLevel = textStar.GetComponent<tk2dTextMesh>();
            starLevel.text = starCount.ToString();
            totalStar += starCount;


        }
        PlayerPrefs.SetInt("totalStarA", totalStar);
    }
    #region UnlockB

    public void BLevelsUnlock()
    {
         int index = getUnlockedBLevel();
         print("index" + index);
        // j runs from 10 to 19, and marker j minus 10 is the child index. With the default index
        // 11, only j 10 (level 11) is unlocked.
        for (int j = maxLevelsA; j < maxLevelsB; j++)
        {
            
            bool isLocked = j >= index;
            var marker = j - maxLevelsA;
            LevelB.transform.GetChild(marker).gameObject.GetComponent<UICoreButton>().ToggleLock(isLocked);


        }
        totalStarUserB(index);
        
    }
    
    private int getUnlockedBLevel()
    {
        // The default of 11 opens only the first level of pack B.
        unLockedLevelsB = PlayerPrefs.GetInt("Unlocked Levels_GameNameB", 11);
       
       
            return unLockedLevelsB;
        
        
    }

    void increaseUnlockedBLevels()
    {
        if (getUnlockedBLevel() < maxLevelsB)
        {
            unLockedLevelsB = PlayerPrefs.GetInt("Unlocked Levels_GameNameB", 11) + 1;

            PlayerPrefs.SetInt("Unlocked Levels_GameNameB", unLockedLevelsB);
            PlayerPrefs.Save(); 
        }
        
    }

	public void totalStarUserB(int index)
    {
        int totalStar = 0;

        // Level numbers 11 to index map to children 0 and up.
        for(int i=11; i<=index;i++)
        {
           
            int starCount = PlayerPrefs.GetInt("Level" + i, 0);
            
            totalStar = totalStar+starCount;
            Transform GameLevel = LevelB.transform.GetChild(i - 11);
            Transform starHolder = GameLevel.GetChild(2);
            starHolder.gameObject.SetActive(true);
            Transform textStar = starHolder.GetChild(1);
            tk2dTextMesh starLevel = textStar.GetComponent<tk2dTextMesh>();
            starLevel.text = starCount.ToString();
        }
        PlayerPrefs.SetInt("totalStarB", totalStar);

    }
    public void CheckTotalStarsToUnlockB()
    {
        int starNumber = 0;
        
        // AllLevelStars is written by showTotalStars, so it reflects the last time the selection
        // screen totalled the stars.
        starNumber = PlayerPrefs.GetInt("AllLevelStars", 0);//check with total star
        if(starNumber >= 25)
        {
            ClosedLevelB.SetActive(false);
            LevelB.SetActive(true);
            // Saves the flag that showLevelSelctionPanel checks on later visits.
            PlayerPrefs.SetString("LevelB", "unlocked");
            BLevelsUnlock();
        }
        else
        {
            print("Not enough stars to Unlock B Level");
            // Below the threshold, the player is offered the video panel instead.
            showWatchVideoPanel();
        }
    }
    #endregion

    #region UnlockC
    public void CLevelsUnlock()
    {
        int index = getUnlockedCLevel();
        print("unloacked Level C " + index);
        // j runs from 20 to 29, and marker j minus 20 is the child index. With the default index
        // 21, only level 21 is unlocked.
        for (int j = maxLevelsB; j < maxLevelsC; j++)
        {

            bool isLocked = j >= index;
            var marker = j - maxLevelsB;
            LevelC.transform.GetChild(marker).gameObject.GetComponent<UICoreButton>().ToggleLock(isLocked);


        }
        totalStarUserC(index);
    }
    private int getUnlockedCLevel()
    {
        unLockedLevelsC = PlayerPrefs.GetInt("Unlocked Levels_GameNameC", 21);

        return unLockedLevelsC;
    }

    void increaseUnlockedCLevels()
    {
        if (getUnlockedBLevel() < maxLevelsC)
        {
            // Reads the stored C counter, default 21, and saves it one higher.
            unLockedLevelsC = PlayerPrefs.GetInt("Unlocked Levels_GameNameC", 21) + 1;
            print("unlockedLevels-C" + unLockedLevelsC);
            PlayerPrefs.SetInt("Unlocked Levels_GameNameC", unLockedLevelsC);
            PlayerPrefs.Save(); 
        }
        
    }
    public void totalStarUserC(int index)
    {
        int totalStar=0;

        // Level numbers 21 to index map to children 0 and up.
        for (int i = 21; i <= index; i++)
        {
           
            int starCount = PlayerPrefs.GetInt("Level" + i, 0);
          
            Transform GameLevel = LevelC.transform.GetChild(i -21);
            Transform starHolder = GameLevel.GetChild(2);
            starHolder.gameObject.SetActive(true);
            Transform textStar = starHolder.GetChild(1);
            tk2dTextMesh starLevel = textStar.GetComponent<tk2dTextMesh>();
            starLevel.text = starCount.ToString();
            totalStar = totalStar + starCount;
        }
        PlayerPrefs.SetInt("totalStarC", totalStar);
    }
    public void CheckTotalStarsToUnlockC()
    {
        int starNumber = 0;
        
        starNumber = PlayerPrefs.GetInt("AllLevelStars", 0);
        // Pack C needs 55 total stars, including any reward stars.
        if (starNumber >= 55)
        {
            ClosedLevelC.SetActive(false);
            LevelC.SetActive(true);
            PlayerPrefs.SetString("LevelC", "unlocked");
            CLevelsUnlock();
        }
        else
        {
            
            print("Not enough stars to Unlock C Level");
            showWatchVideoPanel();
        }
    }
    
#endregion
    
     public void HideMessage()
    {
        notEnoughMsg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Receives the 1-based level number from UIDelegate. showGameplayPanel swaps the panels again
    /// and builds the level.
    /// </summary>
    public void onLevelButtonClick(int levelIndex)
    {
        hideCurrentPanel();

        currentPanel = gamePlayPanel;

        showCurrentPanel(currentPanel);
        AdMobManager.instance.hideBannerAd();

        showGameplayPanel(levelIndex);

      

    }




    #region Gameplay
    public void showGameplayPanel(int levelIndex)
    {
        hideCurrentPanel();

        currentPanel = gamePlayPanel;

        showCurrentPanel(currentPanel);
        SoundManager.instance.GamePlaySound();

        // The prefab list is zero-based, so level 1 is levels[0]. The copy is parented under the
        // gameplay panel at its local origin.
        currentLevel = (GameObject)Instantiate(levels[levelIndex - 1]);
        currentLevel.transform.parent = gamePlayPanel.transform;
        currentLevel.transform.localPosition = new Vector3(0, 0, 0);

        

        currLvlNo = levelIndex;
        nextLevelIndex = currLvlNo + 1;


  
        // Looks up the hero right after building the level. If none is found, heroRef stays null
        // and HeroFlap tries again later.
        heroRef = GameObject.FindGameObjectWithTag("Player");
        timerText.gameObject.SetActive(true);
        // Ticks about every second starting almost at once. Each call adds another repeat, and
        // resetAllVariables cancels them all by name.
        InvokeRepeating("decreaseTimeRemaining", 0.01f, 1.0f);
        AdMobManager.instance.requestInterstitial();//Request Interstitial Ad


    }

    public void showCompleteLevelPanel()
    {

        // A destroyed hero compares equal to null in Unity, so a completion after the hero died
        // becomes game over.
        if ( heroRef == null)
        {
            print("hero death");
            showGameOverPanel();
            return;
        }


        hideCurrentPanel();

        currentPanel = completeLevel;
        showCurrentPanel(currentPanel);
        SoundManager.instance.LevelCompleteSound();
        //update star count
        LevelManager.instance.starCollected();

         starCollectLevel.text = "X " + LevelManager.instance.collectedStar.ToString();

         
          print("current level in complete level " + currLvlNo);
          // The Next button is hidden on the last level of each pack: 10, 20 and 30.
          if (currLvlNo== maxLevelsA)
          {
              nextButton.SetActive(false);
          }
          else if (currLvlNo == maxLevelsB)
          {
              nextButton.SetActive(false);
          }
          else if (currLvlNo == maxLevelsC)
          {
              nextButton.SetActive(false);
          }
          else
          {
              nextButton.SetActive(true);
          }
        // Only finishing the newest unlocked level raises the counter. Finishing level 3 with A's
        // counter at 3 makes it 4, and replaying level 2 changes nothing. Levels 10, 20 and 30
        // match none of the ranges.
        if (currLvlNo < maxLevelsA )
        {
            if (currLvlNo == getUnlockedALevel())
            {
                increaseUnlockedALevels();
                currLvlNo++;
            }
        }
        else if (currLvlNo > maxLevelsA && currLvlNo < maxLevelsB)
        {
            print("Level is > 10 or < 20");
            if (currLvlNo == getUnlockedBLevel())
            {
                increaseUnlockedBLevels();
                currLvlNo++;
            }
        }
           else if(currLvlNo > maxLevelsB && currLvlNo < maxLevelsC)
        {
            print("Level is > 20 or < 30");
                if (currLvlNo == getUnlockedCLevel())
                {
                    increaseUnlockedCLevels();
                    currLvlNo++;
                }
        }

        // Stops the timer and destroys the level before the interstitial is shown.
        resetAllVariables();

        AdMobManager.instance.showInterstitial();











    }

    #endregion

    void decreaseTimeRemaining()
    {
        // For example, 125 seconds gives minutes 2 and seconds 5, shown as 2:05.
        int minutes = Mathf.FloorToInt(timeRemaining / 60);
        int seconds = Mathf.FloorToInt(timeRemaining - (minutes * 60));
        //used to display time in the format 00:00 as in Digital clock
        timerText.text = string.Format("{0:0}:{1:00}", minutes, seconds);
   

        // Starting from a whole number like 120, the display counts 2:00 down to 0:00, and the
        // tick that shows 0:00 triggers game over.
        if (timeRemaining == 0)
        {
            showGameOverPanel();
            return;
        }
        timeRemaining--;
    }

    public void showPausePanel() {
        // A time scale of 0 halts physics and scaled time until a resume button sets it back to 1.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
    }

    public void OnPauseScreen_PlayGame()
    {
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
    }
    public void OnPauseScreen_MenuSelection()
    {
        Time.timeScale = 1f;
        pausePanel.SetActive(false);


        DestroyCurrentLevel();
        resetAllVariables();
        // The selection screen is built 0.1 seconds later, after the time scale is restored.
        Invoke("showLevelSelctionPanel", .1f);
    }
    public void RestartLevel()
    {
        Time.timeScale = 1f;
        pausePanel.SetActive(false);

        resetAllVariables();

        // nextLevelIndex minus 1 is the current level, so from level 4 (next 5) this rebuilds
        // level 4.
        showGameplayPanel(nextLevelIndex - 1);
    }

    public void GoToNextLevel() {
     
        hideCurrentPanel();

        currentPanel = gamePlayPanel;

        showCurrentPanel(currentPanel);

        // Builds the level after the one just finished, by number.
        showGameplayPanel(nextLevelIndex);
    }

    public void goToMain()
    {
        SoundManager.instance.MainMenuPlaySound();
        AdMobManager.instance.hideBannerAd();
        hideCurrentPanel();

        currentPanel = mainPanel;

        showCurrentPanel(currentPanel);
    }
    #region GameOver

    public void GameOver()
    {
        // Called from the hero's CallGameOver, and the panel follows 3 seconds later.
        Invoke("showGameOverPanel", 3);

    }

    public void showGameOverPanel()
    {
        SoundManager.instance.GameOverSound();
        hideCurrentPanel();

        currentPanel = gameOverPanel;

        showCurrentPanel(currentPanel);

        // Also stops the timer and removes the level, so a later timer tick cannot reach this
        // panel again.
        resetAllVariables();

	
        AdMobManager.instance.showInterstitial();
    }

    public void GoToLevelSelectionPanel()
    {
        hideCurrentPanel();

        currentPanel = levelSelectionPanel;

        showCurrentPanel(currentPanel);
       
    }
    #endregion

    #region ButtonUnlockForVideo
	public void showWatchVideoPanel()
	{
		videoPanel.SetActive(true);
	}

	public void hideWatchVideoPanel()
	{
		videoPanel.SetActive(false);
	}
  #endregion
    public void HeroFlap() {
        // Unity's bool test is also false for a destroyed hero, which triggers a fresh lookup by
        // tag.
        if (!heroRef)
        {
            heroRef = GameObject.FindGameObjectWithTag("Player");
        }

        if (heroRef != null)
        {
            heroRef.GetComponent<MoveLeftAndRightPhysics>().FlapPlayer();
        }
        else
        {
            print("hero null");
        }
    }


    #region ZombiesChange

	public void zombiesChecking() {
        // When LevelManager reports no zombies left, the completion check runs 2 seconds later,
        // and it still turns into game over if the hero is gone by then.
        if(LevelManager.instance.no_of_Zombie == 0) {
            print("Level Complete");
            Invoke("showCompleteLevelPanel", 2f);
        }
    }
    #endregion



    public void resetAllVariables() {
        // The next run's countdown starts from the level manager's maxTime.
        timeRemaining = LevelManager.instance.maxTime;
        CancelInvoke("decreaseTimeRemaining");
        // The timer text is reset and hidden until showGameplayPanel turns it on again.
        timerText.text = timeRemaining.ToString();
        timerText.gameObject.SetActive(false);
        heroRef = null;
        DestroyCurrentLevel();
    }

    #region Misc
    public void DestroyCurrentLevel() {
        // Unity's bool test covers both a level that was never built and one already destroyed.
        if(currentLevel) {
            Destroy(currentLevel);

        }
    }
    void clearPlayerPref() {
        // Erases every saved key, including unlock counters, stars, rewards and pack flags.
        PlayerPrefs.DeleteAll();
    }

    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.quanevo.ninjaballoonfight");
    }
    /// <summary>
    /// Shows a notice in the not-enough message for two seconds after an ad fails to load.
    /// </summary>
    public void FailToLoad()
   {
       notEnoughMsg.text = "Not Available";
       notEnoughMsg.gameObject.SetActive(true);
       Invoke("HideMessage", 2);
       
   }
#endregion
}
