/*
 * Holds the state of a level. Awake counts the figures and sets maxScore to 15 per figure. Figure
 * and Star change figures, score and stars, and Update moves the progress bar and starts WinSteps
 * once figures reaches zero. Losing goes through TryToLose, which shows the ad panel; after that,
 * LL shows the lose panel, or SecChance hides the ad panel and respawns the cat. Start also
 * requests an ad and sets up analytics (on Android only) and crash reporting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject wonPanel;
    public GameObject loseAdsPanel;
    public GameObject losePanel;
    public GameObject gamePanel;
    public Slider progress;
    public TMP_Text scoreText1;
    public TMP_Text scoreText2;
    public TMP_Text bestScoreText1;
    public TMP_Text bestScoreText2;
    public StarDisplay starBar;

    public int score;
    public int stars;

    public string thisLevel;
    public string nextLevel;

    /// <summary>
    /// This is a float so that score/maxScore divides as a float: with 4 figures it is 60, and a
    /// score of 30 fills the bar halfway.
    /// </summary>
    public float maxScore;
    /// <summary>
    /// Set at the start of WinSteps so that Update starts that coroutine only once; Cat also reads
    /// it to block jumps after a win.
    /// </summary>
    public bool playerWon;

    [HideInInspector]
    public int figures;

    private int totalScore; // 用于存储游戏获得的总分
    private Figure[] level;
    private GameData gameData;
    private TDGAAccount account;
    private void Awake()
    {
        instance = this;
        gameData = GetComponent<GameData>();
        level = FindObjectsOfType<Figure>();
        figures = level.Length;
        maxScore = figures * 15;
    }

    private void Start()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(1, 0);
        if (Application.platform == RuntimePlatform.Android)
        {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "VIVO");
            account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        }
        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.EnableExceptionHandler();
    }

    private void Update()
    {
        progress.normalizedValue = score/maxScore;

        if(figures <=0 && !playerWon)
        {
            StartCoroutine(WinSteps());
        }
    }

    public static GameManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameManager();
        }
        return instance;
    }

    private void OnDestroy()
    {

        TalkingDataGA.OnEnd();
        Debug.Log("onDestroy");
    }

    IEnumerator WinSteps()
    {
        playerWon = true;

        FindObjectOfType<SoundPlayer>().PlaySound("win");

        scoreText1.text = score.ToString();
        gameData.Save(thisLevel, stars);

        // The best score for each level is kept under thisLevel + "Score" and only ever goes up.
        if (score > PlayerPrefs.GetInt(thisLevel + "Score", 0))
        {
            PlayerPrefs.SetInt(thisLevel + "Score", score);

        }

        // 储存总积分
        PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore", 0) + score);
        // The best score is read back after the update above, so it shows this run's score if the
        // run beat the old best.
        bestScoreText1.text = PlayerPrefs.GetInt(thisLevel + "Score", 0).ToString();

        starBar.ShowStars(stars);

        // Only a next level that is still locked (stored as 0) is saved, with zero stars. That
        // stores 1, which unlocks it and makes it the "last" level; a level that is already
        // unlocked keeps its stars.
        if(PlayerPrefs.GetInt(nextLevel, 0) == 0)
        {
            gameData.Save(nextLevel, 0);
        }

        yield return new WaitForSeconds(1f);
        wonPanel.SetActive(true);
        gamePanel.SetActive(false);

        SDKManager.GetInstance().AdShowRequest_Unity(3, 2);
    }

    /// <summary>
    /// Shows this run's score and the stored best score on the lose panel, and hides the ad prompt
    /// and the game UI.
    /// </summary>
    private void Lose()
    {
        scoreText2.text = score.ToString();
        bestScoreText2.text = PlayerPrefs.GetInt(thisLevel + "Score", 0).ToString();

        loseAdsPanel.SetActive(false);
        losePanel.SetActive(true);
        gamePanel.SetActive(false);
    }

    /// <summary>
    /// Only shows the ad prompt and requests an ad; the lose panel or the respawn comes later,
    /// through LL or SecChance.
    /// </summary>
    public void TryToLose()
    {
        loseAdsPanel.SetActive(true);
        SDKManager.GetInstance().AdShowRequest_Unity(3, 2);
    }

    public void LL()
    {
        Lose();
    }
    public void SecondChance()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1);
        Cat.jili = true;
        Cat.jili2 = true;
    }

    public void SecChance()
    {
        Debug.Log("9999999999999999999999");
        // GameObject.Find returns only active objects, so the panel must still be showing, as
        // TryToLose leaves it, when this runs.
        loseAdsPanel = GameObject.Find("Lose Ads Panel");
        if (loseAdsPanel == null)
        {
            Debug.Log("1111111111111111111");
        }
        else
        {
            Debug.Log("2222222222222222222");

        }
        loseAdsPanel.SetActive(false);
        Debug.Log("88888888888888888");
        Debug.Log("77777777777777777777777");
        // Respawn resets only the cat, so score, stars and the figure count carry over.
        FindObjectOfType<Cat>().Respawn();
        Debug.Log("0000000000000000000000");
        
    }
    IEnumerator AdsCount()
    {
        yield return new WaitForSeconds(3f);
        Lose();
    }
}
