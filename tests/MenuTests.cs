using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstLaunchGoesToTheTutorial()
    {
        Play.Launch();
        Assert.Equal("TutorialScene", Play.Scene);
    }
}
