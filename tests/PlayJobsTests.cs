/*
 * Checks play through PlayerRun runs and their screen dumps: the start page, page swipes, a new
 * game, moves in six directions, matching and scoring, sub cells, skip, undo and game over. Board
 * turns a dump back into seven rows of seven letters, one per cell from its first node's colour
 * and lowercase where the cell's background shows, together with the head's x and y. Strip, Text
 * and LitDot read the colour strip, a label and the lit page dot. Saved reloads the save folder
 * after a run so a test can check the stored score board and nodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayJobsTests
{
    /// <summary>
    /// The diagonal swipes are 200 units long at 30 degrees from the horizontal: 173 ≈ 200 × cos
    /// 30° across and 100 = 200 × sin 30° up or down.
    /// </summary>
    const string Up = "swipe 0 200", Down = "swipe 0 -200", UpRight = "swipe 173 100", DownRight = "swipe 173 -100",
        DownLeft = "swipe -173 -100", UpLeft = "swipe -173 100";

    static string Play(string save, params string[] commands)
    {
        // Every play test runs with seed 1, taps Play and waits 1.5 seconds before its own
        // commands.
        return PlayerRun.Run(save, new[] { "seed 1", "click play_game", "wait 1.5" }.Concat(commands).ToArray());
    }

    static char Colour(string line)
    {
        // Each colour in the table takes seven characters with its space, so the index of the six
        // hex digits divided by 7 gives 0 to 3 for R, B, G, Y; 19A15F sits at 14, giving 2 and so
        // G.
        return "RBGY"["FF4421 0F8BFF 19A15F FFC702".IndexOf(line.Split('#')[1].Substring(0, 6)) / 7];
    }

    static float Alpha(string line)
    {
        // Invariant culture so that the decimal point parses the same on any locale.
        return float.Parse(line.Split("alpha=")[1].Split(' ')[0], CultureInfo.InvariantCulture);
    }

    static List<List<string>> Cells(string[] screen)
    {
        var cells = new List<List<string>>();
        foreach (string line in screen)
            if (line == "HexGrid/HexCell") cells.Add(new List<string>());
            else if (line.StartsWith("HexGrid/HexCell/")) cells[^1].Add(line);
        return cells;
    }

    static List<string> Nodes(List<string> cell)
    {
        return cell.Where(l => l.StartsWith("HexGrid/HexCell/HexNode ")).ToList();
    }

    static (string[] rows, int x, int y) Board(string[] screen)
    {
        var cells = Cells(screen);
        // The dump must hold 49 cells, read as seven rows of seven.
        Assert.Equal(49, cells.Count);
        var chars = cells.Select(c =>
        {
            var nodes = Nodes(c);
            if (nodes.Count == 0) return '.';
            // A background above 0.05 alpha makes the letter lowercase; SubCells relies on this to
            // find the cell with a sub item.
            bool empty = Alpha(c.First(l => l.StartsWith("HexGrid/HexCell/bg "))) > 0.05f;
            return empty ? char.ToLower(Colour(nodes[0])) : Colour(nodes[0]);
        }).ToArray();
        int head = cells.FindIndex(c => c.Any(l => l.StartsWith("HexGrid/HexCell/head color=#FFFFFF alpha=1.00")));
        // The head's cell index gives x = index % 7 and y = index / 7; index 31 gives (3, 4).
        return (Enumerable.Range(0, 7).Select(y => new string(chars, y * 7, 7)).ToArray(), head % 7, head / 7);
    }

    static string Strip(string[] screen)
    {
        return new string(screen.Where(l => l.StartsWith("GUI/GameplayView/toolbar/colors/ColorNode ")).Select(Colour).ToArray());
    }

    static string Text(string[] screen, string path)
    {
        // Single throws unless exactly one line starts with the full path followed by text=, so
        // the path here must be complete.
        return screen.Single(l => l.StartsWith(path + " text=")).Split('"')[1];
    }

    static int LitDot(string[] screen)
    {
        // Index of the dot at full alpha, or -1 if none; the tests expect 2 on the main page, 3 on
        // the scoreboard and 1 on settings.
        return screen.Where(l => l.StartsWith("GUI/PageView/PageNumberView/PageNumberNode ")).ToList().FindIndex(l => Alpha(l) == 1f);
    }

    static HexSnakePlayData Saved(string save)
    {
        Application.persistentDataPath = save;
        // Clearing the cache first makes Get return what this Load read, not data left from an
        // earlier run in the same process.
        GameCacheData.Set(null);
        GameCacheData.Load();
        return GameCacheData.Get().gameplay_data;
    }

    // Start: main page with Play, the four pages built, the music and the ads.
    [Fact]
    public void Start()
    {
        string output = PlayerRun.Run(PlayerRun.NewSave(), "wait 0.5", "screen");
        string[] screen = PlayerRun.Screen(output);
        Assert.Contains("[audio] the_night_sky (loop)", output);
        Assert.Contains("[ads] heyzap started", output);
        Assert.Equal("Play", Text(screen, "GUI/PageView/MainView/play_game/Text"));
        Assert.Equal(2, LitDot(screen));
        foreach (string label in new[] { "music:Music On", "effect:Sound On", "guide:Guide On", "language:Language English", "night_mode:Night Mode Off", "save_game:Auto Save On" })
            Assert.Equal(label.Split(':')[1], Text(screen, "GUI/PageView/SettingsView/" + label.Split(':')[0] + "/Text"));
        Assert.StartsWith("Hello", Text(screen, "GUI/PageView/DeveloperView/say"));
        Assert.Equal("Score", Text(screen, "GUI/PageView/ScoreBoardView/score_title"));
        Assert.Equal("Best 0", Text(screen, "GUI/PageView/ScoreBoardView/high_score"));
        Assert.Equal("Steps 0", Text(screen, "GUI/PageView/ScoreBoardView/step"));
    }

    // Page swipes: left from main to the scoreboard, right twice to the settings.
    [Fact]
    public void PageSwipes()
    {
        // A leftward drag of 800 goes from main to the scoreboard; two rightward drags go back
        // through main to settings.
        string output = PlayerRun.Run(PlayerRun.NewSave(), "wait 0.5", "drag PageView -800 0", "wait 1", "screen",
            "drag PageView 800 0", "wait 1", "drag PageView 800 0", "wait 1", "screen");
        string[] score = PlayerRun.Screen(output, 0), settings = PlayerRun.Screen(output, 1);
        Assert.Equal(3, LitDot(score));
        Assert.Contains("GUI/PageView/ScoreBoardView/score_title text=\"Score\" color=#323232 alpha=1.00", score);
        Assert.DoesNotContain(score, l => l.StartsWith("GUI/PageView/MainView/play_game/Text") && Alpha(l) > 0);
        Assert.Equal(1, LitDot(settings));
        Assert.Contains("GUI/PageView/SettingsView/music/Text text=\"Music On\" color=#FFFFFF alpha=1.00", settings);
        Assert.DoesNotContain(settings, l => l.StartsWith("GUI/PageView/ScoreBoardView/score_title") && Alpha(l) > 0);
    }

    // Play: a fresh board with one head at the centre, score 0, the strip with the head's and the queued colours;
    // a second tap during the flash starts nothing.
    [Fact]
    public void PlayNewGame()
    {
        string output = PlayerRun.Run(PlayerRun.NewSave(), "seed 1", "click play_game", "wait 0.15", "click play_game", "wait 2", "screen", Up, "wait 1", "screen");
        Assert.Single(output.Split('\n'), l => l == "[audio] startgame");
        // The first game of a run shows no interstitial.
        Assert.DoesNotContain("[ads] interstitial", output);
        string[] screen = PlayerRun.Screen(output, 0);
        Assert.Equal("· 0 ·", Text(screen, "GUI/GameplayView/toolbar/score"));
        Assert.DoesNotContain(screen, l => l.StartsWith("GUI/PageView"));
        var nodes = screen.Where(l => l.StartsWith("HexGrid/HexCell/HexNode ")).ToList();
        Assert.Single(nodes);
        Assert.EndsWith("alpha=1.00 pos=(0.00, 6.83)", nodes[0]);
        Assert.Contains("HexGrid/HexCell/head color=#FFFFFF alpha=1.00 pos=(0.00, 6.83)", screen);
        string strip = Strip(screen);
        Assert.Equal(4, strip.Length);
        Assert.Equal(Colour(nodes[0]), strip[0]);
        var after = Board(PlayerRun.Screen(output, 1));
        Assert.Equal((3, 4), (after.x, after.y));
        // With four strip colours strip[^3] is strip[1], the first queued colour, which the Up
        // move lays on (3, 4).
        Assert.Equal(strip[^3], after.rows[4][3]);
    }

    // Moves: six directions on both column parities; the board's edge and the trail stop a move.
    [Fact]
    public void Moves()
    {
        string save = PlayerRun.GuidedSave();
        PlayerRun.WriteGame(save, new[] { ".......", ".......", ".......", "...R...", ".......", ".......", "......." }, 3, 3, "BGYRBGYRBGY", 'R');
        // Twelve swipes, yet the expected board holds eleven nodes, the start cell and ten placed
        // colours, so two swipes are expected to be stopped.
        string output = Play(save, Up, UpRight, UpRight, DownRight, DownRight, Down, DownLeft, DownLeft, UpLeft, Down, UpLeft, UpLeft,
            "wait 1", "screen");
        var board = Board(PlayerRun.Screen(output));
        Assert.Equal(new[] { ".......", ".......", "...BR..", "..GRYG.", "...B..B", "....GYR", "......." }, board.rows);
        Assert.Equal((2, 3), (board.x, board.y));
    }

    // Matching: four cells clear for 4 points; a five-match right after adds scoreMaker(5) + half the last award.
    [Fact]
    public void Matching()
    {
        string save = PlayerRun.GuidedSave();
        PlayerRun.WriteGame(save, new[] { ".......", ".......", ".....G.", "...YGG.", ".....G.", "..RRR..", "......." }, 3, 3, "RGB", 'Y');
        string output = Play(save, Up, "wait 1", "screen", DownRight, "wait 1", "screen", "pause");
        var first = Board(PlayerRun.Screen(output, 0));
        Assert.Equal(new[] { ".......", ".......", ".....G.", "...YGG.", ".....G.", ".......", "......." }, first.rows);
        Assert.Equal((3, 4), (first.x, first.y));
        Assert.Equal("· 4 ·", Text(PlayerRun.Screen(output, 0), "GUI/GameplayView/toolbar/score"));
        var second = Board(PlayerRun.Screen(output, 1));
        Assert.Equal(new[] { ".......", ".......", ".......", "...Y...", ".......", ".......", "......." }, second.rows);
        Assert.Equal((4, 4), (second.x, second.y));
        // Score 14 is 4 from the first clear plus scoreMaker(5) plus half of 4, which makes
        // scoreMaker(5) 8.
        Assert.Equal("· 14 ·", Text(PlayerRun.Screen(output, 1), "GUI/GameplayView/toolbar/score"));
        var saved = Saved(save).score_board;
        Assert.Equal(14, saved.score);
        Assert.Equal(0.22f, saved.power, 3);
        // Two clears on consecutive moves give combo 2.
        Assert.Equal(2, saved.combo);
    }

    // Sub cells: at score 100 the 7th move puts a sub item on an empty cell and the 13th a super sub on a coloured one.
    [Fact]
    public void SubCells()
    {
        string save = PlayerRun.GuidedSave();
        PlayerRun.WriteGame(save, new[] { "B......", ".......", ".......", "...R...", ".......", ".......", "......." }, 3, 3, "GYB", 'R',
            s => { s.score = 100; s.sub_counter = 6; s.super_sub_counter = 12; });
        string output = Play(save, Up, "wait 1", "screen", UpRight, "wait 1", "screen", "pause");
        var first = PlayerRun.Screen(output, 0);
        var rows = string.Concat(Board(first).rows);
        int sub = rows.IndexOfAny("rbgy".ToCharArray());
        Assert.True(sub >= 0);
        Assert.Equal(1, rows.Count(char.IsLower));
        var super = Cells(first).Select(Nodes).Where(n => n.Count == 2).ToList();
        Assert.Single(super);
        Assert.NotEqual(Colour(super[0][0]), Colour(super[0][1]));
        var second = PlayerRun.Screen(output, 1);
        var after = string.Concat(Board(second).rows);
        // The cell's index in the joined rows is y * 7 + x, the same index the saved nodes use;
        // after one more move the sub cell is expected to hold its colour as a plain cell.
        Assert.Equal(char.ToUpper(rows[sub]), after[sub]);
        Assert.Equal(0, after.Count(char.IsLower));
        Assert.Single(Cells(second).Select(Nodes), n => n.Count == 2);
        var saved = Saved(save);
        Assert.Equal(HexCell.TypeTag.Color, saved.nodes[sub].type_tag);
        Assert.False(saved.nodes[sub].has_sub);
        Assert.Single(saved.nodes, n => n.has_sub && n.type_tag == HexCell.TypeTag.Color);
    }

    // Sub cells: none below 50 points; plain ones but no super sub below 100.
    [Fact]
    public void SubCellThresholds()
    {
        foreach (int points in new[] { 49, 99 })
        {
            string save = PlayerRun.GuidedSave();
            PlayerRun.WriteGame(save, new[] { "B......", ".......", ".......", "...R...", ".......", ".......", "......." }, 3, 3, "GYB", 'R',
                s => { s.score = points; s.sub_counter = 6; s.super_sub_counter = 12; });
            var screen = PlayerRun.Screen(Play(save, Up, "wait 1", "screen"));
            // 49 gives no sub cell; 99 gives one, and neither gives a two-node super sub cell.
            Assert.Equal(points < 50 ? 0 : 1, string.Concat(Board(screen).rows).Count(char.IsLower));
            Assert.DoesNotContain(Cells(screen).Select(Nodes), n => n.Count == 2);
        }
    }

    // Skip: a full power bar gives one skip; the skip button takes the next colour away.
    [Fact]
    public void Skip()
    {
        string save = PlayerRun.GuidedSave();
        PlayerRun.WriteGame(save, new[] { ".......", ".......", ".......", "...R...", ".......", "..BBB..", "......." }, 3, 3, "BGY", 'R',
            s => s.power = 0.95f);
        string output = Play(save, Up, "wait 1", "screen", "click skip", "wait 1", "screen", UpRight, "wait 1", "screen");
        var before = PlayerRun.Screen(output, 0);
        Assert.Equal("1", Text(before, "GUI/GameplayView/toolbar/skip/skip_counter"));
        Assert.Equal("RBGY", Strip(before).Substring(0, 4));
        var skipped = PlayerRun.Screen(output, 1);
        Assert.DoesNotContain(skipped, l => l.StartsWith("GUI/GameplayView/toolbar/skip"));
        string strip = Strip(skipped);
        // The skip takes G, the third strip entry, away and the entries after it close up; UpRight
        // then lays Y, the colour after the skipped one, on (4, 5).
        Assert.Equal("RBY" + Strip(before)[4], strip.Substring(0, 4));
        Assert.Equal(5, strip.Length);
        var after = Board(PlayerRun.Screen(output, 2));
        Assert.Equal((4, 5), (after.x, after.y));
        Assert.Equal('Y', after.rows[5][4]);
    }

    // Undo: from the 38th move on, moving back onto the previous head takes the move back; the next undo comes after 37.
    [Fact]
    public void Undo()
    {
        string save = PlayerRun.GuidedSave();
        PlayerRun.WriteGame(save, new[] { ".......", ".......", ".......", "...R...", ".......", ".......", "......." }, 3, 3, "BGY", 'R',
            s => { s.move = 37; s.undo_counter = 37; s.sub_counter = 2; s.super_sub_counter = 2; });
        string output = Play(save, Up, Up, "wait 1", "screen", Down, "wait 1", "screen", "pause");
        var moved = PlayerRun.Screen(output, 0);
        // Index 4 * 7 + 3 is cell (3, 4), the previous head, shown as a black head at alpha 0.30.
        Assert.Contains(Cells(moved)[4 * 7 + 3], l => l.StartsWith("HexGrid/HexCell/head color=#000000 alpha=0.30"));
        string strip = Strip(moved);
        var undone = PlayerRun.Screen(output, 1);
        var board = Board(undone);
        Assert.Equal(new[] { ".......", ".......", ".......", "...R...", "...B...", ".......", "......." }, board.rows);
        Assert.Equal((3, 4), (board.x, board.y));
        Assert.Equal(strip.Substring(0, 4), Strip(undone));
        Assert.Equal('G', Strip(undone)[^3]);
        var saved = Saved(save);
        // Maps the saved colour numbers to letters in the order R, B, G, Y that Colour uses.
        Assert.Equal(new[] { 'G', 'Y', strip[3] }, saved.color_prepare.Select(c => "RBGY"[(int)c]));
        var score = saved.score_board;
        Assert.False(score.undo);
        // move 38 is 37 plus two moves minus the undone one, and sub_counter 3 is likewise 2 + 2 −
        // 1; undo_mark keeps 37.
        Assert.Equal((0, 37, 38, 3), (score.undo_counter, score.undo_mark, score.move, score.sub_counter));
    }

    // Game over: no empty neighbour ends the game; the scoreboard shows a new record, then a lower score with the best.
    [Fact]
    public void GameOver()
    {
        string save = PlayerRun.GuidedSave(g => g.play.high_score = 20);
        string[] rows = { ".B.....", "R......", ".......", ".......", ".......", ".......", "......." };
        PlayerRun.WriteGame(save, rows, 0, 1, "GYB", 'R', s => { s.score = 30; s.move = 12; });
        string output = Play(save, Down, "wait 1.2", "screen", "wait 1.5", "screen");
        Assert.Equal("Game Over", Text(PlayerRun.Screen(output, 0), "GUI/GameplayView/toolbar/score"));
        // The music loop must start again after the game-over sound.
        Assert.Contains("[audio] the_night_sky (loop)", output.Split("[audio] gameover_0")[1]);
        var board = PlayerRun.Screen(output, 1);
        Assert.DoesNotContain(board, l => l.StartsWith("HexGrid/") || l.StartsWith("GUI/GameplayView"));
        Assert.Equal(3, LitDot(board));
        Assert.Equal("New Record!", Text(board, "GUI/PageView/ScoreBoardView/score_title"));
        Assert.Equal("30", Text(board, "GUI/PageView/ScoreBoardView/current_score"));
        Assert.Equal("Last Best 20", Text(board, "GUI/PageView/ScoreBoardView/high_score"));
        // Steps shows move 12 plus the one move that ended the game.
        Assert.Equal("Steps 13", Text(board, "GUI/PageView/ScoreBoardView/step"));
        PlayerRun.WriteGame(save, rows, 0, 1, "GYB", 'R', s => { s.score = 10; s.move = 4; });
        board = PlayerRun.Screen(Play(save, Down, "wait 3", "screen"));
        Assert.Equal("Score", Text(board, "GUI/PageView/ScoreBoardView/score_title"));
        Assert.Equal("10", Text(board, "GUI/PageView/ScoreBoardView/current_score"));
        // The second game's 10 is below the 30 stored by the first run, so Best shows 30.
        Assert.Equal("Best 30", Text(board, "GUI/PageView/ScoreBoardView/high_score"));
        Assert.Equal("Steps 5", Text(board, "GUI/PageView/ScoreBoardView/step"));
    }
}
