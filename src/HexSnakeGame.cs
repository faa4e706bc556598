/*
 * Top-level game object: builds the UI canvas and a page book of developer, settings, main and
 * score-board pages, then starts and re-enters the hex snake gameplay. The start and replay
 * buttons both go through prePlayHexSnake, which flashes a mask and calls playHexSnake after 0.3
 * seconds. playHexSnake creates the gameplay once and reuses it on every later play. When gameplay
 * ends the book returns to the score-board page, and when it is suspended the book returns to the
 * main page.
 */
using UnityEngine;
using GameKit;

public class HexSnakeGame : Game
{
    public UIPageViewController gui_book;
	public BackgroundViewController gui_bg;
    public MainViewController gui_main;
    public SettingsViewController gui_settings;
    public ScoreBoardViewController gui_scoreboard;
    public DeveloperViewController gui_developer;
    public MaskViewController gui_mask;

    public Gameplay gameplay;

    public int play_count;

    public HexSnakeGame() { }

    public override void init()
    {
        base.init();

        // The canvas scales from a 1242×2208 reference, and matchWidthOrHeight 1 matches fully on
        // height, so layout follows screen height.
        UIRoot root = GUIMgr.Get().createRoot("GUI");
        root.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        root.canvas.worldCamera = Camera.main;
        root.canvas.pixelPerfect = true;
        root.canvas.planeDistance = 10f;
        root.scaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
        root.scaler.referenceResolution = new Vector2(1242f, 2208f);
        root.scaler.screenMatchMode = UnityEngine.UI.CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        root.scaler.matchWidthOrHeight = 1f;

		gui_bg = UIController.Create<BackgroundViewController> (root);
		gui_bg.show ();
		updates.Add(gui_bg);

        gui_book = UIController.Create<UIPageViewController>(root);
        updates.Add(gui_book);

        gui_developer = UIController.Create<DeveloperViewController>(gui_book.main_view);
        gui_developer.show();
        // Pages are added in the order developer, settings, main, score board; setMainPage later
        // makes main the current page.
        gui_book.addPage(gui_developer.view);

        gui_settings = UIController.Create<SettingsViewController>(gui_book.main_view);
        gui_settings.show();
        gui_book.addPage(gui_settings.view);

        gui_main = UIController.Create<MainViewController>(gui_book.main_view);
        gui_main.show();
        gui_book.addPage(gui_main.view);
        gui_main.onStartGame += prePlayHexSnake;
        updates.Add(gui_main);

        gui_scoreboard = UIController.Create<ScoreBoardViewController>(gui_book.main_view);
        gui_scoreboard.show();
        gui_scoreboard.onReplayGame += prePlayHexSnake;
        gui_book.addPage(gui_scoreboard.view);

        gui_book.setMainPage(gui_main.view);

        gui_mask = UIController.Create<MaskViewController>(root);
        gui_mask.hide(true, 0f);

        gui_book.show();

		AudioMgr.Get().playMusic ("the_night_sky", true);

        enable();
    }

    public override void start()
    { }

    public void prePlayHexSnake()
    {
        gui_mask.flash();
        // The book stays disabled until backMain or endedHexSnake enables it again.
        gui_book.disable();

        Timer replay_timer =new Timer().setTimer(0.3f).setComplete(playHexSnake);

        mgr_timer.push(replay_timer);
    }

    public void playHexSnake()
    {
        gui_book.hide();
        if (gameplay != null)
        {
            Debug.Log(play_count);
            if (play_count >= 3)
            {
                UnityAds.Show();
                play_count = 0;
            }
            else
            {
                play_count++;
            }
            gameplay.start();
        }
        else
        {
            gameplay = new HexSnakePlay();
            gameplay.init();
            gameplay.start();
            updates.Add(gameplay);

            // Handlers are attached only when the gameplay is created, since later plays reuse the
            // same object.
            gameplay.onEnded += endedHexSnake;
			gameplay.onSuspend += backMain;
        }
    }

	public void backMain()
    {
        gui_book.enable();
        gui_book.show();
        gui_scoreboard.review();
        gui_settings.view.localization();
        gui_book.setMainPage(gui_main.view);
    }

    public void endedHexSnake()
    {
        // Refreshes localized text and makes the score board the current page before afterPlay
        // runs and the book is shown.
        gui_book.enable();
        gui_scoreboard.view.localization();
        gui_settings.view.localization();
        gui_book.setMainPage(gui_scoreboard.view);
        gui_scoreboard.afterPlay();
        gui_book.show(true, 0.6f);
    }

    public override void destroy()
    {
        base.destroy();
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void fixedUpdate(float dt)
    {
        base.fixedUpdate(dt);
    }

    public override void pause(bool state)
    {
        // The state argument is ignored: any call forwards to gameplay.pause, which autosaves a
        // running game when that setting is on.
        if (gameplay != null)
        {
            gameplay.pause();
        }
    }

    public void enable()
    {
        base.enable();
    }

    public void disable()
    {
        base.disable();
    }
}
