/*
 * Runs one hex snake game on a 7×7 hex grid: a swipe moves the snake head one cell into an empty
 * neighbour and paints it, and four or more connected cells of the head's colour clear for score
 * and power. Input flows from TouchHandler through inputBegan and inputMove into
 * CreateAction.location, which maps the swipe angle to a neighbour. moveNext then paints, matches,
 * upgrades sub cells, checks for game over and raises guide tips, in that order. A full power
 * gauge grants a colour skip. A game resumes from GameCacheData when a snapshot exists, and is
 * saved there on pause or on leaving when autosave is on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameKit;

using DG.Tweening;

public partial class HexSnakePlay : Gameplay
{
    public HexGrid grid;
    public HexSnake snake;
    public CreateAction create_action;
    public ScoreBoard score_board;
    public TouchHandler handler_touch;
    public GameGuide guide;
    public Rect input_accept_rect;

    public GameplayViewController gui_gameplay;
    public PlayFuncController gui_func;

    /// <summary>
    /// True from a game's start until endedGame or hideGame; pause autosaves only while it is set.
    /// </summary>
    public bool is_playing;

    public int play_count;

    public HexSnakePlay() { }

    public override void init()
    {
        base.init();
        // Accepts touches from the bottom of the screen up to about 83% of its height (1 −
        // 0.16866566); Unity screen coordinates start at the bottom, so the top strip is excluded.
        input_accept_rect = new Rect(0, 0, Screen.width, Screen.height - Screen.height * 0.16866566f);
        grid = new HexGrid();
        grid.row = 7;
        grid.column = 7;
        grid.outer_radius = 0.64f;
        grid.space = 0.12f;
        // The inner radius is the hexagon's apothem, outer × √3 / 2, so 0.64 gives about 0.554.
        grid.inner_radius = grid.outer_radius * Mathf.Sqrt(3) / 2.0f;
        grid.init();
        {
            // With these settings the offset is x = −(0.64 + 0.277 + 0.12) × 6 / 2 ≈ −3.11 and y =
            // (0.554 + 0.12) × 7.5 / 2 ≈ 2.53.
            float object_x = -(grid.outer_radius + grid.inner_radius / 2 + grid.space) * (grid.column - 1) / 2;
            float object_y = (grid.inner_radius + grid.space) * (grid.row + 0.5f) / 2;
            grid.offsetMove(object_x, object_y);
        }
        grid.hide();

        guide = new GameGuide();
        guide.init();
        guide.gameplay = this;

        create_action = new CreateAction();

        snake = new HexSnake();
        snake.init();
        snake.grid = grid;

        handler_touch = new TouchHandler();
		handler_touch.onBegan += inputBegan;
		handler_touch.onMove += inputMove;
		handler_touch.onEnded += inputEnded;

        InputMgr.Get().bind(handler_touch);
        handler_touch.off();

        score_board = new ScoreBoard();
        score_board.init();
        updates.Add(score_board);

        UIRoot root = GUIMgr.Get().getRoot("GUI");

        gui_gameplay = UIController.Create<GameplayViewController>(root);
        gui_gameplay.onSkipSlider += skipColor;

        gui_func = UIController.Create<PlayFuncController>(root);
        gui_func.onRestartGame += restartGame;
        gui_func.onBackHome += backHome;
    }

    public override void start()
    {
        // A saved snapshot wins over a fresh game; startCacheGame clears it after restoring.
        if (GameCacheData.Get().has_cache)
        {
            startCacheGame();
        }
        else
        {
            startGame();
        }
    }

    public override void pause()
    {
		if (is_playing && GameGlobalData.Get().setting.is_auto_save)
		{
			saveGame();
		}
    }

    public void reset()
    {
        score_board.reset();
        snake.reset();
        grid.reset();
        // snake.reset ran on the old board's flags; a new game has no undo target.
        snake.last_head = null;
        gui_gameplay.reset();
    }

	public void backHome()
    {
        hideGame();
        if (onSuspend != null) onSuspend();
    }

    /// <summary>
    /// Rebuilds from the snapshot in the order score board, grid, UI, snake, then clears the cache
    /// so the same snapshot is not resumed twice. It does not advance play_count, so a resumed game
    /// shows no ad.
    /// </summary>
    public void startCacheGame()
    { 
		AudioMgr.Get().playEffect("startgame");
        score_board.reset(GameCacheData.Get().gameplay_data.score_board);
        grid.reset(GameCacheData.Get().gameplay_data.nodes);
        grid.show();
        gui_gameplay.reset();
        gui_gameplay.show(true, 0f);
        gui_gameplay.setPower(score_board.power);
        gui_gameplay.setScore(score_board.score);
        gui_gameplay.setSkipCount(score_board.skip);
        snake.reset();
        snake.bindController(gui_gameplay);
        snake.prepareColor(GameCacheData.Get().gameplay_data);
		gui_func.show();
        onTouch();
        guide.start();
        is_playing = true;

        GameCacheData.Clear();
    }

    public void startGame()
    {
        // Cycle over fresh starts: start 1 shows nothing, start 2 shows an interstitial if one is
        // available, and start 3 shows an incentivized ad if available and resets the count to 0,
        // so the pattern repeats every three starts.
        play_count++;
        if (play_count == 2 && Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
            Heyzap.HZInterstitialAd.Fetch();
        }
        if (play_count > 2)
        {
            if (Heyzap.HZIncentivizedAd.IsAvailable())
            {
                Heyzap.HZIncentivizedAd.Show();
                Heyzap.HZIncentivizedAd.Fetch();
            }
            play_count = 0;
        }
        onGame();
    }

    public void onGame()
    {
		AudioMgr.Get().playEffect("startgame");
        reset();
        gui_gameplay.show(true, 0f);
        gui_gameplay.setSkipCount(score_board.skip);
        gui_gameplay.setPower(score_board.power);
        gui_func.show();
        grid.show();
        snake.bindController(gui_gameplay);
        snake.prepareColor();
        // The new head starts at the centre cell, nodes[3, 3] on the 7×7 grid, since integer
        // division gives 7 / 2 = 3.
        snake.createHead(grid.nodes[grid.row / 2, grid.column / 2]);
        onTouch();
        guide.start();
        enable();
        is_playing = true;
    }

    public void restartGame()
    {
        startGame();
    }

    public void replayGame()
    {
        startGame();
    }

    public void saveGame()
    {
		if (GameGlobalData.Get().setting.is_auto_save)
		{
        	GameCacheData.Get().has_cache = true;
        	GameCacheData.Get().gameplay_data = HexSnakePlayData.Create(this);
        	GameCacheData.Save();
		}
    }

    /// <summary>
    /// Clears the cache at once so a finished game is never resumed, then switches music after 1
    /// second and calls gameover after 1.5; touch goes off immediately.
    /// </summary>
    public void endedGame()
    {
        is_playing = false;
        GameCacheData.Clear();
        gui_gameplay.setLabel(LocalizationMgr.Get().load("ui/Label_GameOver"), 1f);

        Timer end_timer = new Timer();
        end_timer.setTimer(1f).setComplete(endingBgm);
        mgr_timer.push(end_timer);

        Timer over_timer = new Timer();
        over_timer.setTimer(1.5f).setComplete(gameover);
        mgr_timer.push(over_timer);

        offTouch();
    }

    public void gameover()
    {
        disable();
        guide.hide();
        grid.hide();
        gui_func.hide(true, 0f);
		gui_func.waiting ();
        gui_gameplay.hide(true, 0f);
        GameGlobalData.Get().setScore(score_board.score, score_board.move);
        if (onEnded != null) onEnded();
    }

    public void hideGame()
    {
		// Leaving mid-game writes a snapshot when autosave is on, which the next start resumes
		// through startCacheGame.
		saveGame();
        is_playing = false;
        offTouch();
        guide.hide();
        grid.hide();
        gui_func.hide(true, 0f);
		gui_func.waiting ();
        gui_gameplay.hide(true, 0f);
    }

    // Input Handler
    public override void inputBegan(InputInfo info)
    {
        // Each press records its start and decides once, from where it began, whether it may move
        // the snake.
        create_action.began_pos = info.position;
        create_action.accept = false;
        if (input_accept_rect.Contains(info.position))
        {
            create_action.accept = true;
        }
    }
    public override void inputMove(InputInfo info)
    {
        // location clears accept after it resolves a move, so each press moves the head at most
        // one cell.
        if (!create_action.accept) return;
        create_action.current_pos = info.position;
        int[] pos = create_action.location(snake.head.x, snake.head.y);
        moveNext(pos[0], pos[1]);
    }
    public override void inputEnded(InputInfo info)
    {
        create_action.ended_pos = info.position;
    }

    public void onTouch()
    {
        handler_touch.on();
    }

    public void offTouch()
    {
        handler_touch.off();
    }

    public void skipColor()
    {
        gui_gameplay.popColor();
        snake.nextColor();
        score_board.skip--;
        // Decrements, then clamps at 0, e.g. 0 → −1 → 0.
        score_board.skip = score_board.skip < 0 ? 0 : score_board.skip;
        gui_gameplay.setSkipCount(score_board.skip);
    }

    public void moveNext(int next_x, int next_y)
    {
        // Skips a swipe that resolved to the head's own cell, which happens while it is under the
        // distance threshold, and one that points off the grid.
        if (next_x != snake.head.x || next_y != snake.head.y)
        {
            if (next_x >= 0 && next_x < grid.column && next_y >= 0 && next_y < grid.row)
            {
                HexCell next_node = grid.nodes[next_y, next_x];
                // An occupied target can only be an undo attempt; undoMove acts only when that
                // cell is the previous head.
                if (next_node.type_tag != HexCell.TypeTag.Empty)
                {
                    undoMove(next_node);
                }
                else
                {
                    // Captured before the move; afterwards the undo tip is raised only if this was
                    // set and the move still left a previous head, which match4 drops on a clear.
                    bool is_undo = score_board.undo;

                    snake.createNewHead(next_node, is_undo);
                    next_node.draw();
                    match4();
                    AudioMgr.Get().playEffect("slide_" + UnityEngine.Random.Range(0, 3));
                    score_board.moving();

                    upgradeSubCell();

                    // The game-over check comes after matching, which can empty cells next to the
                    // head; once the game ends, sub items and the undo tip are skipped for this
                    // move.
                    if (gameoverHandler(next_x, next_y)) return;
                    subHandler();

                    //新手引导
                    if (is_undo && snake.last_head != null)
                        guide.tipUndo();
                }

            }
        }
    }

    /// <summary>
    /// Four or more connected cells of the head's colour lose their colour (a sub item stays for
    /// upgradeSubCell); the head keeps its place and the undo target is dropped.
    /// </summary>
    public void match4()
    {
        // searchMatch fills the connected group from the head; match_locked is cleared on every
        // found cell whether or not the group scores.
        List<HexCell> list = new List<HexCell>();
        grid.searchMatch(snake.head, ref list);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].match_locked = false;
        }

        // A move that matches fewer than 4 cells breaks the combo chain.
        if (list.Count < 4)
        {
            score_board.combo = 0;
            return;
        }

        // Score and power use the combo count from before this match; addCombo raises it
        // afterwards.
        addScore(list.Count);
        addPower(list.Count);
        addCombo();

        for (int i = 0; i < list.Count; i++)
        {
            HexCell cell = list[i];
            cell.anims.Kill();
            cell.type_tag = HexCell.TypeTag.Empty;
            UnityExten.Destroy(cell.color_node);
            cell.color_node = null;
            cell.draw();
        }

        snake.setLastHeadNull();
        gui_gameplay.setScore(score_board.score);
        gui_gameplay.setPower(score_board.power);
    }

    public void endingBgm()
    {
        AudioMgr.Get().playMusic("the_night_sky", true);
    }

    public void undoMove(HexCell node)
    {
        // Only the immediately previous head can be undone; swiping onto any other occupied cell
        // does nothing.
        if (snake.last_head != null && snake.last_head == node)
        {
        	AudioMgr.Get().playEffect("undo");

            snake.undoHead(node);
            snake.undoColor();

            score_board.undoMove();

            gui_gameplay.undoColor();

            guide.complete();
		}
    }

    public void addCombo()
	{
		score_board.combo++;
	}

    public void addScore(int count)
    {
        // Example: a 6-cell match at combo 1 gives scoreMaker 12 plus last_added_score × 0.5; with
        // a last gain of 8 that is 12 + 4 = 16, which becomes the next last_added_score.
        int score = scoreMaker(count);
        float combo_bonus = comboMaker(score_board.combo);
        int last_score_bonus = (int)(score_board.last_added_score * combo_bonus);
        score += last_score_bonus;
        score_board.add(score);
        score_board.last_added_score = score;
    }

    public void addPower(int count)
    {
        // Power is a 0–1 gauge: 5 cells add 0.1 plus the combo share of the last added power.
        // Reaching 1 resets it to exactly 0, dropping any excess, and grants one skip.
        float power = powerMaker(count);
        float combo_bonus = comboMaker(score_board.combo);
        float last_power_bonus = score_board.last_added_power * combo_bonus;
        power += last_power_bonus;
        score_board.power += power;
        score_board.last_added_power = power;
        if (score_board.power >= 1f)
        {
            score_board.power = 0f;
            gui_gameplay.usePower();
            score_board.skip++;
            gui_gameplay.setSkipCount(score_board.skip);
            guide.tipSkip();
        }
    }

    public void subHandler()
	{
		// Sub items need score 50 and sub_counter 7, and super sub items need score 100 and
		// super_sub_counter 13; each counter resets only when an item is placed.
		if (score_board.score >= 50 && score_board.sub_counter >= 7)
		{
			addSubCell();
		}
        if (score_board.score >= 100 && score_board.super_sub_counter >= 13)
        {
            addSuperSubCell();
        }
	}

    public void addSubCell()
    {
        // Candidates are empty cells without a sub item; Pick chooses one, and the new sub colour
        // comes from all ColorTag values.
        List<HexCell> list = new List<HexCell>();
        for (int i = 0, imax = grid.row; i < imax; i++)
        {
            for (int j = 0, jmax = grid.column; j < jmax; j++)
            {
                HexCell cell = grid.nodes[i, j];
                if (!cell.has_sub && cell.isEmpty())
                {
                    list.Add(cell);
                }
            }
        }
        // With no candidate the counter is not reset, so the attempt repeats on every following
        // move.
        if (list.Count <= 0) return;
        HexCell next_cell = list.Pick();

        string[] names = Enum.GetNames(typeof(HexCell.ColorTag));
        List<HexCell.ColorTag> colors = new List<HexCell.ColorTag>();
        for (int i = 0; i < names.Length; i++)
        {
            colors.Add((HexCell.ColorTag)Enum.Parse(typeof(HexCell.ColorTag), names[i]));
        }
        next_cell.addSub(colors.Pick(), 0f);
        score_board.sub_counter = 0;
    }

    public void addSuperSubCell()
    {
        List<HexCell> list = new List<HexCell>();
        for (int i = 0, imax = grid.row; i < imax; i++)
        {
            for (int j = 0, jmax = grid.column; j < jmax; j++)
            {
                HexCell cell = grid.nodes[i, j];
                // Super sub items go only on coloured cells that are neither the head nor the
                // previous head; the cell's own colour is then removed from the choices, so the
                // sub colour differs from it.
                if (!cell.has_sub && cell.type_tag == HexCell.TypeTag.Color && !cell.is_head && !cell.is_last_head)
                {
                    list.Add(cell);
                }
            }
        }
        if (list.Count <= 0) return;
        HexCell next_cell = list.Pick();

        string[] names = Enum.GetNames(typeof(HexCell.ColorTag));
        List<HexCell.ColorTag> colors = new List<HexCell.ColorTag>();
        for (int i = 0; i < names.Length; i++)
        {
            colors.Add((HexCell.ColorTag)Enum.Parse(typeof(HexCell.ColorTag), names[i]));
        }
        colors.Remove(next_cell.color_tag);
        next_cell.addSub(colors.Pick(), 0.05f);
        score_board.super_sub_counter = 0;
    }

    public void upgradeSubCell()
    {
        // Runs after every move: each empty cell holding a sub item takes it as its main colour.
        for (int i = 0, imax = grid.row; i < imax; i++)
        {
            for (int j = 0, jmax = grid.column; j < jmax; j++)
            {
                HexCell cell = grid.nodes[i, j];
                if (cell.has_sub && cell.isEmpty())
                {
                    cell.subToMain();
                }
            }
        }
    }

    #region ScoreMaker
    /// <summary>
    /// Tiered score: 4 per cell beyond 3, 2 more per cell beyond 6, and 1 more per cell beyond 7.
    /// For example, 4 cells give 4, 8 cells give 20 + 4 + 1 = 25, and 3 or fewer give 0.
    /// </summary>
    public int scoreMaker(int count)
    {
        int score = 0;
        score += (count -= 3) > 0 ? count * 4 : 0;
        score += (count -= 3) > 0 ? count * 2 : 0;
        score += (count -= 1) > 0 ? count : 0;
        return score;
    }

    public float powerMaker(int count)
    {
        return count * 0.02f;
    }

    /// <summary>
    /// Share of the previous gain that is added as a bonus: 0 with no combo, 0.5 at combo 1, 0.6 at
    /// 2, capped at 0.7 from combo 3 on.
    /// </summary>
    public float comboMaker(int count)
    {
        if (count <= 0) return 0;
        float bonus = 0.4f + count * 0.1f;
        bonus = bonus > 0.7f ? 0.7f : bonus;
        return bonus;
    }
    #endregion

    #region GameOver
    /// <summary>
    /// Counts empty neighbours of the new head, using the same column-parity offsets as
    /// CreateAction.location: the side neighbours of even columns are rows y and y − 1, and those
    /// of odd columns are y and y + 1. With none empty the game ends, and returning true tells
    /// moveNext to stop.
    /// </summary>
    public bool gameoverHandler(int x, int y)
    {
        int counter = 0;
        int result_x = 0;
        int result_y = 0;

        result_x = x;
        result_y = y + 1;
        counter += grid.isEmpty(result_x, result_y) ? 1 : 0;

        if (x % 2 == 0)
        {
            result_x = x + 1;
            result_y = y;
        }
        else
        {
            result_x = x + 1;
            result_y = y + 1;
        }
        counter += grid.isEmpty(result_x, result_y) ? 1 : 0;

        if (x % 2 == 0)
        {
            result_x = x + 1;
            result_y = y - 1;
        }
        else
        {
            result_x = x + 1;
            result_y = y;
        }
        counter += grid.isEmpty(result_x, result_y) ? 1 : 0;

        result_x = x;
        result_y = y - 1;
        counter += grid.isEmpty(result_x, result_y) ? 1 : 0;

        if (x % 2 == 0)
        {
            result_x = x - 1;
            result_y = y - 1;
        }
        else
        {
            result_x = x - 1;
            result_y = y;
        }
        counter += grid.isEmpty(result_x, result_y) ? 1 : 0;

        if (x % 2 == 0)
        {
            result_x = x - 1;
            result_y = y;
        }
        else
        {
            result_x = x - 1;
            result_y = y + 1;
        }
        counter += grid.isEmpty(result_x, result_y) ? 1 : 0;

        if (counter == 0)
        {
            AudioMgr.Get().playEffect("gameover_0");
            endedGame();
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// State for one touch: where it began and where it is now; accept gates whether it may still
    /// move the snake.
    /// </summary>
    public class CreateAction
    {
        public bool accept;
        public Vector3 began_pos;
        public Vector3 current_pos;
        public Vector3 ended_pos;

        public CreateAction() { }

        /// <summary>
        /// Returns (x, y) unchanged until the distance after ScreenExten.pix2Inch reaches 0.2; then
        /// it clears accept and picks one of six 60° sectors by the swipe's angle from straight up.
        /// </summary>
        public int[] location(int x, int y)
        {
            int[] next_pos = new int[2] { x, y };

            float dis = ScreenExten.pix2Inch(Vector3.Distance(current_pos, began_pos));

            if (dis >= 0.2f)
            {
                accept = false;
                Vector3 v_forward = new Vector3(0, 1, 0);
                Vector3 v_gap = current_pos - began_pos;
                // Vector3.Angle is unsigned (0–180), so the horizontal sign makes rightward swipes
                // positive and leftward ones negative; e.g. right and slightly down gives about
                // +100, the down-right sector.
                int hori = (current_pos.x - began_pos.x < 0 ? -1 : 1);
                float angle = Vector3.Angle(v_forward, v_gap) * hori;
                if (angle >= -30 && angle < 30)
                {
                    next_pos[0] += 0;
                    next_pos[1] += 1;
                }
                else if (angle >= 30 && angle < 90)
                {
                    // On even columns the upper-right neighbour keeps row y; on odd columns it is
                    // row y + 1.
                    if (x % 2 == 0)
                    {
                        next_pos[0]++;
                        next_pos[1] += 0;
                    }
                    else
                    {
                        next_pos[0]++;
                        next_pos[1] += 1;
                    }
                }
                else if (angle >= 90 && angle < 150)
                {
                    if (x % 2 == 0)
                    {
                        next_pos[0]++;
                        next_pos[1] += -1;
                    }
                    else
                    {
                        next_pos[0]++;
                        next_pos[1] += 0;
                    }
                }
                else if (angle >= 150 || angle < -150)
                {
                    next_pos[0] += 0;
                    next_pos[1] += -1;
                }
                else if (angle >= -150 && angle < -90)
                {
                    if (x % 2 == 0)
                    {
                        next_pos[0] += -1;
                        next_pos[1] += -1;
                    }
                    else
                    {
                        next_pos[0] += -1;
                        next_pos[1] += 0;
                    }
                }
                else if (angle >= -90 && angle < -30)
                {
                    if (x % 2 == 0)
                    {
                        next_pos[0] += -1;
                        next_pos[1] += 0;
                    }
                    else
                    {
                        next_pos[0] += -1;
                        next_pos[1] += 1;
                    }
                }
            }

            return next_pos;
        }
    }
}
