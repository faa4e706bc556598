/*
 * Keeps one lazily created instance that holds purchase privileges, settings and play records, and
 * persists that instance as a whole. Load reads the file under the persistent data path, decrypts
 * it, maps the JSON back into an instance and installs it with Set before Get. Without a file, Get
 * builds a fresh instance through init. Every mutating method changes one field and then calls
 * Save, which serializes the current instance, encrypts it and overwrites the same file.
 */
using GameKit;
using LitJson;
using UnityEngine;

//游戏全局变量,用于管理游戏相关数据
public class GameGlobalData
{
	private static GameGlobalData _instance;

    /// <summary>
    /// 玩家购买状态
    /// </summary>
    public GamePrivilege privilege;

    /// <summary>
    /// 设置数据,用于管理设置界面
    /// </summary>
    public SettingData setting;

    /// <summary>
    /// 游玩数据,用于管理游玩过程
    /// </summary>
    public UserPlayData play;

    public GameGlobalData()
    {
    }

    public static GameGlobalData Get()
    {
        // Only a newly created instance runs init; one installed by Set, such as a loaded one,
        // keeps the fields it came with.
        if (_instance == null)
        {
            _instance = new GameGlobalData();
            _instance.init();
            return _instance;
        }

       return _instance;
    }

    public static void Set(GameGlobalData obj)
    {
        _instance = obj;
    }

    public void init()
    {
        privilege = new GamePrivilege(); 
        setting = new SettingData();
        play = new UserPlayData();
    }

    //处理购买
    //------------Compose By GamePrivilege------------
    public void purchased(string id)
    {
        // An unknown id changes nothing but still reaches Save.
        if(id == "com.brasanex.hexslider.remove_ads")
        {
            privilege.possess_remove_ads = true;
        }
        else if(id == "com.brasanex.hexslider.skip_slider")
        {
            privilege.possess_skip_slider = true;
        }
        else if(id == "com.brasanex.hexslider.support_us")
        {
            Debug.Log("Thank your for support us!");
        }

        GameGlobalData.Save();
    }

    //------------Compose By SettingData------------
    public void toggleTools()
    {
        this.setting.is_hide_tools = !this.setting.is_hide_tools;
        GameGlobalData.Save();
    }

    public void toggleMusic()
    {
        this.setting.is_music = !this.setting.is_music;
        GameGlobalData.Save();
    }  

    public void toggleAutoSave()
    {
        this.setting.is_auto_save = !this.setting.is_auto_save;
        GameGlobalData.Save();
    }

    public void toggleAudioEffect()
    {
        this.setting.is_sound_effect = !this.setting.is_sound_effect;
        GameGlobalData.Save();
    }

    public void toggleNightMode()
    {
        this.setting.is_night_mode = !this.setting.is_night_mode;
        GameGlobalData.Save();
    }

    //------------Compose By UserPlayData------------
    public void setScore(int score,int step)
    {
       
        this.play.last_score = score;

        //防止进入gamePlay startGame时初始化分数 0
        if(score != 0)
        {
            // Example: with high_score 120, a score of 150 sets last_high_score to 120, high_score
            // to 150 and is_new_record to true. A score of 100 leaves both scores alone and sets
            // is_new_record to false, so an equal score is not a record.
            if(this.play.high_score < score)
            {
                this.play.last_high_score = this.play.high_score;
                this.play.high_score = score;
                this.play.is_new_record = true;
            }
            else
            {
                this.play.is_new_record = false;
            }
        }

        this.play.step = step;

        Save();
    }

    public void toggleGuide()
    {
        this.play.is_guided = !this.play.is_guided;
        GameGlobalData.Save();
    }

    public void toggleLanguage()
    {
        // Stores the string form of the type of the next supported language that LocalizationMgr
        // reports.
        this.setting.language = GameKit.LocalizationMgr.Get().nextSupportLanguage().type.ToString();

        GameGlobalData.Save();
    }

    //save and load
    public static void Load()
    {
        // Load and Save build the same path, so the file written by Save is the one read here.
        string url = string.Format(Application.persistentDataPath + "/{0}", "data");
        string data = FileExten.Load(url);
        if(!string.IsNullOrEmpty(data))
        {
            string ret = Securer.AES.decrypt(data);
            GameGlobalData globalData = JsonMapper.ToObject<GameGlobalData>(ret);
            GameGlobalData.Set(globalData);
        }
       
        GameGlobalData.Get();
    }

    public static void Save()
    {
        string json = JsonMapper.ToJson(GameGlobalData.Get());
        string url = string.Format(Application.persistentDataPath + "/{0}", "data");
        string ret = Securer.AES.encrypt(json);

        FileExten.Save(ret, url);
    }
}
