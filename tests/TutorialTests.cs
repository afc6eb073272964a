/*
 * Walks the first-launch tutorial: a language button sets LANG and builds step one, each asked
 * swipe advances to the next step and its board, and TUTO holds the progress. The fifth step ends
 * at the menu with TUTO at 10 and stars unchanged.
 */
using Xunit;

public class TutorialTests
{
    [Fact]
    public void ALanguageButtonBuildsStepOneWithItsTexts()
    {
        Play.Launch();
        // English gives the step-one texts and board; the up control shows and the eng button is
        // hidden.
        Play.Do("press Map_tuto.SetEng");
        Assert.Equal("1. Slide Green BOX to Right", Play.Shown("text maintxt"));
        Assert.Equal("Black WALL is obstacle", Play.Shown("text tiptxt"));
        Assert.Equal("0,1", Play.Shown("BALL"));
        Assert.Equal("0,0", Play.Shown("stars"));
        Assert.True(Play.Open("up") && !Play.Open("eng"));

        Play.Launch();
        // Korean stores LANG as 2.
        Play.Do("press Map_tuto.SetKor");
        Assert.Equal("1. 초록 박스를 오른쪽으로 이동시키세요", Play.Shown("text maintxt"));
        Assert.Equal(2, Play.Pref("LANG"));
    }

    [Fact]
    public void TheFiveStepsEndAtTheMenuWithTheTutorialDone()
    {
        Play.Launch();
        // The one-second wait lets the next step's text and board appear.
        Play.Do("press Map_tuto.SetEng", "swipe BALL right", "wait 1");
        Assert.Equal("2. Move to STAR", Play.Shown("text maintxt"));
        // The next swipe comes at once: the step-3 board is built only once.
        Play.Do("swipe BALL down", "swipe BALL left");
        Assert.Equal("3. Move blue BOX to Left", Play.Shown("text maintxt"));
        Assert.Equal("0,0", Play.Shown("BALL"));
        Assert.Equal("2,2", Play.Shown("BALL2"));
        Assert.Equal("2,1", Play.Shown("stars"));
        Play.Do("swipe BALL2 left", "wait 1");
        Assert.Equal("4. Move Green BOX to Up", Play.Shown("text maintxt"));
        Play.Do("swipe BALL up", "wait 1");
        Assert.Equal("0,1", Play.Shown("BALL"));
        Assert.Equal("5. Move Green BOX to STAR", Play.Shown("text maintxt"));
        Play.Do("swipe BALL right", "wait 1");
        Assert.True(Play.Open("popuptutoclear"));
        Play.Do("wait 3");
        Assert.Equal("MenuScene", Play.Scene);
        Assert.Equal(10, Play.Pref("TUTO"));
        Assert.Equal(50, Play.Pref("STAR"));
    }

    [Fact]
    public void MovesOtherThanTheAskedOneDoNotAdvanceTheStep()
    {
        Play.Launch();
        // At step 3 a swipe of BALL moves it to 1,0, but the step stays at 3 with TUTO at 4.
        Play.Do("press Map_tuto.SetEng", "swipe BALL right", "wait 1", "swipe BALL down", "swipe BALL left", "wait 1");
        Play.Do("swipe BALL right", "wait 1");
        Assert.Equal("1,0", Play.Shown("BALL"));
        Assert.Equal(4, Play.Pref("TUTO"));
        Assert.Equal("3. Move blue BOX to Left", Play.Shown("text maintxt"));
    }

    [Fact]
    public void AppExitQuits()
    {
        Play.Launch();
        // The quit is seen only as Application.Quit in the engine log.
        Assert.False(Player.Execute("press Map_tuto.AppExit"));
        Assert.True(Play.Logged("Application.Quit"));
    }
}
