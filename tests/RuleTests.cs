/*
 * Unit tests for the game's rules, run in-process against the real game classes rather than
 * through the player executable. A lazily built live game sets up the engine, the GUI root,
 * localisation and LitJson once, and each test then points the save path at a fresh temporary
 * folder before making its own gameplay, score board, menu or manager. The tests cover scoring,
 * game over, matching, swipe direction, undo, records, save and load, touch gating, the function
 * menu, book paging, timers and language switching. Shared singletons such as the global data and
 * the localisation manager are restored in finally blocks. This matters because every test in the
 * process sees the same static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameKit;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using TypeTag = HexCell.TypeTag;

/// <summary>
/// Tests here share static state: the lazy live game, Application.persistentDataPath and the data
/// singletons. They rely on the assembly attribute that disables test parallelization.
/// </summary>
public class RuleTests
{
    // The real program once (Main started, Play pressed): GUI root, languages, atlases, LitJson floats.
    static readonly Lazy<HexSnakePlay> live = new Lazy<HexSnakePlay>(() =>
    {
        // The startup path reads and writes saves, so it gets a folder of its own. Clearing both
        // data singletons first makes Main start from defaults instead of from whatever an earlier
        // test left behind.
        Application.persistentDataPath = PlayerRun.NewSave();
        GameGlobalData.Set(null);
        GameCacheData.Set(null);
        var main = new GameObject("Main").AddComponent<Main>();
        EngineLoop.Frame(1 / 45f);
        var game = (HexSnakeGame)main.game;
        game.prePlayHexSnake();
        // Thirty frames at 1/45 s give the Play transition time to create the gameplay. If it
        // still hasn't, the lazy value throws, and every test that touches live fails with that
        // message.
        for (int i = 0; i < 30; i++) EngineLoop.Frame(1 / 45f);
        return (HexSnakePlay)game.gameplay ?? throw new InvalidOperationException("Play did not start a game");
    });

    static void Fresh()
    {
        // Forcing the lazy value guarantees the engine-level setup exists. Swapping the save path
        // afterwards keeps each test's files apart from the startup folder and from other tests.
        _ = live.Value;
        Application.persistentDataPath = PlayerRun.NewSave();
    }

    // A gameplay of its own, built as HexSnakeGame.playHexSnake does, in a fresh save folder.
    static HexSnakePlay NewPlay()
    {
        Fresh();
        var play = new HexSnakePlay();
        play.init();
        return play;
    }

    static void Fill(HexGrid grid, TypeTag type)
    {
        // match_locked is cleared too, so cells marked by an earlier search don't carry over into
        // the board being set up.
        foreach (HexCell c in grid.nodes) { c.type_tag = type; c.color_tag = HexCell.ColorTag.Red; c.match_locked = false; }
    }

    static HexCell Paint(HexGrid grid, int x, int y, HexCell.ColorTag color = HexCell.ColorTag.Red)
    {
        // The nodes array is indexed [y, x], row first. The helpers take x, y in the usual order
        // and swap them here.
        HexCell c = grid.nodes[y, x];
        c.type_tag = TypeTag.Color;
        c.color_tag = color;
        return c;
    }

    // The eight cells in the 3x3 block around (x, y); the six hex neighbours are those whose centres touch.
    static IEnumerable<HexCell> Around(HexGrid grid, int x, int y) =>
        grid.nodes.Cast<HexCell>().Where(c => Math.Abs(c.x - x) <= 1 && Math.Abs(c.y - y) <= 1 && (c.x != x || c.y != y));

    /// <summary>
    /// A centre distance under 1.3 is the tests' own reference for hex adjacency. It tells the six
    /// true neighbours apart from the two far corners of the 3x3 block that Around returns.
    /// </summary>
    static bool Adjacent(HexCell a, HexCell b) => Vector3.Distance(a.position, b.position) < 1.3f;

    // Scoring: match tiers, combo bonus, score with part of the last award, power filling to a skip.
    [Fact]
    public void ScoreComboAndPower()
    {
        var p = NewPlay();
        // Matches of two or three cells score nothing. From four cells on, the tier grows: 4, 8,
        // 12, 18, 25 for sizes 4 to 8.
        Assert.Equal(new[] { 0, 0, 4, 8, 12, 18, 25 }, new[] { 2, 3, 4, 5, 6, 7, 8 }.Select(p.scoreMaker));
        // The combo factor is 0 with no combo, 0.5 at 1, 0.6 at 2, and stays at 0.7 from 3 upward
        // (6 gives the same as 3).
        Assert.Equal(new[] { 0, 0.5, 0.6, 0.7, 0.7 }, new[] { 0, 1, 2, 3, 6 }.Select(c => Math.Round(p.comboMaker(c), 4)));

        var sb = p.score_board;
        sb.score = 100; sb.combo = 0; sb.last_added_score = 10;
        p.addScore(5);
        // The expected values fit scoreMaker plus the combo factor times the last award. With
        // combo 0: 8 + 0·10 = 8, so the score is 108. Next, combo 1: 8 + 0.5·8 = 12, giving 120.
        // Then combo 3 with four cells: 4 + 0.7·12 = 12.4, kept as 12, giving 132.
        Assert.Equal((108, 8), (sb.score, sb.last_added_score));
        sb.combo = 1;
        p.addScore(5);
        Assert.Equal((120, 12), (sb.score, sb.last_added_score));
        sb.combo = 3;
        p.addScore(4);
        Assert.Equal((132, 12), (sb.score, sb.last_added_score));

        sb.power = 0.5f; sb.combo = 1; sb.last_added_power = 0.1f; sb.skip = 0;
        p.addPower(4);
        // The same pattern fits power: 0.08 for four cells plus 0.5 times the last 0.1 gives 0.13,
        // which on top of 0.5 is 0.63.
        Assert.Equal(0.63, sb.power, 4);
        Assert.Equal(0.13, sb.last_added_power, 4);
        Assert.Equal(0, sb.skip);
        sb.power = 0.95f; sb.combo = 0;
        p.addPower(4);
        // 0.95 + 0.08 passes 1. The power resets to exactly 0 rather than keeping the 0.03
        // overflow, and one skip is granted.
        Assert.Equal(0f, sb.power);
        Assert.Equal(1, sb.skip);
        Assert.Equal(0.08, sb.last_added_power, 4);
        // Earning a skip also shows the skip button and writes the count into its label.
        Assert.True(p.gui_gameplay.view.skip.gameObject.activeSelf);
        Assert.Equal("1", p.gui_gameplay.view.skip_counter.text);
    }

    // Game over: only the six parity neighbours count, off the board counts as full; isEmpty at the edges.
    [Fact]
    public void GameOverCountsSixNeighbours()
    {
        var p = NewPlay();
        var g = p.grid;
        // Column 2 is even and column 3 odd, so both neighbour layouts are checked. For each of
        // the eight surrounding cells, only that one cell is emptied. Game over must hold exactly
        // when the cell is not a true neighbour.
        foreach (var (x, y) in new[] { (2, 3), (3, 3) })
            foreach (HexCell c in Around(g, x, y))
            {
                Fill(g, TypeTag.Color);
                c.type_tag = TypeTag.Empty;
                Assert.Equal(!Adjacent(g.nodes[y, x], c), p.gameoverHandler(x, y));
            }
        Fill(g, TypeTag.Color);
        // Corner (0,0) on a full board is game over, so cells off the board count as full.
        // Emptying nodes[1,0], the cell at x 0, y 1, is enough to keep it alive.
        Assert.True(p.gameoverHandler(0, 0));
        g.nodes[1, 0].type_tag = TypeTag.Empty;
        Assert.False(p.gameoverHandler(0, 0));
        g.nodes[5, 5].type_tag = TypeTag.Empty;
        Assert.False(p.gameoverHandler(6, 6));

        Fill(g, TypeTag.Empty);
        Paint(g, 6, 0);
        Assert.False(g.isEmpty(6, 0));
        Assert.True(g.isEmpty(0, 6) && g.isEmpty(0, 0) && g.isEmpty(6, 6));
        // isEmpty is false for any coordinate outside the 0 to 6 range, on either axis. Off-board
        // cells never read as free.
        Assert.DoesNotContain(true, new[] { g.isEmpty(-1, 0), g.isEmpty(7, 0), g.isEmpty(0, -1), g.isEmpty(0, 7), g.isEmpty(7, 7) });
    }

    // Matching: same type and colour, connected only through the parity neighbours.
    [Fact]
    public void SearchMatchFollowsParityNeighbours()
    {
        var g = NewPlay().grid;
        List<HexCell> Match(HexCell start)
        {
            var list = new List<HexCell>();
            g.searchMatch(start, ref list);
            // Locks are cleared after each search so the next call starts from the same board
            // state Fill leaves.
            foreach (HexCell c in g.nodes) c.match_locked = false;
            return list;
        }
        foreach (var (x, y) in new[] { (2, 3), (3, 3) })
            foreach (HexCell c in Around(g, x, y))
            {
                Fill(g, TypeTag.Empty);
                Paint(g, c.x, c.y);
                // With just the centre and one surrounding cell painted, the match has two cells
                // only when they are true neighbours. Otherwise the start cell matches alone.
                Assert.Equal(Adjacent(g.nodes[y, x], c) ? 2 : 1, Match(Paint(g, x, y)).Count);
            }
        Fill(g, TypeTag.Empty);
        var chain = new[] { Paint(g, 0, 0), Paint(g, 1, 0), Paint(g, 2, 1), Paint(g, 3, 0) };
        Paint(g, 3, 1, HexCell.ColorTag.Blue);
        Paint(g, 3, 2);
        Paint(g, 5, 5);
        // The four red cells zigzag across columns 0 to 3 and must join into one group. Blue (3,1)
        // breaks the colour, and the red cells (3,2) and (5,5) must stay out. Starting from the
        // middle cell (2,1) checks that the search spreads both ways.
        Assert.Equal(chain.OrderBy(c => c.x), Match(chain[2]).OrderBy(c => c.x));
    }

    // Swipe direction: 0.2 inch before a move, then the six 60-degree sectors, even and odd columns.
    [Fact]
    public void SwipeLocationSectors()
    {
        var g = NewPlay().grid;
        var a = new HexSnakePlay.CreateAction { accept = true, began_pos = new Vector3(500, 500, 0) };
        // Screen up maps to +y on the grid. Under 0.2 inch of travel, location returns the head
        // itself and the action stays accepted.
        a.current_pos = a.began_pos + new Vector3(0, 0.199f * Screen.dpi, 0);
        Assert.Equal(new[] { 3, 3 }, a.location(3, 3));
        Assert.True(a.accept);
        a.current_pos = a.began_pos + new Vector3(0, 0.201f * Screen.dpi, 0);
        Assert.Equal(new[] { 3, 4 }, a.location(3, 3));
        // Once a move is chosen, accept turns false, so one swipe yields at most one step.
        Assert.False(a.accept);
        foreach (var (x, y) in new[] { (2, 3), (3, 3) })
            foreach (int deg in new[] { 0, 27, 33, 60, 87, 93, 120, 147, 153, 180, -153, -147, -120, -93, -87, -60, -33, -27 })
            {
                var dir = new Vector3((float)Math.Sin(deg * Math.PI / 180), (float)Math.Cos(deg * Math.PI / 180), 0);
                a.current_pos = a.began_pos + dir * 100;
                HexCell head = g.nodes[y, x];
                HexCell want = Around(g, x, y).Where(c => Adjacent(head, c))
                    .OrderBy(c => Vector3.Angle(dir, (Vector3)c.position - (Vector3)head.position)).First();
                Assert.Equal(new[] { want.x, want.y }, a.location(x, y));
            }
    }

    // Undo: earned after 38 moves, each undo lowers the mark by one down to 26, counters step back.
    [Fact]
    public void UndoCounters()
    {
        var sb = new ScoreBoard();
        sb.init();
        sb.reset();
        void Moves(int n) { for (int i = 0; i < n; i++) sb.moving(); }
        // Thirty-seven moves fall one short of the starting mark of 38. The 38th move earns the
        // undo.
        Moves(37);
        Assert.False(sb.undo);
        Moves(1);
        Assert.True(sb.undo);
        Moves(3);
        Assert.True(sb.undo);
        sb.undoMove();
        // Undo after 41 moves spends the earned undo and lowers the mark to 37. It resets
        // undo_counter and takes move and both sub counters back one step, to 40.
        Assert.Equal((false, 0, 37, 40, 40, 40), (sb.undo, sb.undo_counter, sb.undo_mark, sb.move, sb.sub_counter, sb.super_sub_counter));
        Moves(36);
        Assert.False(sb.undo);
        Moves(1);
        Assert.True(sb.undo);
        // Fifteen undos from mark 37 would reach 22. The mark stops at 26, and 26 moves are then
        // needed to earn the next undo.
        for (int i = 0; i < 15; i++) sb.undoMove();
        Assert.Equal(26, sb.undo_mark);
        Moves(25);
        Assert.False(sb.undo);
        Moves(1);
        Assert.True(sb.undo);
    }

    // Records: higher is a new record keeping the old best; equal is not; 0 skips the check.
    [Fact]
    public void SetScoreRecords()
    {
        Fresh();
        var g = new GameGlobalData();
        g.init();
        UserPlayData d = g.play;
        g.setScore(50, 12);
        // The first score becomes the best. last_high_score holds the previous best, which is 0
        // here, and step stores the move count passed in.
        Assert.Equal((true, 50, 0, 50, 12), (d.is_new_record, d.high_score, d.last_high_score, d.last_score, d.step));
        g.setScore(80, 20);
        Assert.Equal((true, 80, 50, 80), (d.is_new_record, d.high_score, d.last_high_score, d.last_score));
        g.setScore(80, 21);
        // Equalling the best is not a record. The flag clears and both best values stay as they
        // were.
        Assert.Equal((false, 80, 50, 80), (d.is_new_record, d.high_score, d.last_high_score, d.last_score));
        d.is_new_record = true;
        g.setScore(0, 3);
        // A score of 0 leaves the record flag untouched, even though is_new_record was set by
        // hand. It still writes last_score and step.
        Assert.Equal((true, 80, 50, 0, 3), (d.is_new_record, d.high_score, d.last_high_score, d.last_score, d.step));
        g.setScore(30, 9);
        Assert.Equal((false, 80, 50, 30), (d.is_new_record, d.high_score, d.last_high_score, d.last_score));
    }

    // Save and load: AES files, not JSON; settings, floats, colour enums and sub_counter come back into a resumed game.
    [Fact]
    public void SaveLoadRoundTrip()
    {
        var p1 = NewPlay();
        string dir = Application.persistentDataPath;
        var keep = GameGlobalData.Get();
        // LitJson has no float support of its own. These hooks write floats as doubles and read
        // doubles back as floats, so that power and timer survive the round trip.
        JsonMapper.RegisterExporter<float>((v, w) => w.Write(Convert.ToDouble(v)));
        JsonMapper.RegisterImporter((double v) => Convert.ToSingle(v));
        try
        {
            var g = new GameGlobalData();
            g.init();
            g.setting.language = "Chinese"; g.setting.is_night_mode = true; g.setting.is_auto_save = false;
            g.play.high_score = 77; g.play.is_guided = true; g.privilege.possess_skip_slider = true;
            GameGlobalData.Set(g);
            GameGlobalData.Save();
            // The file holds no brace, so the save is not readable JSON text.
            Assert.DoesNotContain("{", File.ReadAllText(Path.Combine(dir, "data")));
            GameGlobalData.Set(null);
            GameGlobalData.Load();
            Assert.NotSame(g, GameGlobalData.Get());
            // Comparing the JSON of the loaded object with the original checks every serialised
            // field at once. It also checks that a new instance was built rather than the old one
            // kept.
            Assert.Equal(JsonMapper.ToJson(g), JsonMapper.ToJson(GameGlobalData.Get()));
            Assert.Equal("Chinese", GameGlobalData.Get().setting.language);

            // Per its name, onGame puts p1 into the playing state before its board and snake are
            // overwritten and captured with HexSnakePlayData.Create.
            p1.onGame();
            var source = new ScoreBoardData { score = 120, move = 40, power = 0.37f, skip = 2, timer = 83.21f, undo = true, undo_counter = 12,
                undo_mark = 31, sub_counter = 5, super_sub_counter = 11, combo = 2, last_added_score = 14, last_added_power = 0.13f };
            p1.score_board.reset(source);
            Paint(p1.grid, 1, 0, HexCell.ColorTag.Yellow);
            p1.grid.nodes[5, 2].addSub(HexCell.ColorTag.Green);
            p1.snake.color_prepare = new List<HexCell.ColorTag> { HexCell.ColorTag.Blue, HexCell.ColorTag.Yellow, HexCell.ColorTag.Green };
            p1.snake.last_color = HexCell.ColorTag.Yellow;
            GameCacheData.Set(new GameCacheData { has_cache = true, gameplay_data = HexSnakePlayData.Create(p1) });
            GameCacheData.Save();
            Assert.DoesNotContain("{", File.ReadAllText(Path.Combine(dir, "cache")));
            GameCacheData.Set(null);
            GameCacheData.Load();
            Assert.True(GameCacheData.Get().has_cache);

            var p2 = new HexSnakePlay();
            p2.init();
            p2.startCacheGame();
            // Every property declared on IScoreBoardData is compared by reflection, so a property
            // added to that interface is covered without editing the test.
            foreach (var prop in typeof(IScoreBoardData).GetProperties())
                Assert.True(Equals(prop.GetValue(source), prop.GetValue(p2.score_board)), prop.Name);
            Func<HexSnakePlay, IEnumerable<object>> cells = p => p.grid.nodes.Cast<HexCell>()
                .Select(c => (object)(c.type_tag, c.color_tag, c.is_head, c.is_last_head, c.has_sub, c.sub_color_tag, c.sub_color_node != null));
            Assert.Equal(cells(p1), cells(p2));
            Assert.Equal(p1.snake.color_prepare, p2.snake.color_prepare);
            Assert.Equal(HexCell.ColorTag.Yellow, p2.snake.last_color);
        }
        finally
        {
            // The global data singleton is shared by the other tests. The one in place before this
            // test is put back even when an assertion fails.
            GameGlobalData.Set(keep);
        }
    }

    // Touch gating: off drops all; move/end only after an accepted began; a touch begun before off ends after on.
    [Fact]
    public void TouchHandlerGating()
    {
        var log = new List<string>();
        var t = new TouchHandler();
        t.onBegan += i => log.Add("b");
        t.onMove += i => log.Add("m");
        t.onEnded += i => log.Add("e");
        var info = new InputInfo();
        // Before on() is called, every touch is dropped, including the began.
        t.touchBegan(info); t.touchMove(info); t.touchEnded(info);
        t.on();
        // After on(), a move or end with no accepted began is still ignored.
        t.touchMove(info); t.touchEnded(info);
        Assert.Empty(log);
        // After one began, move and end pass. Further moves and ends without a new began are
        // dropped.
        t.touchBegan(info); t.touchMove(info); t.touchEnded(info); t.touchMove(info); t.touchEnded(info);
        Assert.Equal("bme", string.Concat(log));
        t.touchBegan(info);
        t.off();
        // While off, move and end are dropped. The touch that began before off is still open,
        // though.
        t.touchMove(info); t.touchEnded(info);
        Assert.Equal("bmeb", string.Concat(log));
        t.on();
        // Turning back on lets the pending end of the earlier touch through.
        t.touchEnded(info);
        Assert.Equal("bmebe", string.Concat(log));
    }

    // Function menu: band edges (a shared edge goes to the earlier test), InRangeR, select through the handle's events.
    [Fact]
    public void FuncMenuBands()
    {
        Fresh();
        // InRangeR takes its two bounds in either order and includes both of them.
        Assert.True(1f.InRangeR(5, 1) && 5f.InRangeR(5, 1) && 5f.InRangeR(1, 5) && 3f.InRangeR(5, 1));
        Assert.False(5.01f.InRangeR(5, 1) || 0.99f.InRangeR(1, 5));
        var f = UIController.Create<PlayFuncController>(GUIMgr.Get().getRoot("GUI"));
        f.show();
        var bands = new (Func<float, bool> test, float top, float bottom)[] { (f.isBack, -120, -270), (f.isHome, -270, -420),
            (f.isRestart, -420, -570), (f.isMusic, -570, -720), (f.isSound, -720, -870), (f.isTools, -870, -1020) };
        foreach (var (test, top, bottom) in bands)
        {
            // Each band is 150 units tall and includes both its edges. Neighbouring bands
            // therefore both claim a shared edge, such as -270.
            Assert.True(test(top) && test(bottom) && test((top + bottom) / 2));
            Assert.False(test(top + 1) || test(bottom - 1));
        }

        int home = 0, restart = 0;
        float back = 0;
        f.onBackHome += () => home++;
        f.onRestartGame += () => restart++;
        float Menu(float dy)
        {
            var d = new PointerEventData(EventSystem.current) { delta = new Vector2(0, dy) };
            GameObject handle = f.view.awaken_left;
            ExecuteEvents.Execute(handle, d, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(handle, d, ExecuteEvents.dragHandler);
            float at = f.view.select_handle.anchoredPosition.y;
            back = f.view.back.color.a;
            ExecuteEvents.Execute(handle, d, ExecuteEvents.pointerUpHandler);
            return at;
        }
        // With no drag the handle rests at -150. Fifty up stops at -120, the top of the back band,
        // and releasing there fires neither event.
        Assert.Equal(-150f, Menu(0));
        Assert.Equal(-120f, Menu(50));
        Assert.Equal((0, 0), (home, restart));
        Assert.Equal(-270f, Menu(-120));
        Assert.Equal(1f, back);
        // Dropping to -270, the back and home edge, lights the back item fully and fires
        // onBackHome once.
        Assert.Equal((1, 0), (home, restart));
        Assert.Equal(-420f, Menu(-270));
        Assert.Equal((2, 0), (home, restart));
        // At -420 home wins the edge it shares with restart. One unit lower, -421, falls only in
        // restart's band and fires onRestartGame.
        Assert.Equal(-421f, Menu(-271));
        Assert.Equal((2, 1), (home, restart));
        // After a selection the function panel is hidden.
        Assert.False(f.view.funcs.gameObject.activeSelf);
    }

    // Book swipes: half a page, a flick with (0.028 in) or against (0.048 in) the offset, 0.012 in past 240, no move under 0.1 in.
    [Fact]
    public void BookSwipeThresholds()
    {
        _ = live.Value;
        EngineLoop.Frame(1 / 45f);
        var book = UIController.Create<UIPageViewController>(GUIMgr.Get().getRoot("GUI"));
        for (int i = 0; i < 4; i++)
            book.addPage(new UIView { root = new GameObject("page" + i, typeof(RectTransform)).GetComponent<RectTransform>() });
        var view = (UIPageView)book.main_view;
        GameObject go = view.root.gameObject;
        float inch = Screen.dpi;
        int Swipe(int steps, float step, float release)
        {
            // Each swipe starts from page 1, so a result of 0 or 2 means the book moved. Positive
            // x drags go to page 0.
            book.setMainPage(book.views[1]);
            var d = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(go, d, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, d, ExecuteEvents.beginDragHandler);
            d.delta = new Vector2(step, 0);
            for (int i = 0; i < steps; i++) ExecuteEvents.Execute(go, d, ExecuteEvents.dragHandler);
            d.delta = new Vector2(release, 0);
            ExecuteEvents.Execute(go, d, ExecuteEvents.endDragHandler);
            ExecuteEvents.Execute(go, d, ExecuteEvents.pointerUpHandler);
            return book.views.IndexOf(view.current_page.view);
        }
        foreach (int s in new[] { 1, -1 })
        {
            int moved = s > 0 ? 0 : 2;
            // Thirteen drags of 50 units turn the page, while twelve do not.
            Assert.Equal(moved, Swipe(13, 50 * s, 0));
            Assert.Equal(1, Swipe(12, 50 * s, 0));
            // After 100 units of drag, a release of 0.029 inch turns the page and 0.027 does not.
            Assert.Equal(moved, Swipe(2, 50 * s, 0.029f * inch * s));
            Assert.Equal(1, Swipe(2, 50 * s, 0.027f * inch * s));
            // Here the drag and the release point opposite ways. The page goes the way of the
            // release, but only at 0.049 inch, not at 0.047.
            Assert.Equal(moved, Swipe(2, -50 * s, 0.049f * inch * s));
            Assert.Equal(1, Swipe(2, -50 * s, 0.047f * inch * s));
            // Five steps of 50 reach 250, past 240, and a release of 0.013 inch turns the page.
            // Four steps reach only 200, so the same release does not.
            Assert.Equal(moved, Swipe(5, 50 * s, 0.013f * inch * s));
            Assert.Equal(1, Swipe(5, 50 * s, 0.011f * inch * s));
            Assert.Equal(1, Swipe(4, 50 * s, 0.013f * inch * s));
            // Eight small steps of 5 leave the page in place even with a strong release. Nine
            // steps turn it.
            Assert.Equal(1, Swipe(8, 5 * s, 0.05f * inch * s));
            Assert.Equal(moved, Swipe(9, 5 * s, 0.05f * inch * s));
        }
    }

    // Timers: fire once when due and not before; one pushed from a callback works; Game runs them only unlocked.
    [Fact]
    public void TimersFireWhenDue()
    {
        var mgr = new TimerMgr();
        int first = 0, second = 0;
        // The second timer is pushed from inside the first one's callback. It must be picked up by
        // later updates and count its 0.25 from there.
        mgr.push(new Timer().setTimer(0.5f).setComplete(() => { first++; mgr.push(new Timer().setTimer(0.25f).setComplete(() => second++)); }));
        mgr.update(0.25f);
        Assert.Equal(0, first);
        // Two quarters add up to exactly 0.5, and that is enough for the first timer to fire.
        mgr.update(0.25f);
        Assert.Equal((1, 0), (first, second));
        mgr.update(0.125f);
        Assert.Equal((1, 0), (first, second));
        mgr.update(0.125f);
        Assert.Equal((1, 1), (first, second));
        // Completed timers are not fired again however much time passes.
        mgr.update(1f);
        Assert.Equal((1, 1), (first, second));

        var game = new Game();
        game.init();
        int fired = 0;
        game.mgr_timer.push(new Timer().setTimer(0.25f).setComplete(() => fired++));
        game.disable();
        // While the game is disabled, a whole second passes without firing. After enable, the full
        // 0.25 is still needed, so time spent disabled is not counted.
        game.update(1f);
        Assert.Equal(0, fired);
        game.enable();
        game.update(0.125f);
        Assert.Equal(0, fired);
        game.update(0.125f);
        Assert.Equal(1, fired);
    }

    // Language: an unknown name falls back to English, next wraps round, load gives the current text.
    [Fact]
    public void LanguageFallbackAndCycle()
    {
        var m = LocalizationMgr.Get();
        // The manager is a shared singleton. Its current language is recorded here so the finally
        // block can restore it, and English is used when none is set yet.
        string was = m.current_language?.type.ToString() ?? "English";
        m.supportLanguage(new[] { Language.Chinese(), Language.English() });
        try
        {
            m.setLanguage("Klingon");
            Assert.Equal((SystemLanguage.English, "Play"), (m.current_language.type, m.load("ui/Button_Play")));
            m.setLanguage("Chinese");
            Assert.Equal((SystemLanguage.Chinese, "开始"), (m.current_language.type, m.load("ui/Button_Play")));
            // With two supported languages, next steps from Chinese back to English. load at once
            // returns the English text.
            Assert.Equal(SystemLanguage.English, m.nextSupportLanguage().type);
            Assert.Equal("Play", m.load("ui/Button_Play"));
            Assert.Equal(SystemLanguage.Chinese, m.nextSupportLanguage().type);
            // A key with no entry comes back unchanged as the text.
            Assert.Equal("no/such_key", m.load("no/such_key"));
        }
        finally
        {
            m.setLanguage(was);
        }
    }
}
