using UnityEngine;


//设置数据,用于管理设置界面数据
public class SettingData
{
    /// <summary>
    /// 是否是夜晚模式
    /// </summary>
    /// <value><c>true</c> if this instance is night mode; otherwise, <c>false</c>.</value>
    public bool is_night_mode;

    /// <summary>
    /// 隐藏游戏中道具tool
    /// </summary>
    /// <value><c>true</c> is hide tools; otherwise, <c>false</c>.</value>
    public bool is_hide_tools;

    /// <summary>
    /// 是否开启自动存档
    /// </summary>
    /// <value><c>true</c> if this instance is auto save; otherwise, <c>false</c>.</value>
    public bool is_auto_save = true;

    /// <summary>
    /// 当前语言
    /// </summary>
    public string language = Application.systemLanguage.ToString();


    /// <summary>
    /// 是否打开背景音乐
    /// </summary>
    /// <value><c>true</c> if this instance is music; otherwise, <c>false</c>.</value>
    public bool is_music = true;

    /// <summary>
    /// 是否打开音效
    /// </summary>
    /// <value><c>true</c> if this instance is sound effect; otherwise, <c>false</c>.</value>
    public bool is_sound_effect = true;

    public SettingData()
    {
    }
}
