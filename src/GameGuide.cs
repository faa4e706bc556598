/*
 * Runs the tutorial overlays: a first-play slide walkthrough and one-off tips for skipping a
 * colour and for undo. Each step shows a pointer and localized tip text, then readGuide holds off
 * touch for a moment. The next step runs only when the gameplay calls complete while guiding,
 * which invokes the queued onAction. Final steps set the matching flag in GameGlobalData, save it
 * and hide the overlay.
 */
using UnityEngine;
using GameKit;

public class GameGuide
{
    public GuideViewController gui_guide;
	public HexSnakePlay gameplay;

    /// <summary>
    /// True from a tip's start until finish runs; while false, complete does nothing.
    /// </summary>
    private bool guiding = false;

    /// <summary>
    /// Holds the next step for the active tip; complete invokes it.
    /// </summary>
    private Callback onAction;

    public GameGuide() { }

	public void init()
    {
        gui_guide = UIController.Create<GuideViewController>(GUIMgr.Get().getRoot("GUI"));
    }
    
    /// <summary>
    /// 游戏开始引导
    /// </summary>
    public void start()
    {
        if (!GameGlobalData.Get().play.is_guided)
        {
            guiding = true;
            // Slide chain order is doSlide, doPreview, doPreMerge, doGetScore, finish; each step
            // clears onAction before adding the next, so only one handler is ever queued.
            onAction += doSlide;

            gui_guide.show();
            gui_guide.showPointer();

            // The pointer starts on the grid cell under the snake head; nodes is indexed as [row
            // y, column x].
            int from_x = gameplay.snake.head.x;
            int from_y = gameplay.snake.head.y;
            Vector3 start_pos = gameplay.grid.nodes[from_y, from_x].obj.transform.position;
            // Points to the row above the head, or below it when a resumed head is on the top row.
            int to_y = from_y + 1 < gameplay.grid.row ? from_y + 1 : from_y - 1;
            Vector3 end_pos = gameplay.grid.nodes[to_y, from_x].obj.transform.position;

            gui_guide.movePointer(start_pos);
            gui_guide.showTip(LocalizationMgr.Get().load("ui/Guide_Slide"));
            gui_guide.moveTip();
            gui_guide.setPointerAnim(start_pos, end_pos);

            readGuide();
        }
    }

    /// <summary>
    /// Blocks swipes for 1.25 seconds after each tip appears; input comes back through
    /// gameplay.onTouch on the gameplay timer manager.
    /// </summary>
    public void readGuide()
    {
        gameplay.offTouch();
        gameplay.mgr_timer.push(new Timer().setTimer(1.25f).setComplete(gameplay.onTouch));
    }

    /// <summary>
    /// Drops the pending step but leaves every guided flag unchanged, so an unfinished walkthrough
    /// shows again at the next start.
    /// </summary>
    public void hide()
    {
        gui_guide.hide();
        onAction = null;
    }
    /// <summary>
    /// Sets only the walkthrough flag; the skip and undo steps set their own flags before calling
    /// this.
    /// </summary>
    public void finish()
    {
        gui_guide.hide();
        guiding = false;
        GameGlobalData.Get().play.is_guided = true;
        GameGlobalData.Save();
    }

    /// <summary>
    /// 技能引导
    /// </summary>
    public void tipSkip()
    {
        if (GameGlobalData.Get().play.skip_guided)
            return;

        guiding = true;
        gui_guide.show();
        // Clearing first means a skip tip raised mid-walkthrough replaces the pending walkthrough
        // step.
        onAction = null;
        onAction += doSkip;

		gui_guide.showPointer();

		Vector3 start_pos = gameplay.gui_gameplay.view.power_gauge.position;

		gui_guide.movePointer(start_pos);
		gui_guide.showTip(LocalizationMgr.Get().load("ui/Guide_SkipColor"));
		gui_guide.moveTip();

        readGuide();
    }

    public void tipUndo()
    {
        if (GameGlobalData.Get().play.undo_guided)
            return;

        guiding = true;
        onAction += doUndo;
		gui_guide.show();
        gui_guide.showPointer();

        // The pointer animates from the current head back to the previous head, the cell that a
        // swipe onto undoes the move.
        Vector3 start_pos = gameplay.snake.head.obj.transform.position;
        Vector3 end_pos = gameplay.snake.last_head.obj.transform.position;

        gui_guide.movePointer(end_pos);
        gui_guide.showTip(LocalizationMgr.Get().load("ui/Guide_Undo"));
        gui_guide.moveTip();
        gui_guide.setPointerAnim(start_pos, end_pos);

        readGuide();
    }

    void doSkip()
    {
        onAction = null;
        GameGlobalData.Get().play.skip_guided = true;
        GameGlobalData.Save();
        finish();
    }

    void doUndo()
    {
        onAction = null;
        GameGlobalData.Get().play.undo_guided = true;
        GameGlobalData.Save();
		// Turns on the score board's undo flag, which moveNext reads and passes to
		// snake.createNewHead.
		gameplay.score_board.undo = true;
        finish();
    }

    void doSlide()
    {
        onAction = null;
        onAction += doPreview;

        gui_guide.showPointer();

        Vector3 start_pos = gameplay.gui_gameplay.view.power_gauge.position;

		gui_guide.movePointer(start_pos);
        gui_guide.showTip(LocalizationMgr.Get().load("ui/Guide_Preview"));
        gui_guide.moveTip();

        readGuide();
    }

    void doPreview()
    {
        onAction = null;
        onAction += doPreMerge;

        gui_guide.showPointer();

        int from_x = gameplay.snake.head.x;
        int from_y = gameplay.snake.head.y;
        Vector3 start_pos = gameplay.grid.nodes[from_y, from_x].obj.transform.position;

        gui_guide.movePointer(start_pos);
        gui_guide.showTip(LocalizationMgr.Get().load("ui/Guide_PreMerge"));
        gui_guide.moveTip();

        readGuide();
    }

    void doPreMerge()
    {
        onAction = null;
        onAction += doGetScore;
        gui_guide.showPointer();

        Vector3 start_pos = gameplay.gui_gameplay.view.score.transform.position;

        gui_guide.movePointer(start_pos);
        gui_guide.showTip(LocalizationMgr.Get().load("ui/Guide_GetScore"));
        gui_guide.moveTip();

        readGuide();
    }

    void doGetScore()
    {
        onAction = null;
        finish();
    }

    /// <summary>
    /// Called from HexSnakePlay.undoMove after a successful undo; runs the queued step only while a
    /// tip is active.
    /// </summary>
    public void complete()
    {
        if (!guiding)
            return;
            
        if (onAction != null) onAction();
    }
}
