/*
 * Plays online rounds against a scripted opponent: "net" commands make the opponent create a room,
 * join, leave, fill the server or call RPCs, while Play.Sent records every RPC the game sends. The
 * MapMult component on the PhotonInit object exposes the round state. Round joins an existing room
 * as non-master so the opponent supplies the board; the tests then swipe boxes, feed in the
 * opponent's move counts and timeouts, and check the result, the WIN and LOSE preferences and the
 * scene.
 */
using UnityEngine;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// Joins Ann's room and gets her layout: BALL at 0,13 slides down onto the star at 0,11 and
    /// BALL2 at 2,3 onto the star at 2,2.
    /// </summary>
    static void Round(string button = "MultiPlay")
    {
        Play.Menu("USERID=Kim");
        // The room must exist before the press so the player joins it rather than creating one;
        // "wait 8" lets the pre-round countdown finish, as the master test shows it takes 8
        // seconds.
        Play.Do("net room Ann", "press MenuCtrl." + button,
            "net rpc SendRandObs 2 6 2 11 8 5 2 6 2 11 8 5 2 6 2 11 8 5",
            "net rpc SendRandShape 1 1 1 1 1 1 1 1 1 1 1 1",
            "net rpc SendRandBall 0 13 2 3 8 0",
            "net rpc SendRandStar 3", "wait 8");
    }

    /// <summary>
    /// Looked up again on each access, so it finds the PhotonInit object of whichever launch is
    /// current.
    /// </summary>
    static MapMult Map => GameObject.Find("PhotonInit").GetComponent<MapMult>();

    [Fact]
    public void WithNoOpenRoomThePlayerCreatesOneAsMasterAndAFullServerSendsBackToTheMenu()
    {
        // With no open room the player creates one, is master and alone, and waits in popupwait.
        Play.Menu("USERID=Kim");
        Play.Do("press MenuCtrl.MultiPlay");
        Assert.Equal("in room, master, players Kim", Play.Shown("photon"));
        Assert.True(Play.Open("popupwait"));

        Play.Menu("USERID=Kim");
        // Connecting before the press must lead to the same room state as connecting through the
        // button.
        PhotonNetwork.ConnectUsingSettings("v1.0");
        Play.Do("press MenuCtrl.MultiPlay");
        Assert.Equal("in room, master, players Kim", Play.Shown("photon"));

        // A full server shows its message, then after 1.5 seconds the game disconnects and returns
        // to the menu.
        Play.Do("net full");
        Assert.Equal("Server is Full..", Play.Shown("text popupwait_txt"));
        Play.Do("wait 1.5");
        Assert.Equal("MenuScene", Play.Scene);
        Assert.False(PhotonNetwork.connected);
    }

    [Fact]
    public void AsMasterTheLayoutAndProfileGoToTheOpponentAndTheRoundStarts()
    {
        Play.Menu("USERID=Kim");
        // As master the game rolls the layout and sends it once Bob joins; the star RPC carries
        // the map's own star_rand.
        Play.Do("press MenuCtrl.MultiPlay", "net join Bob");
        Assert.Contains(Play.Sent, s => s.StartsWith("SendRandObs("));
        Assert.Contains("SendRandStar(" + Map.star_rand + ")", Play.Sent);
        // After 4 seconds the opponent's profile is shown and the countdown reads 3, yet the round
        // has not started.
        Play.Do("net rpc GetInfo Bob \"B class\" 3 1", "wait 4");
        Assert.Equal("Bob", Play.Shown("text enemy_id"));
        Assert.Equal("3", Play.Shown("text countnumber"));
        Assert.False(Map.isStart);
        Play.Do("wait 4");
        // The player's own profile goes out as C class with 0 wins and 0 losses, since WIN and
        // LOSE are unset.
        Assert.Contains("GetInfo(Kim, C class, 0, 0)", Play.Sent);
        Assert.True(Map.isStart);
        Assert.Equal("Ready", Play.Shown("text countnumber"));
        // The rolled layout may put a star under a box, which takes it at once: the board is what counts.
        Assert.NotEqual("", Play.Shown("BALL3"));
    }

    [Fact]
    public void NotMasterTheBoardIsBuiltFromTheLayoutItIsSent()
    {
        Round();
        // The board matches the layout Ann sent, with BALL3 taken from the third pair, 8,0.
        Assert.Equal("in room, not master, players Kim Ann", Play.Shown("photon"));
        Assert.Equal("0,13", Play.Shown("BALL"));
        Assert.Equal("2,3", Play.Shown("BALL2"));
        Assert.Equal("8,0", Play.Shown("BALL3"));
        Assert.Equal("0,11 2,2", Play.Shown("stars"));
        Assert.DoesNotContain(Play.Sent, s => s.StartsWith("SendRandObs("));
    }

    [Fact]
    public void TakingBothStarsSendsTheMoveCountAndStartsTheOpponentsTimer()
    {
        Round();
        // Each swipe slides a box onto one star, so two moves take both; the count goes out and
        // the opponent's timer starts.
        Play.Do("swipe BALL down", "swipe BALL2 down");
        Assert.Equal(2, MapMult.mymovecount);
        Assert.Equal("", Play.Shown("stars"));
        Assert.Contains("SendMovenum(2)", Play.Sent);
        Assert.Contains("StartCountDown()", Play.Sent);
        Assert.True(Play.Open("waiting"));
        Assert.Equal("Wait...", Play.Shown("text timertxt"));
        // Once finished, swipes are ignored: BALL3 stays at 8,0.
        Play.Do("swipe BALL3 up");
        Assert.Equal("8,0", Play.Shown("BALL3"));
    }

    [Theory]
    [InlineData(99, false, "WIN")]
    [InlineData(1, false, "LOSE")]
    [InlineData(2, false, "WIN")]
    [InlineData(2, true, "LOSE")]
    public void FewerMovesWinAndATieGoesToTheFirstToFinish(int theirMoves, bool theyFinishedFirst, string result)
    {
        Round();
        // When the opponent finished first their count and countdown arrive before the player's
        // swipes; otherwise afterwards.
        if (theyFinishedFirst) Play.Do("net rpc SendMovenum " + theirMoves, "net rpc StartCountDown", "wait 1.5");
        Play.Do("swipe BALL down", "swipe BALL2 down");
        if (!theyFinishedFirst) Play.Do("net rpc SendMovenum " + theirMoves);
        Assert.True(Play.Open("popupresult"));
        Assert.Equal(result, Play.Shown("text resulttxt"));
        // The result word is also the preference key that gets incremented.
        Assert.Equal(1, Play.Pref(result));
        // Escape from the result adds no loss: LOSE stays 1 after a loss and 0 after a win.
        Play.Do("key escape");
        Assert.Equal(result == "LOSE" ? 1 : 0, Play.Pref("LOSE"));
    }

    [Fact]
    public void SixtySecondsAfterTheOpponentFinishedTheRoundIsLostByTimeOut()
    {
        Round();
        // The timer started by the opponent runs 60 seconds: no result at 60, but by 62 the time
        // is over, TimeOut is sent and the round is lost.
        Play.Do("net rpc SendMovenum 5", "net rpc StartCountDown", "wait 60");
        Assert.False(Play.Open("popupresult"));
        Play.Do("wait 2");
        Assert.Equal("Time Over", Play.Shown("text timertxt"));
        Assert.Contains("TimeOut()", Play.Sent);
        Assert.Equal("LOSE", Play.Shown("text resulttxt"));

        Round();
        // Receiving TimeOut after finishing counts as a win.
        Play.Do("swipe BALL down", "swipe BALL2 down", "net rpc TimeOut");
        Assert.Equal("WIN", Play.Shown("text resulttxt"));
        Assert.Equal(1, Play.Pref("WIN"));
    }

    [Fact]
    public void ARematchStartsANewRoundWhenBothAgreeAndARejectEndsTheMatch()
    {
        Round();
        // Requesting a rematch sends True and waits; once the opponent agrees, the same layout is
        // rebuilt and starts after 8 seconds.
        Play.Do("swipe BALL down", "swipe BALL2 down", "net rpc SendMovenum 9", "press MapMult.RematchRequest");
        Assert.Contains("RematchMessage(True)", Play.Sent);
        Assert.True(Play.Open("popupwait"));
        Play.Do("net rpc RematchMessage true", "wait 8");
        Assert.True(Map.isStart);
        Assert.Equal("0,13", Play.Shown("BALL"));
        Assert.Equal("0,11 2,2", Play.Shown("stars"));

        // When the opponent asks first, popuprematch opens and approving restarts the round.
        Play.Do("swipe BALL down", "swipe BALL2 down", "net rpc SendMovenum 9", "net rpc RematchMessage true");
        Assert.True(Play.Open("popuprematch"));
        Play.Do("press MapMult.RematchApprove", "wait 8");
        Assert.True(Map.isStart);

        // Rejecting sends False and ends the match at the menu.
        Play.Do("press MapMult.RematchReject");
        Assert.Contains("RematchMessage(False)", Play.Sent);
        Assert.Equal("MenuScene", Play.Scene);
    }

    [Fact]
    public void LeavingMidRoundIsAWinForTheOneLeftAndEscapeIsALoss()
    {
        Round();
        // The opponent leaving mid-round is a win, and the menu loads 3 seconds later.
        Play.Do("net leave");
        Assert.Equal("Player run away\\nYou Win", Play.Shown("text outtxt"));
        Play.Do("wait 3");
        Assert.Equal("MenuScene", Play.Scene);
        Assert.Equal(1, Play.Pref("WIN"));

        Round();
        // Escape mid-round is recorded as a loss.
        Play.Do("key escape");
        Assert.Equal("MenuScene", Play.Scene);
        Assert.Equal(1, Play.Pref("LOSE"));

        Round();
        // Pausing disconnects from Photon, and resuming returns to the menu.
        Play.Do("pause");
        Assert.False(PhotonNetwork.connected);
        Play.Do("resume");
        Assert.Equal("MenuScene", Play.Scene);
    }

    [Fact]
    public void TheModeOneBallSlidesToTheWallAndSendsItsCount()
    {
        // In mode 1 BALL slides from 0,13 down to 0,11; the count text and CountUp carry that
        // single move.
        Round("Multmode1");
        Assert.Equal("MultiScene", Play.Scene);
        Play.Do("swipe BALL down");
        Assert.Equal("0,11", Play.Shown("BALL"));
        Assert.Equal("1", Play.Shown("text count"));
        Assert.Contains("CountUp(1)", Play.Sent);
    }
}
