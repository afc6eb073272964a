/*
 * Drives the menu scene as a player would, through Play: each case launches from a preferences
 * file, either Play.Launch for a first launch or Play.Menu with the tutorial done and 50 stars,
 * then presses buttons, keys, goes offline or waits with Play.Do. It then checks the loaded scene,
 * open popups, shown texts, saved preferences and the engine log. Several tests relaunch partway
 * to start the next case from fresh preferences.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstLaunchGoesToTheTutorialAndAnUnfinishedOneStartsOver()
    {
        // With no preferences file the launch counts as a first one, so the tutorial scene loads
        // before any menu.
        Play.Launch();
        Assert.Equal("TutorialScene", Play.Scene);

        // TUTO=5 is a tutorial left partway; the test expects it to start over with both TUTO and
        // LANG reset to 0.
        Play.Launch(Play.Prefs("LANG=1", "TUTO=5"));
        Assert.Equal("TutorialScene", Play.Scene);
        Assert.Equal(0, Play.Pref("TUTO"));
        Assert.Equal(0, Play.Pref("LANG"));
    }

    [Fact]
    public void FiftyStarsAreGrantedOnceAndAnEmptyPurseOpensTheRechargePopup()
    {
        // TUTO=10 marks the tutorial done and there is no STAR key, so the 50 shown is the
        // first-launch grant.
        string prefs = Play.Prefs("TUTO=10", "LANG=2");
        Play.Launch(prefs);
        Assert.Equal("MenuScene", Play.Scene);
        Assert.Equal("50", Play.Shown("text startxt"));
        Assert.False(Play.Open("popupstar"));

        // Relaunching from the same file after zeroing STAR shows 0, so the 50-star grant is not
        // given a second time.
        UnityEngine.PlayerPrefs.SetInt("STAR", 0);
        Play.Launch(prefs);
        Assert.Equal("0", Play.Shown("text startxt"));
        Assert.True(Play.Open("popupstar"));
        // LANG=2 is the Korean setting (see the tutorial tests), so the recharge text is checked
        // in Korean.
        Assert.StartsWith("별을 모두", Play.Shown("text popupstartxt"));
    }

    [Fact]
    public void TheMenuShowsTheBanner()
    {
        Play.Menu();
        // The banner is logged as shown when the menu opens and destroyed when the player leaves
        // for the star scene.
        Assert.True(Play.Logged("Banner shown: AD_UNIT_ID_PLACEHOLDER"));
        Play.Do("press MenuCtrl.LoadStarScene");
        Assert.True(Play.Logged("Banner destroyed: AD_UNIT_ID_PLACEHOLDER"));
    }

    [Fact]
    public void EscapeClosesTheOpenPopupElseOpensTheExitPopup()
    {
        Play.Menu();
        Play.Do("press MenuCtrl.LoadMultiGame");
        Assert.True(Play.Open("MakeID"));
        // The first escape only closes MakeID and opens no exit popup; the second, with nothing
        // open, opens the exit popup "popup".
        Play.Do("key escape");
        Assert.False(Play.Open("MakeID"));
        Assert.False(Play.Open("popup"));
        Play.Do("key escape");
        Assert.True(Play.Open("popup"));
    }

    [Fact]
    public void SinglePlayLeadsToStageSelectWhenOnlineWithStars()
    {
        Play.Menu();
        Play.Do("press MenuCtrl.SinglePlay");
        Assert.True(Play.Open("stageBtn") && Play.Open("rankBtn"));

        // Offline, stage select is refused with an internet popup that closes by itself within 2
        // seconds, leaving the menu loaded.
        Play.Do("offline", "press MenuCtrl.LoadStage");
        Assert.True(Play.Open("popupinternet"));
        Play.Do("wait 2");
        Assert.False(Play.Open("popupinternet"));
        Assert.Equal("MenuScene", Play.Scene);

        // Online with 0 stars the recharge popup blocks stage select; a single star is enough to
        // reach StageScene.
        UnityEngine.PlayerPrefs.SetInt("STAR", 0);
        Play.Do("online", "press MenuCtrl.LoadStage");
        Assert.True(Play.Open("popupstar"));
        Assert.Equal("MenuScene", Play.Scene);

        UnityEngine.PlayerPrefs.SetInt("STAR", 1);
        Play.Do("press MenuCtrl.LoadStage");
        Assert.Equal("StageScene", Play.Scene);
    }

    [Fact]
    public void PracticeStartsStageThousand()
    {
        Play.Menu();
        Play.Do("press MenuCtrl.LoadSingleGame");
        Assert.Equal("SingleScene", Play.Scene);
        // Practice runs as stage 1000, and a placed BALL5 shows that a five-box board was built.
        Assert.Equal(1000, StageCtrl.stage);
        Assert.NotEqual("", Play.Shown("BALL5"));
    }

    [Fact]
    public void AnEnteredIdIsSavedAndTheRecordShowsOnlyWithAnId()
    {
        // With no USERID the record request only logs "Default" and opens nothing, even though WIN
        // and LOSE are set.
        Play.Menu("WIN=4", "LOSE=2");
        Play.Do("press MenuCtrl.ShowRecord");
        Assert.True(Play.Logged("Default"));
        Assert.False(Play.Open("Record"));

        // The ID typed into MakeID is saved as USERID and the popup closes; the record then shows
        // the WIN and LOSE preferences.
        Play.Do("press MenuCtrl.LoadMultiGame", "type MenuCtrl.Input_ID Kim", "press MenuCtrl.InputID");
        Assert.False(Play.Open("MakeID"));
        Assert.Equal("Kim", UnityEngine.PlayerPrefs.GetString("USERID", ""));
        Play.Do("press MenuCtrl.ShowRecord");
        Assert.True(Play.Open("Record"));
        Assert.Equal("4", Play.Shown("text win"));
        Assert.Equal("2", Play.Shown("text lose"));
    }

    [Fact]
    public void LoadMultiGameChecksTheNetStarsAndIdThenShowsTheClass()
    {
        // 9 stars is below the 10-star match cost, so online the star check stops the flow before
        // the class popup appears.
        Play.Menu("USERID=Kim", "STAR=9");
        Play.Do("offline", "press MenuCtrl.LoadMultiGame");
        Assert.True(Play.Open("popupinternet"));
        Play.Do("online", "press MenuCtrl.LoadMultiGame");
        Assert.True(Play.Open("popupstar"));
        Assert.False(Play.Open("popupmult"));

        Play.Menu("USERID=Kim");
        Play.Do("press MenuCtrl.LoadMultiGame");
        Assert.True(Play.Open("popupmult"));
        Assert.Equal("Kim", Play.Shown("text userIDtxt"));
        Assert.Equal("C class", Play.Shown("text userClass"));

        // Grades from WIN and LOSE: 7 and 3 give A class, 5 and 5 give B class, 4 and 6 give C
        // class.
        foreach ((int win, int lose, string grade) in new[] { (7, 3, "A class"), (5, 5, "B class"), (4, 6, "C class") })
        {
            Play.Menu("USERID=Kim", "WIN=" + win, "LOSE=" + lose);
            Play.Do("press MenuCtrl.LoadMultiGame");
            Assert.Equal(grade, Play.Shown("text userClass"));
        }
    }

    [Fact]
    public void AMatchCostsTenStarsAndLoadsItsScene()
    {
        Play.Menu("USERID=Kim", "STAR=9");
        // Refused for lack of stars, nothing is deducted and the menu stays.
        Play.Do("press MenuCtrl.MultiPlay");
        Assert.True(Play.Open("popupstar"));
        Assert.Equal(9, Play.Pref("STAR"));
        Assert.Equal("MenuScene", Play.Scene);

        // Exactly 10 stars is enough and all 10 are spent, loading MultiScene2 in mode 2.
        Play.Menu("USERID=Kim", "STAR=10");
        Play.Do("press MenuCtrl.MultiPlay");
        Assert.Equal(0, Play.Pref("STAR"));
        Assert.Equal("MultiScene2", Play.Scene);
        Assert.Equal(2, MenuCtrl.multmode);

        // EnterMult also charges 10 stars, 12 down to 2, and here runs without a USERID.
        Play.Menu("STAR=12");
        Play.Do("press MenuCtrl.EnterMult");
        Assert.Equal(2, Play.Pref("STAR"));
        Assert.Equal("MultiScene2", Play.Scene);
        Assert.Equal(2, MenuCtrl.multmode);

        Play.Menu();
        Play.Do("press MenuCtrl.Multmode1");
        Assert.Equal("MultiScene", Play.Scene);
        Assert.Equal(1, MenuCtrl.multmode);
    }

    [Fact]
    public void RankAndQuestOpenTheBoardsWhenSignedIn()
    {
        Play.Menu();
        Play.Do("press MenuCtrl.RankOpen", "press MenuCtrl.QuestOpen");
        // Both boards are seen only as logged Social UI calls.
        Assert.True(Play.Logged("Social.ShowLeaderboardUI"));
        Assert.True(Play.Logged("Social.ShowAchievementsUI"));
    }

    [Fact]
    public void ShopStarStationSoundAndStarText()
    {
        Play.Menu();
        Play.Do("press MenuCtrl.BuyStar");
        Assert.True(Play.Open("popupshop"));
        Play.Do("press MenuCtrl.ClickSound");
        // The AudioSource on the MenuCtrl object counts its plays, so one click sound gives 1.
        Assert.Equal(1, UnityEngine.GameObject.Find("MenuCtrl").GetComponent<UnityEngine.AudioSource>().plays);
        UnityEngine.PlayerPrefs.SetInt("STAR", 7);
        // SetStarTxt rereads STAR, so a preference changed from outside shows up only after it
        // runs.
        Play.Do("press MenuCtrl.SetStarTxt");
        Assert.Equal("7", Play.Shown("text startxt"));
        Play.Do("press MenuCtrl.LoadStarScene");
        Assert.Equal("StarScene", Play.Scene);
    }

    [Fact]
    public void PauseAndResumeReloadTheMenu()
    {
        Play.Menu();
        // Engine.loads counts scene loads; a pause followed by a resume must reload the menu
        // exactly once.
        long loads = UnityEngine.Engine.loads;
        Play.Do("pause", "resume");
        Assert.Equal("MenuScene", Play.Scene);
        Assert.Equal(loads + 1, UnityEngine.Engine.loads);
    }
}
