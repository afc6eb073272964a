/*
 * Plays single stages: Play.Stage goes through stage select and closes the guide with
 * Map.YesTouch, swipes move boxes named BALL to BALL5, and positions are read as "x,y". STAR is
 * the preference spent on moves and paid out on clears, and STAGEn holds a stage's red stars. Some
 * stages read best and average numbers from the score server, which ScoreRow fills before launch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
    [Fact]
    public void ChoosingAStageBuildsItsBoard()
    {
        Play.Menu();
        // Selecting without closing the guide leaves popupguide open over the built board with the
        // mission text.
        Play.Do("press MenuCtrl.LoadStage", "press StageCtrl.SelectStage 7");
        Assert.Equal("SingleScene", Play.Scene);
        Assert.Equal(7, StageCtrl.stage);
        Assert.Equal("2,0", Play.Shown("BALL"));
        Assert.Equal("2,3", Play.Shown("BALL2"));
        Assert.Equal("4,2", Play.Shown("stars"));
        Assert.True(Play.Open("popupguide"));
        Assert.Equal("Using other box is very important", Play.Shown("text missiontxt"));
    }

    [Fact]
    public void TimeLimitStagesSayTheirMode()
    {
        Play.Menu();
        // Stage 23 is a time-limit stage and starts its timer; stage 21 is not and does not.
        Play.Do("press MenuCtrl.LoadStage", "press StageCtrl.SelectStage 23");
        Assert.Equal("Time Limit Mode!", Play.Shown("text comenttxt"));
        Assert.True(Map.isTimerStart);
        Play.Menu();
        Play.Do("press MenuCtrl.LoadStage", "press StageCtrl.SelectStage 21");
        Assert.Equal("Let's Move!", Play.Shown("text comenttxt"));
        Assert.False(Map.isTimerStart);
    }

    [Fact]
    public void ASwipeSlidesTheBoxToTheWallCountingTheMoveAndAStar()
    {
        Play.Menu();
        Play.Stage(1);
        // BALL starts at 0,1 and cannot move down, so that swipe costs no star and counts no move;
        // the swipe right moves it, costing 1 star.
        Play.Do("swipe BALL down");
        Assert.Equal("0,1", Play.Shown("BALL"));
        Assert.Equal(50, Play.Pref("STAR"));
        Assert.Equal(0, UICtrl.movecount);
        Play.Do("swipe BALL right");
        Assert.Equal("1,1", Play.Shown("BALL"));
        Assert.Equal(49, Play.Pref("STAR"));
        Assert.Equal("1", Play.Shown("text movetxt"));
        Assert.Equal("49", Play.Shown("text startxt"));
    }

    [Fact]
    public void AnotherBoxStopsASlidingBoxATileBeforeIt()
    {
        Play.Menu();
        Play.Stage(6);
        // BALL2 sliding down stops at 2,1, one tile above BALL at 2,0.
        Play.Do("swipe BALL down", "swipe BALL2 down");
        Assert.Equal("2,0", Play.Shown("BALL"));
        Assert.Equal("2,1", Play.Shown("BALL2"));
    }

    [Fact]
    public void SwipesAreIgnoredWhileTheGuideIsOpen()
    {
        Play.Menu();
        // The guide is still open, so the swipe leaves BALL at 0,1 and spends nothing.
        Play.Do("press MenuCtrl.LoadStage", "press StageCtrl.SelectStage 1", "swipe BALL right");
        Assert.Equal("0,1", Play.Shown("BALL"));
        Assert.Equal(50, Play.Pref("STAR"));
    }

    [Fact]
    public void AFirstClearShowsTheResultAndPaysThirtyStars()
    {
        Play.Menu();
        Play.Stage(1);
        // Three moves cost 3 stars and a first clear pays 30, so 50 - 3 + 30 = 77, with all 3 red
        // stars.
        Play.Do("swipe BALL right", "swipe BALL down", "swipe BALL left", "wait 2");
        Assert.Equal("", Play.Shown("stars"));
        Assert.True(Play.Open("popupgame") && Play.Open("sco_star3") && Play.Open("newrecord") && Play.Open("nextbtn"));
        Assert.Equal(3, Play.Pref("STAGE1"));
        Assert.Equal(50 - 3 + 30, Play.Pref("STAR"));
    }

    [Fact]
    public void AWarpSendsTheBoxToTheOtherWarpAndEveryFifthStageShowsAnAd()
    {
        Play.Menu();
        Play.Stage(10);
        // Sliding right lands on the warp at 4,2; the next swipe clears, and stage 10 logs the
        // interstitial.
        Play.Do("swipe BALL right");
        Assert.Equal("4,2", Play.Shown("BALL"));
        Play.Do("swipe BALL left", "wait 2");
        Assert.Equal("2,2", Play.Shown("BALL"));
        Assert.True(Play.Open("popupgame"));
        Assert.True(Play.Logged("Interstitial shown: ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX"));

        Play.Menu();
        // On stage 81 three swipes must end at 6,14.
        Play.Stage(81);
        Play.Do("swipe BALL right", "swipe BALL down", "swipe BALL right");
        Assert.Equal("6,14", Play.Shown("BALL"));
    }

    [Fact]
    public void ClearingStageElevenReportsItsAchievement()
    {
        Play.Menu();
        Play.Stage(11);
        // Stage 11 reports its achievement at 100, and no interstitial is logged for it.
        Play.Do("swipe BALL left");
        Assert.Equal("2,4", Play.Shown("BALL"));
        Play.Do("swipe BALL down", "swipe BALL right", "wait 2");
        Assert.True(Play.Open("popupgame"));
        Assert.True(Play.Logged("Social.ReportProgress ACHIEVEMENT_ID_STAGE_11 100"));
        Assert.False(Play.Logged("Interstitial shown: ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX"));
    }

    /// <summary>Stage 3 is cleared in 4 moves (left, up, right, up) against the server's best and mission numbers.</summary>
    [Fact]
    public void AClearIsRatedAgainstTheBestAndMissionNumbers()
    {
        // Each case gives the server best, expected STAR, red stars and popup; the 4-move clear
        // spends 4 stars. Best 4 pays 4 with 3 red stars; best 3 pays 2 with 2; best 5 is beaten,
        // paying 50 with newrecord; best 1 gives popupfail, no pay and 0 red stars.
        foreach ((int best, int stars, int redStars, string popup) in new[] { (4, 50 - 4 + 4, 3, "popupgame"), (3, 50 - 4 + 2, 2, "popupgame"), (5, 50 - 4 + 50, 3, "newrecord"), (1, 50 - 4, 0, "popupfail") })
        {
            // The row is written before the launch so the stage reads it; the average is set to
            // twice the best.
            Play.ScoreRow(3, 9, best, best * 2);
            Play.Menu();
            Play.Stage(3);
            Assert.Equal("" + best, Play.Shown("text besttxt"));
            Assert.Equal("" + best * 2, Play.Shown("text avgtxt"));
            Play.Do("swipe BALL left", "swipe BALL up", "swipe BALL right", "swipe BALL up", "wait 3");
            Assert.True(Play.Open(popup), popup + " for best " + best);
            Assert.Equal(stars, Play.Pref("STAR"));
            Assert.Equal(redStars, Play.Pref("STAGE3"));
        }
    }

    [Fact]
    public void TheScoreServerGivesTheBestAndKeepsANewRecord()
    {
        Play.Menu();
        Play.Stage(2);
        // The server reports 100 and 200 before the clear; after a 3-move clear it reports 3 and
        // 6, the player's result.
        Assert.Equal("100", Play.Shown("text besttxt"));
        Assert.Equal("200", Play.Shown("text avgtxt"));
        Play.Do("swipe BALL right", "swipe BALL down", "swipe BALL left", "wait 2");
        Assert.True(Play.Open("popupgame"));
        Play.Do("press UICtrl.GoMenu");
        Play.Stage(2);
        Assert.Equal("3", Play.Shown("text besttxt"));
        Assert.Equal("6", Play.Shown("text avgtxt"));
    }

    [Fact]
    public void SpendingTheLastStarOnAMissGoesBackToTheMenu()
    {
        // With one star, a move that does not clear spends the last star and sends the player back
        // to the menu.
        Play.Menu("STAR=1");
        Play.Stage(1);
        Play.Do("swipe BALL right");
        Assert.Equal("MenuScene", Play.Scene);
        Assert.Equal(0, Play.Pref("STAR"));
    }

    [Fact]
    public void ATimeLimitStageFailsAfterSixtySeconds()
    {
        Play.Menu();
        // The limit is 60 seconds: nothing fails at 59, the fail popup is open by 61.
        Play.Do("press MenuCtrl.LoadStage", "press StageCtrl.SelectStage 23", "wait 59");
        Assert.False(Play.Open("popupfail"));
        Play.Do("wait 2");
        Assert.True(Play.Open("popupfail"));
        Assert.Equal("Time Over\\n Try again?", Play.Shown("text failtxt"));
    }

    [Fact]
    public void ResetNextStageMenuAndEscape()
    {
        Play.Menu();
        Play.Stage(1);
        // The reset also costs a star, 50 - 1 - 1 = 48, and puts BALL back at 0,1 with the move
        // count at 0.
        Play.Do("swipe BALL right", "press UICtrl.ResetStage");
        Assert.Equal(48, Play.Pref("STAR"));
        Assert.Equal("0,1", Play.Shown("BALL"));
        Assert.Equal("0", Play.Shown("text movetxt"));

        // After the reset, escape opens no exit popup until Map.YesTouch is pressed.
        Play.Do("key escape");
        Assert.False(Play.Open("popup_exit"));
        Play.Do("press Map.YesTouch", "key escape");
        Assert.True(Play.Open("popup_exit"));

        Play.Do("press UICtrl.NextStage");
        Assert.Equal(2, StageCtrl.stage);
        Assert.Equal("0,2", Play.Shown("BALL"));
        Play.Do("press UICtrl.GoMenu");
        Assert.Equal("MenuScene", Play.Scene);
    }

    [Fact]
    public void TheReviewLinkPaysFiftyStarsAndTheAdGivesTheThirdRedStar()
    {
        Play.Menu();
        // Stage 17 asks for a review; the link pays 50 stars, sets REVIEW to 1 and opens
        // popup_getstar.
        Play.Do("press MenuCtrl.LoadStage", "press StageCtrl.SelectStage 17");
        Assert.True(Play.Open("popup_review"));
        Play.Do("press Map.ReviewLink", "wait 0.5");
        Assert.False(Play.Open("popup_review"));
        Assert.True(Play.Open("popup_getstar"));
        Assert.Equal(100, Play.Pref("STAR"));
        Assert.Equal(1, Play.Pref("REVIEW"));

        // The rewarded ad sets isadover and raises the stage to 3 red stars.
        Play.Do("press CoolTimeButton_redstar.ShowRewardedAd", "wait 0.5");
        Assert.True(CoolTimeButton_redstar.isadover);
        Assert.True(Play.Open("sco_star3"));
        Assert.Equal(3, Play.Pref("STAGE17"));
    }

    [Fact]
    public void PracticeMovesCostNoStarAndAClearBuildsANewBoard()
    {
        Play.Menu();
        Play.Do("press MenuCtrl.LoadSingleGame", "press Map.YesTouch");
        // The practice board is random, so each box and direction is tried until one swipe counts
        // a move, which costs no star.
        foreach (string box in new[] { "BALL", "BALL2", "BALL3", "BALL4", "BALL5" })
            foreach (string way in new[] { "up", "down", "left", "right" })
                if (UICtrl.movecount == 0) Play.Do("swipe " + box + " " + way);
        Assert.Equal(1, UICtrl.movecount);
        Assert.Equal(50, Play.Pref("STAR"));

        long loads = Engine.loads;
        // Removing a STAR-tagged object stands for taking the star; within 0.1 seconds a scene
        // load builds a new board.
        Object.Destroy(GameObject.FindGameObjectWithTag("STAR"));
        Play.Do("wait 0.1");
        // A random board may hold no star, or one under a box, and is then rebuilt again.
        Assert.True(Engine.loads > loads);
        Assert.Equal("SingleScene", Play.Scene);
        Assert.NotEqual("", Play.Shown("BALL"));
    }
}
