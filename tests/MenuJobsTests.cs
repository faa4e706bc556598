/*
 * Runs the game through PlayerRun with scripted commands (seed, click, swipe, drag, wait, screen,
 * pause) and checks the printed output for the menu-side jobs. A screen dump is a list of lines,
 * each a node path followed by attributes such as text, color, alpha and pos, and the stubs add
 * [audio], [url], [ads] and [leaderboard] lines. The static helpers find lines by prefix or path
 * ending and pull values out of them, and each test builds its own save folder, often with a board
 * written by WriteGame.
 */
using System;
using System.Linq;
using Xunit;

public class MenuJobsTests
{
    const string Play = "click play_game", Up = "swipe 0 200", Down = "swipe 0 -200";
    /// <summary>
    /// Menu items are picked by how far the drag on the left handle goes down, 150 units a step:
    /// Home at 150, Restart 300, Music 450, Sound 600, Tools 750.
    /// </summary>
    const string Home = "drag PlayFuncView/left 0 -150", Restart = "drag PlayFuncView/left 0 -300",
        Music = "drag PlayFuncView/left 0 -450", Sound = "drag PlayFuncView/left 0 -600", Tools = "drag PlayFuncView/left 0 -750";

    static string[] Lines(string output, string prefix)
    {
        return output.Split('\n').Where(l => l.StartsWith(prefix)).ToArray();
    }

    static string Line(string[] screen, string path)
    {
        // Compares only the first space-separated token, the node path, and matches by its ending,
        // so a short tail such as toolbar/score finds the full path; null when no line matches,
        // which the tests use to assert that a node is gone.
        return screen.FirstOrDefault(l => l.Split(' ')[0].EndsWith(path));
    }

    static string Text(string[] screen, string path)
    {
        string line = Line(screen, path);
        // Takes what lies between text=" and the next quote; null when no line matches, and a
        // matching line without a text attribute throws.
        return line?.Split("text=\"")[1].Split('"')[0];
    }

    static string[] Nodes(string[] screen)
    {
        // Keeps the board's node lines plus the head only while it is drawn white at full alpha; a
        // head in any other colour or alpha is left out.
        return screen.Where(l => l.StartsWith("HexGrid/HexCell/HexNode ") || l.StartsWith("HexGrid/HexCell/head color=#FFFFFF alpha=1.00")).ToArray();
    }

    // The colour strip's four newest nodes: last colour and the queue.
    static string[] Queue(string[] screen)
    {
        return screen.Where(l => l.StartsWith("GUI/GameplayView/toolbar/colors/ColorNode")).TakeLast(4).ToArray();
    }

    // A saved board one move from game over: all red but (3,4); the head (3,3) moves up with yellow.
    static string NearEnd(int score, Action<GameGlobalData> change = null)
    {
        // The change goes to GuidedSave, so a test can alter the global data, as the leaderboard
        // job does with the high score.
        string save = PlayerRun.GuidedSave(change);
        string[] rows = Enumerable.Repeat("RRRRRRR", 7).ToArray();
        // Row 4 keeps its only gap at column 3, the cell the upward move fills, after which no
        // empty cell is left on the board.
        rows[4] = "RRR.RRR";
        PlayerRun.WriteGame(save, rows, 3, 3, "YBG", 'R', b => b.score = score);
        return save;
    }

    static void AssertFreshGame(string[] screen)
    {
        // A fresh game shows score 0 and exactly two node lines, head first, both at the board's
        // centre pos (0.00, 6.83).
        Assert.Equal("· 0 ·", Text(screen, "toolbar/score"));
        Assert.Equal(new[] { "head", "HexNode" }, Nodes(screen).Select(l => l.Split(' ')[0].Split('/')[2]));
        Assert.All(Nodes(screen), l => Assert.EndsWith("pos=(0.00, 6.83)", l));
    }

    // Job 10: replay from the scoreboard after a game over starts a new game.
    [Fact]
    public void ReplayAfterGameOverStartsNewGame()
    {
        string output = PlayerRun.Run(NearEnd(30), "seed 1", Play, "wait 1", Up, "wait 3", "screen", "click replay", "wait 1", "screen");
        string[] over = PlayerRun.Screen(output, 0), game = PlayerRun.Screen(output, 1);
        Assert.Equal("30", Text(over, "ScoreBoardView/current_score"));
        Assert.NotNull(Line(over, "ScoreBoardView/replay"));
        Assert.Null(Line(game, "ScoreBoardView/replay"));
        Assert.NotNull(Line(game, "GUI/GameplayView"));
        AssertFreshGame(game);
        // Both the first Play and the replay are expected to print the startgame sound.
        Assert.Equal(2, Lines(output, "[audio] startgame").Length);
    }

    // Job 11: the function menu's Restart, Music, Sound, Tools and Home.
    [Fact]
    public void FunctionMenuOptions()
    {
        string output = PlayerRun.Run(PlayerRun.GuidedSave(), "seed 1", Play, "wait 1", Up, "wait 1", Music, Music, Sound, Restart, "wait 1", "screen",
            Tools, "wait 1", "screen", Home, "wait 1", "screen");
        string[] restarted = PlayerRun.Screen(output, 0), tools = PlayerRun.Screen(output, 1), home = PlayerRun.Screen(output, 2);
        Assert.Equal(2, Lines(output, "[audio] the_night_sky (loop)").Length);
        // Sound is already off when Restart runs, so only the first Play's startgame line is
        // expected.
        Assert.Single(Lines(output, "[audio] startgame"));
        AssertFreshGame(restarted);
        Assert.NotNull(Line(restarted, "PlayFuncView/left/Image"));
        Assert.NotNull(Line(tools, "PlayFuncView/left"));
        Assert.Null(Line(tools, "PlayFuncView/left/Image"));
        Assert.Null(Line(tools, "PlayFuncView/right/Image"));
        Assert.NotNull(Line(home, "MainView/play_game"));
        Assert.Null(Line(home, "GUI/GameplayView"));
        Assert.Null(Line(home, "PlayFuncView/left"));
        // Home leaves no node lines of the board behind, and the labels show the two Music toggles
        // cancelling out and Sound still off.
        Assert.Empty(Nodes(home));
        Assert.Equal("Music On", Text(home, "SettingsView/music/Text"));
        Assert.Equal("Sound Off", Text(home, "SettingsView/effect/Text"));
    }

    // Job 12: the six settings buttons switch settings and labels, and a new start keeps them.
    [Fact]
    public void SettingsSwitchAndPersist()
    {
        // NewSave rather than GuidedSave: the second run checks that the guide setting, turned off
        // here, keeps the tip away.
        string save = PlayerRun.NewSave();
        string first = PlayerRun.Run(save, "screen", "click SettingsView/effect", "click SettingsView/music", "click SettingsView/language",
            "click SettingsView/guide", "click SettingsView/night_mode", "click SettingsView/save_game", "screen");
        string[] before = PlayerRun.Screen(first, 0), after = PlayerRun.Screen(first, 1);
        // Effect is clicked first, and one click sound is expected across all six clicks.
        Assert.Single(Lines(first, "[audio] click"));
        Assert.Equal(new[] { "音乐 关", "音效 关", "语言 中文", "新手引导 关", "夜间模式 开", "自动存档 关" },
            new[] { "music", "effect", "language", "guide", "night_mode", "save_game" }.Select(b => Text(after, "SettingsView/" + b + "/Text")));
        Assert.Equal("Play", Text(before, "play_game/Text"));
        Assert.Equal("开始", Text(after, "play_game/Text"));
        Assert.Equal("你好，我们是这个游戏的两位开发者，祝你玩得开心！", Text(after, "DeveloperView/say"));
        Assert.Equal("得分", Text(after, "ScoreBoardView/score_title"));
        // Night mode must change the seven characters after color=, the # and its six hex digits,
        // on each of these nodes.
        foreach (string path in new[] { "GUI/BackgroundView", "DeveloperView/say", "MainView/circle", "SettingsView/language/icon", "ScoreBoardView/score_title", "PageNumberNode" })
            Assert.NotEqual(Line(before, path).Split("color=")[1].Substring(0, 7), Line(after, path).Split("color=")[1].Substring(0, 7));
        Assert.Contains("color=#141414", Line(after, "GUI/BackgroundView"));

        string second = PlayerRun.Run(save, "screen", Play, "wait 2", "screen");
        // Page lines are compared up to their alpha, and Halo lines are left out, so only paths,
        // texts and colours must match.
        Func<string[], string[]> pages = s => s.Where(l => l.StartsWith("GUI/PageView/") && !l.Contains("Halo")).Select(l => l.Split(" alpha=")[0]).ToArray();
        Assert.Equal(pages(after), pages(PlayerRun.Screen(second, 0)));
        Assert.Equal(Line(after, "GUI/BackgroundView"), Line(PlayerRun.Screen(second, 0), "GUI/BackgroundView"));
        // Music and effects were both turned off in the first run, so the second prints no audio
        // at all.
        Assert.Empty(Lines(second, "[audio]"));
        Assert.Null(Line(PlayerRun.Screen(second, 1), "GuideView/tip"));
    }

    // Job 13: auto-save keeps the game through Home and pause; with it off, Play starts afresh.
    [Fact]
    public void SavedGameResumes()
    {
        string save = PlayerRun.GuidedSave();
        PlayerRun.WriteGame(save, new[] { "BBGG...", ".......", "..Y....", "...R...", ".......", "Y......", "......." }, 3, 3, "GBY", 'R',
            b => { b.score = 77; b.move = 12; });
        string a = PlayerRun.Run(save, "seed 1", Play, "wait 1", Up, "wait 1", "screen", Home);
        string b = PlayerRun.Run(save, "seed 2", Play, "wait 1", "screen", "swipe 173 100", "wait 1", "screen", "pause");
        string c = PlayerRun.Run(save, "seed 3", "click SettingsView/save_game", Play, "wait 1", "screen", Home, Play, "wait 1", "screen");
        string[] left = PlayerRun.Screen(a), resumed = PlayerRun.Screen(b, 0), paused = PlayerRun.Screen(b, 1), resumed2 = PlayerRun.Screen(c, 0);
        // Seven coloured cells in the written rows plus one from the Up move give eight HexNode
        // lines, and the head line makes nine.
        Assert.Equal(9, Nodes(left).Length);
        Assert.Equal(Nodes(left), Nodes(resumed));
        Assert.Equal("· 77 ·", Text(resumed, "toolbar/score"));
        Assert.Equal(Queue(left), Queue(resumed));
        Assert.Equal(10, Nodes(paused).Length);
        Assert.Equal(Nodes(paused), Nodes(resumed2));
        Assert.Equal("· 77 ·", Text(resumed2, "toolbar/score"));
        Assert.Equal(Queue(paused), Queue(resumed2));
        AssertFreshGame(PlayerRun.Screen(c, 1));
    }

    // Job 14: the tutorial's slide and undo tips; the undo ends it; Settings' Guide turns it on again; a game over takes the tip away.
    [Fact]
    public void TutorialTipsAndGuideSetting()
    {
        string save = PlayerRun.NewSave();
        string[] rows = Enumerable.Repeat(".......", 7).ToArray();
        rows[3] = "...R...";
        PlayerRun.WriteGame(save, rows, 3, 3, "BGY", 'R', b => b.undo = true);
        // A single red head in the centre: Up makes a move for the first tip, and Down, back onto
        // the old head, is expected to undo it.
        string first = PlayerRun.Run(save, "seed 1", Play, "wait 2", "screen", Up, "wait 2", "screen", Down, "wait 1", "screen");
        Assert.Equal("Swipe to move the snake.", Text(PlayerRun.Screen(first, 0), "GuideView/tip/Text"));
        Assert.Equal("Swipe back to undo a move.", Text(PlayerRun.Screen(first, 1), "GuideView/tip/Text"));
        Assert.Single(Lines(first, "[audio] undo"));
        Assert.Null(Line(PlayerRun.Screen(first, 2), "GuideView/tip"));

        string later = PlayerRun.Run(save, "seed 1", Play, "wait 2", "screen", Home, "click SettingsView/guide", Play, "wait 2", "screen");
        Assert.Null(Line(PlayerRun.Screen(later, 0), "GuideView/tip"));
        Assert.Equal("Swipe to move the snake.", Text(PlayerRun.Screen(later, 1), "GuideView/tip/Text"));

        string ended = PlayerRun.NewSave();
        PlayerRun.WriteGame(ended, new[] { ".B.....", "R......", ".......", ".......", ".......", ".......", "......." }, 0, 1, "GYB", 'R');
        string[] over = PlayerRun.Screen(PlayerRun.Run(ended, "seed 1", Play, "wait 2", Down, "wait 3", "screen"));
        Assert.NotNull(Line(over, "ScoreBoardView/replay"));
        Assert.Null(Line(over, "GuideView/tip"));
    }

    // Job 15: the developer page's buttons open their links.
    [Fact]
    public void DeveloperLinks()
    {
        string output = PlayerRun.Run(PlayerRun.NewSave(), "click twitter", "click sina", "click like");
        Assert.Equal(new[] { "[url] https://twitter.com/example_developer", "[url] http://www.weibo.com/u/0000000000", "[url] " + AppInformation.RateUrl },
            Lines(output, "[url]"));
    }

    // Job 16: the scoreboard's game-centre button reports the best score and shows the leaderboard.
    [Fact]
    public void LeaderboardReportsBestScore()
    {
        // The stored high score of 90 beats this game's 42, so 90 is the value reported to the
        // board.
        string output = PlayerRun.Run(NearEnd(42, g => g.play.high_score = 90), "seed 1", Play, "wait 1", Up, "wait 3", "click gamecenter");
        Assert.Equal(new[] { "[leaderboard] " + AppInformation.LeaderBoardID_HighScore + ": 90" }, Lines(output, "[leaderboard]"));
    }

    // Job 17: interstitial on the second game, incentivized on the third, banner while playing, Unity Ads every fourth replay.
    [Fact]
    public void AdsFollowGameCount()
    {
        var commands = new[] { "seed 1", Play, "wait 1", "screen", Restart, "screen", Restart, "screen" }.ToList();
        for (int i = 0; i < 8; i++) commands.AddRange(new[] { Home, Play, "wait 1", "screen" });
        string output = PlayerRun.Run(PlayerRun.GuidedSave(g => g.setting.is_auto_save = false), commands.ToArray());
        // Output is cut at each == end marker into eleven pieces, one per screen and so one per
        // game; Substring(6) strips the "[ads] " prefix before the lines are joined.
        string[] games = output.Split("== end").Take(11).Select(s => string.Join(",", Lines(s, "[ads]").Select(l => l.Substring(6)))).ToArray();
        // From the second game on, the full-screen ad cycles interstitial, incentivized, none;
        // Unity Ads come on the fourth and eighth Play from Home (games seven and eleven), and
        // each Home hides the banner.
        Assert.Equal(new[] {
            "heyzap started,banner bottom", "interstitial,banner bottom", "incentivized,banner bottom",
            "banner hidden,banner bottom", "banner hidden,interstitial,banner bottom", "banner hidden,incentivized,banner bottom",
            "banner hidden,unity ads,banner bottom", "banner hidden,interstitial,banner bottom", "banner hidden,incentivized,banner bottom",
            "banner hidden,banner bottom", "banner hidden,unity ads,interstitial,banner bottom" }, games);
    }
}
