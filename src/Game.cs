/*
 * Runs one play session of a tile game. Awake loads four named scenes additively and hides the
 * in-game interface. Start reads the saved coin total and asks the character system for the
 * selected character; its callback puts that character under the hero, builds the scenario and
 * resets the run. startGame, checkIds, gameOver and resetGame move the run through the isGameIdle,
 * isGameStarted and isGameEnded flags, and Update refreshes the score, coin and FPS texts only
 * while a run is started. gameOver saves a new best score and may report it to a leaderboard; half
 * a second later the earned coins are credited and the result screen is filled with reward
 * ribbons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
#region PreAR
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
#endregion
public class Game : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and other scripts reach the game through it; pauseGame reads and flips its own
    /// flags through it too.
    /// </summary>
    public static Game obj;

    [Header("Texts")]
    public Text coinsTxt;
    public Text scoreTxt;
    public Text dataTxt;
    public Text bestTxt;
    public bool isGameOver;
    public int tileNum;
    public GameObject backPause;
    #region PreAR
    [Header("Variables")]
    public int score;
    public int coins;
    public int totCoins;
    public int bestScore;
    public float fps;
    public string menuTitleSceneName;
    public string settingsSceneName;
    public string creditsSceneName;
    public string resultsSceneName;
    #endregion

    [Header("Objects")]
    public GameObject btn_Pause;
    public GameObject CoinsGO;
    public GameObject pnl_Score;
    public GameObject Background;

    public RewardSystem _rewardSystem;
    public EconomySystem _economySystem;
    public CharacterSystem _characterSystem;
    /******PRIVATE FIELDS******/
    private Animator btn_PauseAnim;

    [HideInInspector] public bool isGameStarted;
    [HideInInspector] public bool isGamePaused;
    [HideInInspector] public bool isGameEnded;
    [HideInInspector] public bool isGameIdle = true;
    public int lookingID = 1;
    /// <summary>
    /// Format string for dataTxt, where {0} takes fps and {1} takes bestScore, matching the
    /// argument order in updateTexts.
    /// </summary>
    private string dataText = "Best: {1} - FPS: {0}";

    private Animator CoinsAnim;
    /// <summary>
    /// Saved coin total, assigned only in Start; this run's coins are added on top of it for
    /// display and for the result screen.
    /// </summary>
    private int _totcoins;
    #region PreAR

    private const string BestScores = "Best Score 2";
    private int signInPrefs;
    #endregion

    /******************************/

    private static float DEPEND_W = 1125f;
    private static float DEPEND_H = 2436f;
    GameObject FontManagerGO;
    FontManager fontManager;
    #region PreAR
    private void Awake()
    {
        // Each scene name comes from the inspector, and loading additively keeps this scene alive
        // alongside the four others.
        SceneManager.LoadScene(menuTitleSceneName, LoadSceneMode.Additive);
        SceneManager.LoadScene(settingsSceneName, LoadSceneMode.Additive);
        SceneManager.LoadScene(creditsSceneName, LoadSceneMode.Additive);
        SceneManager.LoadScene(resultsSceneName, LoadSceneMode.Additive);
        obj = this;
        // The pause button and score panel stay hidden until startGame, and the coin panel until
        // ShowCoins.
        btn_Pause.SetActive(false);
        pnl_Score.SetActive(false);
        CoinsGO.SetActive(false);
        Background.SetActive(false);
    }
    #endregion
    // Use this for initialization
    void Start()
    {
        // Defaults to 0 when no total has been saved yet.
        _totcoins = PlayerPrefs.GetInt("TOTAL_COINS", 0);
        // Needs an object named "_FontManager" in a loaded scene; startGame later reads its
        // CurrentFont.
        FontManagerGO = GameObject.Find("_FontManager");
        fontManager = FontManagerGO.GetComponent<FontManager>();
        CoinsAnim = CoinsGO.GetComponent<Animator>();

        coinsTxt.text = _totcoins.ToString();
        // The callback builds the scenario and calls resetGame, so the level exists only once the
        // character system has answered.
        _characterSystem.GetSelectedCharacter(GetSelectedCharacterCallback);
        backPause.SetActive(false);
        CheckIphoneX();
    }

    #region PreAR
    // Update is called once per frame
    void Update()
    {
        // Frames per second from the smoothed frame time, so 0.016 s gives about 62.5.
        fps = 1.0f / Time.smoothDeltaTime;
        if (isGameStarted)
        {
            updateTexts();
        }
    }
    #endregion


    /** 
	 * Check the device is IphoneX or not
	 **/
    void CheckIphoneX()
    {
        var Resoultion_W = Screen.width;
        var Resoultion_H = Screen.height;

        // Only an exact screen size of 1125 by 2436 pixels sets the coin animator's IdleX flag and
        // moves the score panel and pause button; any other size keeps the scene layout.
        if (DEPEND_W == Resoultion_W && DEPEND_H == Resoultion_H)
        {
            CoinsAnim.SetBool("IdleX", true);
            pnl_Score.transform.localPosition = new Vector3(-370f, 770, 0);
            btn_Pause.transform.localPosition = new Vector3(0, -800f, 0);
        }
    }

    #region PreAR
    void updateTexts()
    {
        scoreTxt.text = string.Empty + score;
        // Shows the saved total plus the coins from this run, so 120 saved and 7 picked up shows
        // 127.
        coinsTxt.text = (_totcoins + coins).ToString();
        dataTxt.text = string.Format(dataText, fps, bestScore);
    }
    #endregion


    public void checkIds(int _stepID)
    {
        if (_stepID < lookingID)
        {
            return;
        }
        else
        {
            lookingID++;
            if (isGameStarted)
                score++;
            Scenario.obj.removeTilesByLineID(_stepID - 2);
            Scenario.obj.generateScenario();
            Hero.obj.increaseSpeed();
            TileDestroyer.obj.decreaseTime();
        }
    }

    public void ChangeScore(int _coins)
    {
        // Writes the given value straight into the coin text, without adding _totcoins or this
        // run's coins.
        coinsTxt.text = _coins.ToString();
    }
    #region PreAR
    public void gameOver()
    {
        #region OrgSoruce
        // The first call during a started run ends it, and later calls after isGameEnded is set do
        // nothing. A call while the game is idle reloads the active scene.
        if (isGameStarted && !isGameEnded)
        {
            if (score > bestScore)
            {
                // startGame reads this key back into bestScore.
                PlayerPrefs.SetInt("bestScore", score);
                bestTxt.text = EpicTranslator.Translate("Best 136") + " " + score;
                #region PreAR
                SignIn();
                #endregion
            }

            // btn_PauseAnim is only assigned in startGame, which is also the only place that sets
            // isGameStarted to true.
            btn_PauseAnim.SetBool("FadeOut", true);
            StartCoroutine(EndGamePlay());
            // isGameStarted stays true until EndGamePlay's wait ends, so Update keeps refreshing
            // the texts for that half second.
            isGameEnded = true;
            isGameIdle = false;
        }
        else if (isGameIdle == true)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        #endregion
    }
    #endregion
    #region PreAR
    private void SignIn()
    {
        // Leaderboard reporting is tried only while this stored flag is 0, which is also its value
        // when it was never set.
        signInPrefs = PlayerPrefs.GetInt("GooglePlay", 0);
        if (signInPrefs == 0)
        {
            // If game services are unavailable nothing is reported; if the local user isn't signed
            // in, sign-in is requested and the score is reported only when it succeeds.
            bool _isAvailable = NPBinding.GameServices.IsAvailable();
            Debug.LogWarning("Best-IsAvailable: " + _isAvailable);
            if (_isAvailable)
            {
                bool _isAuthenticated = NPBinding.GameServices.LocalUser.IsAuthenticated;
                Debug.LogWarning("Best-IsAuthenticated: " + _isAuthenticated);
                if (_isAuthenticated)
                {
                    ReportedScore();
                }
                else
                {
                    #region PreAR
                    NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) =>
                    {
                        if (_success)
                        {
                            Debug.Log("Best-Sign-In Successfully");
                            Debug.Log("Best-Local User Details : " + NPBinding.GameServices.LocalUser);

                            ReportedScore();
                        }
                        else
                        {
                            Debug.Log("Best-Sign-In Failed with error " + _error);
                        }
                    });
                    #endregion
                }
            }
        }
    }
    #endregion
    #region PreAR
    private void ReportedScore()
    {
        Debug.Log("Catch Best-5");

        // Reports the current score under the global ID in BestScores; the outcome is only written
        // to the log.
        NPBinding.GameServices.ReportScoreWithGlobalID(BestScores, score, (bool _success, string _error) =>
        {
            if (_success)
            {
                Debug.Log("Best-Request to report score to leaderboard with GID= {0} finished successfully.");
                Debug.Log(string.Format("Best-New score= {0}.", score));
            }
            else
            {
                Debug.Log(string.Format("Best-Request to report score to leaderboard with GID= {0} failed.", BestScores));
                Debug.Log("Best-Error= {0}." + _error);
            }
        });
    }
    #endregion
    #region PreAR
    IEnumerator EndGamePlay()
    {
        // The run is marked stopped and the result screen built half a second after gameOver.
        yield return new WaitForSeconds(0.5f);
        isGameStarted = false;

        GameObject ResultScreen = GameObject.Find("_ResultScreenController");
        // Credits this run's coins through the economy system before the rewards list is fetched.
        _economySystem.AddCoins(coins);
        List<Rewards> RewardList = _rewardSystem.GetRewards();
        List<ResultScreenRibbon> RSRibbonList = new List<ResultScreenRibbon>();
        // Each reward becomes one ribbon, kept in the same order.
        foreach (var reward in RewardList)
        {
            ResultScreenRibbon RSRibbon = new ResultScreenRibbon();
            switch (reward.type)
            {
                case Rewards.TYPE.VIDEO:
                    RSRibbon.Type = ResultScreenRibbon.TYPE.VIDEO;
                    RSRibbon.Message = "View clip to";
                    RSRibbon.Message2 = "get coins";
                    RSRibbon.Coins = reward.coins;
                    break;
                case Rewards.TYPE.TIMED:
                    RSRibbon.Type = ResultScreenRibbon.TYPE.TIMED;
                    RSRibbon.Message = "Free Gift!";
                    RSRibbon.Message2 = "";
                    RSRibbon.Coins = reward.coins;
                    break;
                case Rewards.TYPE.CHARACTER:
                    // A negative coin count turns into a simple ribbon showing the remainder, so
                    // -40 shows "40" with "coins left"; zero or more offers the prize.
                    if (reward.coins < 0)
                    {
                        RSRibbon.Type = ResultScreenRibbon.TYPE.SIMPLE;
                        RSRibbon.Message = (reward.coins * -1).ToString();
                        RSRibbon.Message2 = "coins left";
                    }
                    else
                    {
                        RSRibbon.Type = ResultScreenRibbon.TYPE.CHARACTER;
                        RSRibbon.Message = "Win a prize!";
                        RSRibbon.Message2 = "";
                        RSRibbon.Coins = reward.coins;
                    }
                    break;
                case Rewards.TYPE.PURCHASE:
                    RSRibbon.Type = ResultScreenRibbon.TYPE.PURCHASE;
                    RSRibbon.Message = "Remove Ads";
                    RSRibbon.Message2 = "";
                    RSRibbon.Coins = reward.coins;
                    break;
                // Any other reward type gets a placeholder simple ribbon.
                default:
                    RSRibbon.Type = ResultScreenRibbon.TYPE.SIMPLE;
                    RSRibbon.Message = "Message";
                    RSRibbon.Message2 = "";
                    break;
            }

            RSRibbonList.Add(RSRibbon);
        }
        // Needs an object named "_ResultScreenController", and it receives the same total shown
        // during play.
        ResultScreen.GetComponent<ResultScreenController>().Initialize(RSRibbonList, _totcoins + coins);
        ResultScreen.GetComponent<ResultScreenController>().ShowPanel();

    }
    #endregion
    #region PreAR
    public void HideCoins()
    {
        CoinsGO.SetActive(false);
    }

    public void ShowCoins()
    {
        CoinsGO.SetActive(true);

        int Resoultion_W = Screen.width;
        int Resoultion_H = Screen.height;

        // Uses the same exact size check as CheckIphoneX to pick the coin panel's animation state.
        if (DEPEND_W == Resoultion_W && DEPEND_H == Resoultion_H)
        {
            CoinsAnim.Play("CoinsPanelX");
        }
        else
        {
            CoinsAnim.Play("CoinsIdle");
        }
    }
    #endregion
    #region PreAR
    public void resetGame()
    {
        // Returns the run to idle and hides the in-game interface; lookingID and bestScore are
        // left unchanged.
        score = 0;
        coins = 0;
        isGameStarted = false;
        isGameEnded = false;
        isGameIdle = true;
        isGamePaused = false;
        scoreTxt.text = string.Empty;
        dataTxt.text = string.Empty;
        btn_Pause.SetActive(false);
        pnl_Score.SetActive(false);
    }
    #endregion
    #region PreAR
    public void startGame()
    {
        // Reread at every start so that gameOver compares the score against the saved best.
        bestScore = PlayerPrefs.GetInt("bestScore", 0);
        bestTxt.font = fontManager.CurrentFont;
        bestTxt.text = EpicTranslator.Translate("Best 136") + " " + bestScore;
        isGameStarted = true;
        isGameEnded = false;
        isGameIdle = false;
        btn_Pause.SetActive(true);
        pnl_Score.SetActive(true);
        // gameOver and pauseGame use this animator, so both need startGame to have run first.
        btn_PauseAnim = btn_Pause.GetComponent<Animator>();
        PlayerPrefs.SetInt("FIRST_INSTALL", 0);
    }
    #endregion
    #region PreAR
    public void pauseGame()
    {
        // Each call flips the pause flag, then shows or hides backPause and plays the matching
        // button animation.
        obj.isGamePaused = !obj.isGamePaused;

        if (obj.isGamePaused)
        {
            backPause.SetActive(true);
            btn_PauseAnim.Play("btn_Pause_Inter");
        }
        else
        {
            backPause.SetActive(false);
            btn_PauseAnim.Play("PauseAnim");
        }
    }
    #endregion

    public void GetSelectedCharacterCallback(Dictionary<string, GameObject> ElementsDic, GameObject _selChar)
    {        
        Debug.Log("[Game] Selected character found: " + _selChar);

        // The clone becomes the hero's first child with zero local position and unit scale. After
        // that the hero animator is refreshed, the scenario is built from ElementsDic and the run
        // is reset to idle.
        GameObject playerCharacter = (GameObject)Instantiate(_selChar, _selChar.transform.position, _selChar.transform.rotation);
        playerCharacter.transform.SetParent(Hero.obj.gameObject.transform);
        playerCharacter.transform.SetSiblingIndex(0);
        playerCharacter.SetActive(true);

        playerCharacter.transform.localPosition = new Vector3(0f, 0f, 0f);
        playerCharacter.transform.localScale = new Vector3(1f, 1f, 1f);

        Hero.obj.updateHeroAnimator();
        Scenario.obj.generateScenarioAll(ElementsDic);
        resetGame();
    }
}
