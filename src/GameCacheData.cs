/*
 * Keeps a lazily created singleton that holds an in-progress game snapshot, and persists it to a
 * file named cache under the persistent data path as AES-encrypted JSON via LitJson. Load replaces
 * the singleton with the decoded file when it has content, Save serializes the current one, and
 * Clear drops the snapshot and saves at once.
 */
using UnityEngine;
using GameKit;
using LitJson;

public class GameCacheData
{
    static GameCacheData _instance;
    public bool has_cache;
    public HexSnakePlayData gameplay_data;

    public GameCacheData() { }

    public static GameCacheData Get()
    {
        if (_instance == null)
        {
            _instance = new GameCacheData();
            _instance.init();
            return _instance;
        }
        return _instance;
    }

    public static void Set(GameCacheData obj)
    {
        _instance = obj;
    }

    public void init()
    {
    }

    public static void Clear()
    {
        Get().has_cache = false;
        Get().gameplay_data = null;
        Save();
    }

    public static void Load()
    {
        string path = string.Format(Application.persistentDataPath + "/{0}", "cache");
		string content = FileExten.Load(path);

		if (!string.IsNullOrEmpty(content))
		{
            string raw = GameKit.Securer.AES.decrypt(content);
            GameCacheData obj = JsonMapper.ToObject<GameCacheData>(raw);
            Set(obj);
		}
        // Ensures an instance exists even when the file was empty or missing.
        Get();
    }

    public static void Save()
    {
        string buffer = JsonMapper.ToJson(Get());
		string path = string.Format(Application.persistentDataPath + "/{0}", "cache");
        string content = GameKit.Securer.AES.encrypt(buffer);
        FileExten.Save(content, path);
    }
}
