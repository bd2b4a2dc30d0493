using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes through the host's commands, from cleared PlayerPrefs.
public class JobTests
{
    /// <summary>
    /// Touches the cat to each of lv1's three figures; lv1 starts with three figures, so these
    /// lines bring the count to zero, which is how the win tests finish the level.
    /// </summary>
    private static readonly string[] AllFigures = { "touch Cat \"Figure 1\"", "touch Cat \"Figure 2\"", "touch Cat \"Figure 3\"" };
    /// <summary>
    /// xUnit builds a new JobTests for each fact, so every test gets an empty writer.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    // The previous test's scene is unloaded before this test's output is read.
    public JobTests()
    {
        Scenes.Register();
        SceneManager.LoadScene("Settings");
        // Redirecting only after the Settings load keeps anything printed while the old scene is
        // replaced out of this test's counts.
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        // Cat.jili is static, so it keeps the previous test's value unless cleared here.
        Cat.jili = false;
    }

    private static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame after the load lets the scene's start-up work run, such as the MainMenu ad
        // set-up and labels, before the test inspects anything.
        Engine.Frame();
    }

    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Each line is one host command (send, touch, part, tap, key, wait, move, slide), run
            // in the given order.
            Program.Run(line);
        }
    }

    private static T Get<T>(string name)
    {
        // Find yields null for a missing object, so Get throws there; use Shown to test presence.
        return GameObject.Find(name).GetComponent<T>();
    }

    private static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    private int Count(string printed)
    {
        // Escape keeps the text literal; without it "UShowInterstitialAd(1)" would read as a regex
        // group and miss the parentheses.
        return Regex.Matches(output.ToString(), Regex.Escape(printed)).Count;
    }

    [Fact]
    public void MainMenuSetsUpAdsMusicAndSavedProgress()
    {
        PlayerPrefs.SetInt("totalScore", 120);
        PlayerPrefs.SetString("last", "lv7");
        Load("MainMenu");
        // The last SDKManager found must be the one named "SDKManager", the object the host sends
        // the ad SDK's answers to.
        SDKManager sdk = UnityEngine.Object.FindObjectsOfType<SDKManager>().Last();
        Assert.Equal("SDKManager", sdk.gameObject.name);
        Assert.Equal(1, Count("Activity.UInitInterstitialAd(currentActivity, YOUR_INTERSTITIAL_AD_ID_1, 352, 1, 2)"));
        Assert.Equal(1, Count("Activity.UInitInterstitialAd(currentActivity, YOUR_INTERSTITIAL_AD_ID_2, 353, 2, 2)"));
        Assert.Equal(1, Count("Activity.UInitBanner(currentActivity, YOUR_BANNER_AD_ID, 354, 0, 2)"));
        Assert.True(Get<AudioSource>("SoundPlayer").isPlaying);
        Assert.Equal("120", Get<TMP_Text>("Total Score").text);
        Assert.Equal("关卡 7", Get<Text>("Current Level").text);
        Play("send LevelLoader LoadLevel Levels");
        // The same SDKManager instance is still present after moving to the Levels scene.
        Assert.Contains(sdk, UnityEngine.Object.FindObjectsOfType<SDKManager>());
    }

    [Fact]
    public void MainMenuWithMusicOffAndNoLevelsLeft()
    {
        PlayerPrefs.SetInt("music", 0);
        // lv31 yields the no-more-levels text instead of a level number.
        PlayerPrefs.SetString("last", "lv31");
        Load("MainMenu");
        Assert.False(Get<AudioSource>("SoundPlayer").isPlaying);
        Assert.Equal("没有更多的关卡了 =(", Get<Text>("Current Level").text);
    }

    [Fact]
    public void LevelListShowsLocksAndStarsAndScrolls()
    {
        // The saved value is lit stars plus one, with an unset level locked: 4 lights all three
        // stars, 1 lights none, 3 lights two, and lv4 (unset) shows a lock and no info.
        PlayerPrefs.SetInt("lv1", 4);
        PlayerPrefs.SetInt("lv2", 1);
        PlayerPrefs.SetInt("lv3", 3);
        Load("Levels");
        Assert.True(Shown("lv1 Info Star 3 Lit"));
        Assert.False(Shown("lv1 Lock"));
        Assert.True(Shown("lv2 Info Star 1 Dark"));
        Assert.False(Shown("lv2 Info Star 1 Lit"));
        Assert.True(Shown("lv3 Info Star 2 Lit"));
        Assert.True(Shown("lv3 Info Star 3 Dark"));
        Assert.True(Shown("lv4 Lock"));
        Assert.False(Shown("lv4 Info"));
        // Slider 0.25 moves the list's vertical position to 0.25, and the button press plays one
        // button sound.
        Play("send lv1 PlaySound", "slide Slider 0.25", "send \"Level List\" ScrollWithFinger");
        Assert.Equal(1, Count("sound: button"));
        Assert.Equal(0.25f, Get<ScrollRect>("Level List").verticalNormalizedPosition);
        Assert.Equal(1, Count("Scrolling"));
    }

    [Fact]
    public void LevelLoaderResolvesNamesRequestsAdsAndRefusesUnknownScenes()
    {
        PlayerPrefs.SetString("last", "lv3");
        Load("MainMenu");
        // "last" resolves to the saved lv3 and shows interstitial 1.
        Play("send LevelLoader LoadLevel last");
        Assert.Equal("lv3", Engine.scene);
        Assert.Equal(1, Count("UShowInterstitialAd(1)"));
        // "this" reloads the current level and shows another interstitial.
        Play("send LevelLoader LoadLevel this");
        Assert.Equal("lv3", Engine.scene);
        Assert.Equal(2, Count("UShowInterstitialAd(1)"));
        // "next" goes from lv3 to lv4 without an ad, so the count stays at two.
        Play("send LevelLoader LoadLevel next");
        Assert.Equal("lv4", Engine.scene);
        Assert.Equal(2, Count("UShowInterstitialAd(1)"));
        // Settings loads with a third ad; Credits is unknown, so an error is printed and the scene
        // stays Settings.
        Play("send LevelLoader LoadLevel Settings", "send LevelLoader LoadLevel Credits");
        Assert.Equal("Settings", Engine.scene);
        Assert.Equal(3, Count("UShowInterstitialAd(1)"));
        Assert.Equal(1, Count("Error: Scene 'Credits'"));
    }

    [Fact]
    public void LevelStartsAnalyticsAndWaitsForTheFirstTap()
    {
        Load("lv1");
        GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
        // lv1's three figures at 15 points each give a maxScore of 45.
        Assert.Equal(3, game.figures);
        Assert.Equal(45f, game.maxScore);
        Assert.Equal(1, Count("Activity.UShowBanner()"));
        Assert.Equal(1, Count("TalkingData start: YOUR_TALKINGDATA_APP_ID, VIVO"));
        Assert.Equal(1, Count("TalkingData account: " + TalkingDataGA.GetDeviceId()));
        Assert.Equal(1, Count("Bugly init: YOUR_BUGLY_APP_ID"));
        // Before the first tap the cat stays at y = -1 even after half a second.
        Play("wait 0.5");
        Assert.Equal(-1f, GameObject.Find("Cat").transform.position.y);
        Play("tap");
        Assert.False(Shown("Tap Screen"));
        // The tap hides the prompt and switches gravity on at scale 8.
        Assert.Equal(8f, Get<Rigidbody2D>("Cat").gravityScale);
        Play("send LevelLoader LoadLevel Levels");
        // Leaving the level ends the TalkingData session.
        Assert.Equal(1, Count("TalkingData end"));
    }

    [Fact]
    public void TwoJumpsEachWayThenWhite()
    {
        Load("lv1");
        // The left jump detaches the cat from the figure, turns the figure into a trigger, plays
        // sound and particles, sets startJump and flips the cat to face left.
        Play("tap", "touch Cat \"Figure 1\"", "key LeftArrow", "wait 0.02");
        GameObject cat = GameObject.Find("Cat");
        Assert.Null(cat.transform.parent);
        Assert.True(Get<Collider2D>("Figure 1").isTrigger);
        Assert.Equal(1, Count("sound: jump"));
        Assert.True(cat.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Get<Animator>("Cat Body").parameters["startJump"]);
        Assert.Equal(-1f, cat.transform.localScale.x);
        Assert.True(cat.GetComponent<Rigidbody2D>().velocity.x < 0 && cat.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.NotEqual(Color.white, cat.GetComponent<SpriteRenderer>().color);
        // The second jump faces right again (scale x = 1) and moves right.
        Play("send Cat JumpRight", "wait 0.02");
        Assert.Equal(1f, cat.transform.localScale.x);
        Assert.True(cat.GetComponent<Rigidbody2D>().velocity.x > 0);
        // This third jump attempt adds no jump sound, so the count stays two, and sprite and trail
        // turn white.
        Play("key RightArrow");
        Assert.Equal(2, Count("sound: jump"));
        Assert.Equal(Color.white, cat.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, cat.GetComponent<TrailRenderer>().material.color);
    }

    [Fact]
    public void LandingTakesColourNormalAndCountsTheFigure()
    {
        Load("lv1");
        // Landing on Figure 1 after tapping tints sprite and trail (1, 0.4, 0.4) and tilts the cat
        // so its up vector is about (0.707, 0.707).
        Play("tap", "move Cat -5 -1", "touch Cat \"Figure 1\"");
        GameObject cat = GameObject.Find("Cat");
        GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
        Assert.Equal(new Color(1, 0.4f, 0.4f), cat.GetComponent<SpriteRenderer>().color);
        Assert.Equal(new Color(1, 0.4f, 0.4f), cat.GetComponent<TrailRenderer>().material.color);
        Vector3 up = cat.transform.rotation * Vector3.up;
        Assert.Equal(0.707f, up.x, 0.01f);
        Assert.Equal(0.707f, up.y, 0.01f);
        float landed = cat.transform.position.y;
        // Moving the figure 8 to the left lifts the landed cat by 4.
        Play("move \"Figure 1\" -8 0");
        Assert.Equal(landed + 4, cat.transform.position.y, 0.01f);
        Assert.Equal("figure lit", Get<SpriteRenderer>("Figure 1").sprite.name);
        Assert.True(Shown("Figure 1 Particles"));
        Assert.Equal(1, Count("sound: figure"));
        // Landing lights the figure, spawns its particles and counts it: figures drop from 3 to 2
        // and score rises by 15.
        Assert.Equal(2, game.figures);
        Assert.Equal(15, game.score);
    }

    [Fact]
    public void FigureCountsOnceAndOtherBodiesScore20()
    {
        Load("lv1");
        // Touching the same figure again after parting adds nothing: still 2 figures and 15
        // points.
        Play("touch Cat \"Figure 1\"", "part Cat \"Figure 1\"", "touch Cat \"Figure 1\"");
        GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
        Assert.Equal(2, game.figures);
        Assert.Equal(15, game.score);
        // Figures 2 and 3 touching each other both count at 20 each: score 15 + 20 + 20 = 55, and
        // maxScore rises from 45 to 55 to match.
        Play("touch \"Figure 2\" \"Figure 3\"");
        Assert.Equal(0, game.figures);
        Assert.Equal(55, game.score);
        Assert.Equal(55f, game.maxScore);
    }

    [Fact]
    public void FigureTurnsSolidWhenTheCatLeaves()
    {
        Load("lv1");
        // After the cat jumps off and parts, Figure 1 stops being a trigger.
        Play("tap", "touch Cat \"Figure 1\"", "send Cat JumpLeft", "part Cat \"Figure 1\"");
        Assert.False(Get<Collider2D>("Figure 1").isTrigger);
        // While the cat is still inside the Death Zone, Figure 2 stays a trigger even after it
        // jumps away.
        Play("touch Cat \"Figure 2\"", "touch Cat \"Death Zone\"", "send Cat JumpLeft", "wait 0.2");
        Assert.True(Get<Collider2D>("Figure 2").isTrigger);
        // Only once the cat also leaves the Death Zone does Figure 2 turn solid.
        Play("part Cat \"Death Zone\"", "wait 0.2");
        Assert.False(Get<Collider2D>("Figure 2").isTrigger);
    }

    [Fact]
    public void ProgressBarShowsScoreOverMaxScore()
    {
        Load("lv1");
        Play("touch Cat \"Figure 1\"");
        // A score of 15 over maxScore 45 puts the bar at one third.
        Assert.Equal(1f / 3, Get<Slider>("Progress").normalizedValue, 0.001f);
    }

    [Fact]
    public void StarHomesInAndCounts()
    {
        Load("lv1");
        // On touch the star is placed at (-5.4, 0.3); 0.2 seconds later it is gone, an explosion
        // is spawned, the star is counted and its sound played.
        Play("touch Cat \"Star 1\"");
        Vector3 star = GameObject.Find("Star 1").transform.position;
        Assert.Equal(-5.4f, star.x, 0.001f);
        Assert.Equal(0.3f, star.y, 0.001f);
        Play("wait 0.2");
        Assert.False(Shown("Star 1"));
        Assert.True(Shown("Explosion(Clone)"));
        Assert.Equal(1, UnityEngine.Object.FindObjectOfType<GameManager>().stars);
        Assert.Equal(1, Count("sound: star"));
    }

    [Fact]
    public void WinSavesProgressAndShowsTheWonPanel()
    {
        PlayerPrefs.SetInt("totalScore", 100);
        Load("lv1");
        // One star plus all three figures wins lv1 with 45 points.
        Play("touch Cat \"Star 1\"", "wait 0.2");
        Play(AllFigures);
        Play("wait 0.5");
        // Half a second after the win sound the progress is saved but the Won Panel is not yet
        // shown.
        Assert.Equal(1, Count("sound: win"));
        Assert.False(Shown("Won Panel"));
        // lv1 is saved as 2 (one star plus one), totalScore 100 + 45 = 145, lv2 is unlocked with 1
        // and last points to lv2.
        Assert.Equal(2, PlayerPrefs.GetInt("lv1"));
        Assert.Equal(45, PlayerPrefs.GetInt("lv1Score"));
        Assert.Equal(145, PlayerPrefs.GetInt("totalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("lv2"));
        Assert.Equal("lv2", PlayerPrefs.GetString("last"));
        // After another half second the game panel gives way to the won panel, with one of three
        // stars lit and interstitial 2 shown.
        Play("wait 0.5");
        Assert.False(Shown("Game Panel"));
        Assert.Equal("45", Get<TMP_Text>("Won Score").text);
        Assert.Equal("45", Get<TMP_Text>("Won Best Score").text);
        Assert.True(Shown("Star Bar Star 1 Lit"));
        Assert.True(Shown("Star Bar Star 2 Dark"));
        Assert.Equal(1, Count("UShowInterstitialAd(2)"));
        // After the win the cat no longer jumps.
        Play("send Cat JumpLeft");
        Assert.Equal(0, Count("sound: jump"));
    }

    [Fact]
    public void WinNeverLowersSavedProgress()
    {
        // Saved values above this run's results (4 stars value, best 100, lv2 at 3, last lv5) are
        // all kept, and the best score shown is 100.
        PlayerPrefs.SetInt("lv1", 4);
        PlayerPrefs.SetInt("lv1Score", 100);
        PlayerPrefs.SetInt("lv2", 3);
        PlayerPrefs.SetString("last", "lv5");
        Load("lv1");
        Play("touch Cat \"Star 1\"", "wait 0.2");
        Play(AllFigures);
        Play("wait 1.1");
        Assert.Equal(4, PlayerPrefs.GetInt("lv1"));
        Assert.Equal(100, PlayerPrefs.GetInt("lv1Score"));
        Assert.Equal(3, PlayerPrefs.GetInt("lv2"));
        Assert.Equal("lv5", PlayerPrefs.GetString("last"));
        Assert.Equal("100", Get<TMP_Text>("Won Best Score").text);
    }

    [Fact]
    public void DeathZoneOpensTheAdPanel()
    {
        Load("lv1");
        // Falling into the Death Zone after the tap opens the ad panel, shows interstitial 2 and
        // plays the death sound.
        Play("tap", "touch Cat \"Death Zone\"");
        Assert.True(Shown("Lose Ads Panel"));
        Assert.Equal(1, Count("UShowInterstitialAd(2)"));
        Assert.Equal(1, Count("sound: death"));
    }

    [Fact]
    public void SecondChanceRespawnsTheCat()
    {
        Load("MainMenu");
        Play("send LevelLoader LoadLevel lv1", "tap", "wait 0.5", "touch Cat \"Death Zone\"");
        // SecondChance arms the reward; the ad's show and click answers then print a toast, close
        // the panel and put the cat back near y = -1.
        Play("send \"Game Manager\" SecondChance", "send SDKManager onAdShow 1", "send SDKManager onAdClick 1");
        Assert.Equal(1, Count("Toast: 点击查看广告才能获得奖励哦"));
        Assert.False(Shown("Lose Ads Panel"));
        Assert.Equal(-1f, GameObject.Find("Cat").transform.position.y, 0.1f);
        // After the respawn the cat again gets two jumps: three attempts make two jump sounds.
        Play("send Cat JumpLeft", "send Cat JumpLeft", "send Cat JumpLeft");
        Assert.Equal(2, Count("sound: jump"));
        Assert.Same(UnityEngine.Object.FindObjectOfType<GameManager>(), GameManager.GetInstance());
        Play("touch Cat \"Death Zone\"", "wait 0.5");
        // Calling SecChance directly respawns the cat the same way.
        SecondChance.GetInstance().SecChance();
        Assert.False(Shown("Lose Ads Panel"));
        Assert.Equal(-1f, GameObject.Find("Cat").transform.position.y, 0.1f);
    }

    [Fact]
    public void AdClickWithoutArmedRewardDoesNothing()
    {
        Load("MainMenu");
        // A click before SecondChance has armed a reward leaves the panel open.
        Play("send LevelLoader LoadLevel lv1", "tap", "touch Cat \"Death Zone\"", "send SDKManager onAdClick 1");
        Assert.True(Shown("Lose Ads Panel"));
        // A failed ad prints its toast, and the later click still leaves the panel open.
        Play("send \"Game Manager\" SecondChance", "send SDKManager onAdFailed 1", "send SDKManager onAdClick 1");
        Assert.Equal(1, Count("Toast: 今日次数已达上限"));
        Assert.True(Shown("Lose Ads Panel"));
    }

    [Fact]
    public void GiveUpShowsTheLosePanel()
    {
        PlayerPrefs.SetInt("lv1Score", 80);
        Load("lv1");
        // LL gives up: the lose panel shows this run's 15 and the saved best 80, and both other
        // panels are hidden.
        Play("touch Cat \"Figure 1\"", "touch Cat \"Death Zone\"", "send \"Game Manager\" LL");
        Assert.Equal("15", Get<TMP_Text>("Lose Score").text);
        Assert.Equal("80", Get<TMP_Text>("Lose Best Score").text);
        Assert.False(Shown("Lose Ads Panel"));
        Assert.False(Shown("Game Panel"));
    }

    [Fact]
    public void SoundSettingsAndBack()
    {
        Load("Settings");
        Play("send SoundPlayer PlaySound figure");
        Assert.Equal(1, Count("sound: figure"));
        // The music setting is read when PlaySound music runs, so turning it off beforehand leaves
        // the player silent.
        PlayerPrefs.SetInt("music", 0);
        Play("send SoundPlayer PlaySound music");
        Assert.False(Get<AudioSource>("SoundPlayer").isPlaying);
        // Escape in Settings quits through the activity.
        Play("key Escape");
        Assert.Equal(1, Count("Activity.UQuitGame(currentActivity)"));
    }

    [Fact]
    public void SoundOffMutesEffectsOnlyAndBackWaitsHalfASecond()
    {
        PlayerPrefs.SetInt("music", 0);
        Load("Settings");
        // With sound 0 and music 1, effects are muted but the music still plays.
        PlayerPrefs.SetInt("sound", 0);
        PlayerPrefs.SetInt("music", 1);
        Play("send SoundPlayer PlaySound figure", "send SoundPlayer PlaySound music");
        Assert.Equal(0, Count("sound: figure"));
        Assert.True(Get<AudioSource>("SoundPlayer").isPlaying);
        // A quit blocks Escape for half a second: presses at 0 and 0.4 seconds after the first are
        // dropped, so one quit; one more 0.1 seconds later goes through.
        Play("key Escape", "key Escape", "wait 0.4", "key Escape");
        Assert.Equal(1, Count("UQuitGame"));
        Play("wait 0.1", "key Escape");
        Assert.Equal(2, Count("UQuitGame"));
    }

    [Fact]
    public void CameraFollowsTheCatAndWidensWhenIdle()
    {
        Load("lv1");
        // The follow camera starts disabled and turns on after landing and 3.9 seconds.
        Assert.False(Get<CameraFollow>("Main Camera").enabled);
        Play("tap", "touch Cat \"Figure 1\"", "wait 3.9");
        Assert.True(Get<CameraFollow>("Main Camera").enabled);
        Assert.Equal(16f, Camera.main.orthographicSize);
        // After 1.2 more idle seconds the camera sits 4 above the cat, widens from 16 to 25, and
        // the background scales with it: 25 / 8 = 3.125, just as 16 / 8 = 2.
        Play("wait 1.2");
        Vector3 cat = GameObject.Find("Cat").transform.position;
        Assert.Equal(cat.y + 4, Camera.main.transform.position.y, 0.05f);
        Assert.Equal(25f, Camera.main.orthographicSize);
        Assert.Equal(3.125f, GameObject.Find("Background").transform.localScale.x);
        // A tap brings the size back to 16 and the background scale to 2.
        Play("tap", "wait 0.02");
        Assert.Equal(16f, Camera.main.orthographicSize);
        Assert.Equal(2f, GameObject.Find("Background").transform.localScale.x);
    }

    [Fact]
    public void AdBridgeReachesTheActivity()
    {
        Load("MainMenu");
        SDKManager sdk = UnityEngine.Object.FindObjectsOfType<SDKManager>().Last();
        // Ad types 1 to 5 with id 7 on the VIVO channel.
        for (ushort type = 1; type <= 5; type++)
        {
            sdk.AdShowRequest_Unity(type, 7);
        }
        // On VIVO only three types reach the activity (show banner, close banner, interstitial);
        // the other two print nothing. The count with "(7)" does not match
        // "UShowInterstitialAd2(7)".
        Assert.Equal(1, Count("Activity.UShowBanner()"));
        Assert.Equal(1, Count("Activity.UCloseBanner()"));
        Assert.Equal(1, Count("Activity.UShowInterstitialAd(7)"));
        Assert.Equal(0, Count("UShowInterstitialAd2") + Count("UShowReward"));
        // On OPPO the two silent types become UShowInterstitialAd2 and UShowReward; channel is
        // then set back to VIVO.
        sdk.channel = "OPPO";
        SDKManager.GetInstance().AdShowRequest_Unity(4, 7);
        SDKManager.GetInstance().AdShowRequest_Unity(5, 7);
        sdk.channel = "VIVO";
        Assert.Equal(1, Count("Activity.UShowInterstitialAd2(7)"));
        Assert.Equal(1, Count("Activity.UShowReward(7)"));
        // The SDKManager's messages show a toast, quit the game and log the ad answers; onAdReady
        // prints its argument with no separator.
        sdk.gameObject.SendMessage("ShowToast", "hello");
        sdk.gameObject.SendMessage("Quit_Unity");
        sdk.gameObject.SendMessage("onAdReady", "r");
        sdk.gameObject.SendMessage("onAdClose", "c");
        Assert.Equal(1, Count("Activity.showToast(hello)"));
        Assert.Equal(1, Count("Activity.UQuitGame(currentActivity)"));
        Assert.Equal(1, Count("onAdReadyr"));
        Assert.Equal(1, Count("onAdClose，想在这里关闭所有的bool值：c"));
    }
}
