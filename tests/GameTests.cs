/*
 * Drives the game through Host.Run and Host.Screen as a player would, asserting on the printed
 * screen lines and on the scripts' static counters. The constructor runs before each test and
 * resets every piece of shared state: the registered scenes, the prefs file, score, chance, level
 * and Ndog's random source. Pick replaces that random source, so each test chooses which monster
 * an egg reveals. The bonus-level tests read GameController's cell arrays to find matching pairs
 * and then click them by cell name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the scripts' statics, the stand-in's scene and the prefs file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>Picks the given index of Ndog's monster list (or the last, where it is shorter).</summary>
    class Pick : Random
    {
        public int Index;
        /// <summary>
        /// The lower bound is ignored and Index is clipped to maxValue minus one, so an Index of 6
        /// with a maxValue of 5 returns 4. Only the two-argument overload is replaced.
        /// </summary>
        public override int Next(int minValue, int maxValue) => Math.Min(Index, maxValue - 1);
    }

    readonly Pick pick = new Pick();

    public GameTests()
    {
        // Registering again is harmless, because the indexer assignment overwrites each scene.
        Host.Register();
        // File.Delete does not throw when the file is absent, so each test starts with no saved
        // highscore.
        File.Delete(PlayerPrefs.File);
        ScoreManager.score = 0;
        ChanceManager.chance = 8;
        LevelManager.level = 1;
        Ndog.rnd = pick;
    }

    static string Run(params string[] commands)
    {
        foreach (var command in commands)
            Host.Run(command);
        return Host.Screen();
    }

    /// <summary>
    /// A two-space prefix and a trailing line break anchor each expected line, so "Loading: 20%"
    /// cannot match just the start of a longer line.
    /// </summary>
    static void Shows(string screen, params string[] lines)
    {
        foreach (var line in lines)
            Assert.Contains("  " + line + "\n", screen + "\n");
    }

    /// <summary>
    /// Screen lists only active objects, so a single name here means exactly one page is visible.
    /// </summary>
    static string Pages(string screen) =>
        string.Join(",", screen.Split('\n').Where(l => l.StartsWith("  Page")).Select(l => l.Trim().Split(':')[0]));

    [Fact]
    public void SplashFillsAndOpensHomeAfterThreeSeconds()
    {
        Player.Load("SplashScene");
        // "wait 1" is ten frames, so the fill reads 20% then. The next steps pin the move to
        // HomeScene between 2.9 s and 3.0 s in total.
        Shows(Run("wait 1"), "Loading: 20%");
        Assert.StartsWith("[SplashScene]", Run("wait 1.9"));
        Assert.StartsWith("[HomeScene]", Run("wait 0.1"));
    }

    [Fact]
    public void HomeButtonsOpenTheirScenesAndPlayResetsTheCounters()
    {
        Player.Load("HomeScene");
        Assert.StartsWith("[HTPScene]", Run("click HowToPlay"));
        Assert.StartsWith("[HomeScene]", Run("click Back"));
        Assert.StartsWith("[CreditScene]", Run("click AboutDev"));
        Assert.StartsWith("[HomeScene]", Run("click Back"));
        // The counters are set away from their defaults first, so the expected 0, 8 and 1 prove
        // that Play itself resets them.
        ScoreManager.score = 50;
        ChanceManager.chance = 2;
        LevelManager.level = 4;
        var screen = Run("click Play");
        Assert.StartsWith("[Level1_5]", screen);
        Shows(screen, "Score: Score : 0 Poin", "Chances: Chances : 8", "Level: Level : 1");
    }

    [Fact]
    public void PagerShowsOnePageAndStopsAtItsEnds()
    {
        Player.Load("HTPScene");
        Assert.Equal("Page1", Pages(Run("click Previous")));
        for (int page = 2; page <= 5; page++)
            Assert.Equal("Page" + page, Pages(Run("click Next")));
        Assert.Equal("Page5", Pages(Run("click Next")));
        Assert.Equal("Page1", Pages(Run("click Previous", "click Previous", "click Previous", "click Previous")));
        var screen = Run("click Previous");
        Assert.Equal("Page1", Pages(screen));
        // An unknown command leaves the screen unchanged.
        Assert.Equal(screen, Run("turn page"));
    }

    [Fact]
    public void EachMonsterKindChangesScoreAndChances()
    {
        Player.Load("Level1_5");
        // An Index of 6 is clipped to the last entry. Egg1 shows Monster4 with score 5 and chances
        // 8 to 7, and Egg2 shows Monster5 with chances 7 to 9.
        pick.Index = 6;
        var screen = Run("click Egg1");
        Shows(screen, "Score: Score = 5 Point", "Chances: Chances : 7", "button Egg1 Monster4 (off)");
        screen = Run("click Egg2");
        Shows(screen, "Score: Score = 5 Point", "Chances: Chances : 9", "button Egg2 Monster5 (off)");
        pick.Index = 3;
        screen = Run("click Egg3");
        Shows(screen, "Score: Score = 5 Point", "Chances: Chances : 8", "button Egg3 Monster1 (off)");
        pick.Index = 0;
        screen = Run("click Egg4");
        Shows(screen, "Score: Score = 15 Point", "Chances: Chances : 8", "button Egg4 Monster0 (off)");
        // An egg that is already open is refused by Run, so the screen stays the same.
        Assert.Equal(screen, Run("click Egg4"));
    }

    [Fact]
    public void ThreeTrueMonstersFinishARound()
    {
        Player.Load("Level1_5");
        pick.Index = 3;
        Run("click Egg1");
        pick.Index = 0;
        // The Monster1 egg leaves the score as it was, and each of the three Monster0 eggs adds
        // 10, giving 30. The third completes the round, so the level becomes 2, the chances become
        // 10 and every egg is clickable again.
        var screen = Run("click Egg2", "click Egg3", "click Egg4");
        Shows(screen, "Score: Score = 30 Point", "Chances: Chances : 10", "Level: Level : 2");
        Assert.DoesNotContain("(off)", screen);
    }

    [Fact]
    public void FiveRoundsOpenTheBonusLevelWithAHundredMore()
    {
        Player.Load("Level1_5");
        // Index stays 0 throughout, so each click reveals entry 0. Four rounds stay in Level1_5,
        // and the fifth moves on with 5 × 30 + 100 points.
        for (int round = 1; round <= 4; round++)
            Run("click Egg1", "click Egg2", "click Egg3");
        Assert.StartsWith("[Level1_5]", Host.Screen());
        Assert.StartsWith("[LevelBonus]", Run("click Egg1", "click Egg2", "click Egg3"));
        Assert.Equal(5 * 30 + 100, ScoreManager.score);
    }

    [Fact]
    public void AtZeroChancesTheGameIsOverAndEndShowsTheScore()
    {
        // The chances are set before Load, and each of the two eggs costs one, as in the earlier
        // test. The second egg reaches zero and opens the panel, and EndText then shows the 5
        // points from the first egg.
        ChanceManager.chance = 2;
        Player.Load("Level1_5");
        pick.Index = 6;
        Assert.DoesNotContain("button End", Run("click Egg1"));
        pick.Index = 3;
        Assert.Contains("button End", Run("click Egg2"));
        Shows(Run("click End"), "EndText: Score = 5 Point");
        Assert.StartsWith("[HomeScene]", Run("click Restart"));
    }

    static GameController Bonus()
    {
        // Through Level1_5 first, as the game goes, so that ScoreManager.instance is set.
        Player.Load("Level1_5");
        Player.Load("LevelBonus");
        // Single fails the test unless the scene holds exactly one GameController.
        return Player.Objects.Select(o => o.GetComponent<GameController>()).Single(g => g != null);
    }

    /// <summary>
    /// The cell buttons are named 0 to 11, and a cell's sprite is found through RandomCellValue
    /// into PickedSprite.
    /// </summary>
    static string SpriteOf(GameController game, int cell) => game.PickedSprite[game.RandomCellValue[cell]].name;

    /// <summary>
    /// Single also checks that each sprite appears on exactly two of the twelve cells.
    /// </summary>
    static int Partner(GameController game, int cell) =>
        Enumerable.Range(0, 12).Single(c => c != cell && SpriteOf(game, c) == SpriteOf(game, cell));

    [Fact]
    public void PairsStayMismatchesTurnBackAndMatchesAddTime()
    {
        var game = Bonus();
        int other = Enumerable.Range(1, 11).First(c => SpriteOf(game, c) != SpriteOf(game, 0));
        var screen = Run("click 0");
        Shows(screen, $"button 0 {SpriteOf(game, 0)} (off)");
        Assert.Equal(screen, Run("click 0"));
        // By 0.3 s after the first click, both mismatched cells still show their sprites, and by
        // 0.4 s both have turned back to CellBg.
        Shows(Run($"click {other}", "wait 0.2"), $"button {other} {SpriteOf(game, other)} (off)");
        Shows(Run("wait 0.1"), "button 0 CellBg", $"button {other} CellBg");
        int partner = Partner(game, 0);
        screen = Run("click 0", $"click {partner}", "wait 0.5");
        // About 1.2 s has passed in this test, yet the timer reads 19, which is more than the 15 s
        // that the lose test allows, so the match added time.
        Shows(screen, $"button 0 {SpriteOf(game, 0)} (off)", $"button {partner} {SpriteOf(game, 0)} (off)", "Timer: Time:19");
    }

    [Fact]
    public void AllPairsGoBackToTheEggsWithAHundredMore()
    {
        var game = Bonus();
        // Each pair is clicked once, from its lower cell, with 0.4 s between pairs.
        foreach (int cell in Enumerable.Range(0, 12).Where(c => Partner(game, c) > c))
            Run($"click {cell}", $"click {Partner(game, cell)}", "wait 0.4");
        Shows(Host.Screen(), "Score: Score : 100 Poin");
    }

    [Fact]
    public void TimeRunningOutShowsYouLose()
    {
        Bonus();
        // Nothing has run before this, so 149 frames stay short of the limit and two more frames
        // pass it.
        Assert.DoesNotContain("You Lose", Run("wait 14.9"));
        Shows(Run("wait 0.2"), "Timer: Time:0", "Message: You Lose");
        Assert.StartsWith("[HomeScene]", Run("click Restart"));
    }

    [Fact]
    public void PointsScoredReachTheSavedHighScoreShownAtHome()
    {
        Player.Load("Level1_5");
        Run("click Egg1", "click Egg2", "click Egg3");
        // The 30 points of a finished round are saved as the highscore at once.
        Assert.Equal(30, PlayerPrefs.GetInt("highscore"));
        Player.Load("HomeScene");
        Shows(Host.Screen(), "HighScore: HighScore = 30");
        // A lower score in a new game keeps the best one.
        Run("click Play", "click Egg1");
        // A single egg scores less than 30, so the saved value stays the same.
        Assert.Equal(30, PlayerPrefs.GetInt("highscore"));
    }
}
