/*
 * Loads the TextAsset at localization/ plus the language code from the asset cache and maps its
 * JSON onto languages, so the file needs a languages object of string pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using GameKit;

//加载json数据到Dictionary
public class Localization 
{
    public Dictionary<string, string> languages;

    public Localization()
    {
    }

    public static Localization Create(GameKit.Language language)
    {
        TextAsset asset = GameKit.AssetsMgr.Get().cache.getObject("localization/" + language.code) as TextAsset;

        return JsonMapper.ToObject<Localization>(asset.text);
    }
}
