/*
 * Unity entry component that boots the game once and then drives it. Start registers float support
 * for LitJson, loads cached and global data, and configures languages, atlases, frame rate, audio
 * and input. It then creates and starts HexSnakeGame and starts the ad SDK. Every frame and
 * physics step is forwarded to the updates list, with the input manager first and the game second.
 */
using System;
using GameKit;
using LitJson;
using UnityEngine;
using System.Collections.Generic;
using Heyzap;

public class Main : MonoBehaviour,IBehavior,IApplication
{
    public Game game;

    public List<IUpdate> updates;

    public void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        //register LitJson
        JsonMapper.RegisterExporter<float>((float obj,JsonWriter writer) =>{
            // LitJson handles doubles but not floats, so floats are written as doubles and doubles
            // are read back as floats; this must happen before any Load maps saved float fields.
            writer.Write(Convert.ToDouble(obj));});
        JsonMapper.RegisterImporter((double input) => { return Convert.ToSingle(input); });

        //initialize updates
        updates = new List<IUpdate>();

        //load data
        GameCacheData.Load();
        // Loaded before audio and language are configured below, because those steps read the
        // saved settings.
        GameGlobalData.Load();
        
        //localization support
        GameKit.LocalizationMgr.Get().supportLanguage(new Language[]{
            GameKit.Language.Chinese(),GameKit.Language.English()});

        GameKit.AssetsMgr.Get().cache.loadAtlas("gameplay/atlas/obj");
        GameKit.AssetsMgr.Get().cache.loadAtlas("gameplay/atlas/polygon");


        //app
        Application.targetFrameRate = 45;

        //audio
        GameKit.AudioMgr.Get().setAudio(GameGlobalData.Get().setting.is_sound_effect);
        GameKit.AudioMgr.Get().setMusic(GameGlobalData.Get().setting.is_music);

        //local
        GameKit.LocalizationMgr.Get().setLanguage(GameGlobalData.Get().setting.language);

        //input mgr
        updates.Add(GameKit.InputMgr.Get());

        //game 
        game = new HexSnakeGame();
        game.init();
        game.start();
        updates.Add(game);

        //ads
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID",HeyzapAds.FLAG_NO_OPTIONS);
        HZIncentivizedAd.Fetch();
        HZInterstitialAd.Fetch();
    }

    public void Awake()
    {
        
    }

    public void Update()
    {
        for(int i=0;i<updates.Count ; i++)
        {
            updates[i].update(Time.deltaTime);
        }
    }

    public void LateUpdate()
    {
        
    }

	public void FixedUpdate()
	{
		for(int i=0;i<updates.Count ; i++)
		{
			updates[i].fixedUpdate(Time.fixedDeltaTime);
		}
	}
		
    public void OnApplicationFocus(bool status)
    {
       
    }

    public void OnApplicationPause(bool status)
    {
        if(status)
        {
            if(game!=null)
            {
                // Only pausing is forwarded; resuming does not unpause the game here.
                game.pause(true);
            }
        }

    }

    public void OnApplicationQuit()
    {

    }
}
