/*
 * Lazily created singletons for input, assets, audio and localization. InputMgr polls mouse button
 * 0 each update and turns down, held and up states into began, move and ended calls on its bound
 * handlers. AudioMgr loads clips through AssetsMgr's cache, so each clip path is read from
 * Resources once. LocalizationMgr keeps the supported languages and the current Localization table
 * that load reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameKit
{
	/// <summary>
	/// Polls the engine's mouse (button 0) each update and feeds every bound touch handler.
	/// </summary>
	public class InputMgr : IUpdate
	{
		private static InputMgr _instance;

		private List<ITouch> handlers = new List<ITouch>();

		private Vector3 last_position;

		private bool locked;

		public static InputMgr Get()
		{
			if (_instance == null)
			{
				_instance = new InputMgr();
			}
			return _instance;
		}

		public void bind(ITouch handler)
		{
			// Binding the same handler twice still delivers each event once.
			if (!this.handlers.Contains(handler))
			{
				this.handlers.Add(handler);
			}
		}

		public void update(float dt)
		{
			// Presses and releases that happen while locked are not seen, so a handler can get a
			// began with no ended.
			if (this.locked)
			{
				return;
			}
			Vector3 position = Input.mousePosition;
			// For a swipe, the first pressed frame sends began. Each frame where the position
			// changes sends a move. The release at the last position sends only ended.
			if (Input.GetMouseButtonDown(0))
			{
				this.last_position = position;
				this.send(0, position);
			}
			// A move made on the release frame is reported before the end.
			else if ((Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) && (position.x != this.last_position.x || position.y != this.last_position.y))
			{
				this.last_position = position;
				this.send(1, position);
			}
			if (Input.GetMouseButtonUp(0))
			{
				this.send(2, position);
			}
		}

		// phase: 0 began, 1 move, 2 ended.
		private void send(int phase, Vector3 position)
		{
			// All handlers receive the same InputInfo instance for one event.
			InputInfo info = new InputInfo { position = position };
			for (int i = 0; i < this.handlers.Count; i++)
			{
				if (phase == 0)
				{
					this.handlers[i].touchBegan(info);
				}
				else if (phase == 1)
				{
					this.handlers[i].touchMove(info);
				}
				else
				{
					this.handlers[i].touchEnded(info);
				}
			}
		}

		public void fixedUpdate(float dt)
		{
		}

		public void enable()
		{
			this.locked = false;
		}

		public void disable()
		{
			this.locked = true;
		}
	}

	public class AssetsMgr
	{
		private static AssetsMgr _instance;

		public AssetsCache cache = new AssetsCache();

		public static AssetsMgr Get()
		{
			if (_instance == null)
			{
				_instance = new AssetsMgr();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Resources loads, each path loaded once.
	/// </summary>
	public class AssetsCache
	{
		private Dictionary<string, Object> objects = new Dictionary<string, Object>();

		private Dictionary<string, Sprite[]> atlases = new Dictionary<string, Sprite[]>();

		public Object getObject(string path)
		{
			Object obj;
			// A cached entry that has since been destroyed compares equal to null and is reloaded.
			// A failed load is not cached, so it is retried on every call.
			if (!this.objects.TryGetValue(path, out obj) || obj == null)
			{
				obj = Resources.Load(path);
				if (obj != null)
				{
					this.objects[path] = obj;
				}
			}
			return obj;
		}

		public Sprite[] loadAtlas(string path)
		{
			Sprite[] sprites;
			if (!this.atlases.TryGetValue(path, out sprites))
			{
				// An empty result is cached too, so a missing atlas is not looked up again.
				sprites = Resources.LoadAll<Sprite>(path);
				this.atlases[path] = sprites;
			}
			return sprites;
		}
	}

	/// <summary>
	/// Music and sound effects, each switchable; clips are loaded from "audio/&lt;name&gt;".
	/// </summary>
	public class AudioMgr
	{
		private static AudioMgr _instance;

		private GameObject obj;

		private AudioSource music;

		private AudioSource effect;

		private bool is_music = true;

		private bool is_audio = true;

		public static AudioMgr Get()
		{
			// If the host GameObject was destroyed, a fresh manager is built, and its music and
			// effect switches start on again.
			if (_instance == null || _instance.obj == null)
			{
				_instance = new AudioMgr();
			}
			return _instance;
		}

		private AudioMgr()
		{
			this.obj = new GameObject("AudioMgr");
			// The object survives scene loads, so music keeps playing across scenes.
			Object.DontDestroyOnLoad(this.obj);
			this.music = this.obj.AddComponent<AudioSource>();
			this.effect = this.obj.AddComponent<AudioSource>();
		}

		private AudioClip load(string name)
		{
			return AssetsMgr.Get().cache.getObject("audio/" + name) as AudioClip;
		}

		public void playMusic(string name, bool loop)
		{
			this.music.Stop();
			// With music off, the clip is still stored, so setMusic(true) can start it later. A
			// missing clip leaves the source empty.
			this.music.clip = this.load(name);
			this.music.loop = loop;
			if (this.is_music && this.music.clip != null)
			{
				this.music.Play();
			}
		}

		public void playEffect(string name)
		{
			// With effects off, the clip is not even loaded.
			if (!this.is_audio)
			{
				return;
			}
			AudioClip clip = this.load(name);
			if (clip != null)
			{
				// PlayOneShot lets effects overlap on the one source.
				this.effect.PlayOneShot(clip);
			}
		}

		/// <summary>
		/// Off stops the music; on plays the current music again.
		/// </summary>
		public void setMusic(bool on)
		{
			this.is_music = on;
			if (!on)
			{
				this.music.Stop();
			}
			else if (this.music.clip != null && !this.music.isPlaying)
			{
				this.music.Play();
			}
		}

		public void setAudio(bool on)
		{
			this.is_audio = on;
		}
	}

	public class Language
	{
		public string code;

		public string name;

		public SystemLanguage type;

		public static Language Chinese()
		{
			return new Language { code = "zh", name = "中文", type = SystemLanguage.Chinese };
		}

		public static Language English()
		{
			return new Language { code = "en", name = "English", type = SystemLanguage.English };
		}
	}

	public class LocalizationMgr
	{
		private static LocalizationMgr _instance;

		public Language current_language;

		private List<Language> languages = new List<Language>();

		private Localization local;

		public static LocalizationMgr Get()
		{
			if (_instance == null)
			{
				_instance = new LocalizationMgr();
			}
			return _instance;
		}

		public void supportLanguage(Language[] languages)
		{
			this.languages = new List<Language>(languages);
		}

		/// <summary>
		/// typeName is a SystemLanguage name; one no supported language has falls back to English.
		/// </summary>
		public void setLanguage(string typeName)
		{
			// This matches the enum name exactly: "Chinese" matches Chinese, but a name not in the
			// list falls back to English.
			Language language = this.languages.Find(item => item.type.ToString() == typeName);
			if (language == null)
			{
				language = this.languages.Find(item => item.type == SystemLanguage.English);
			}
			this.use(language);
		}

		/// <summary>
		/// Makes the next supported language current, wrapping round, and returns it.
		/// </summary>
		public Language nextSupportLanguage()
		{
			// A current language outside the list gives index -1, so the first language is picked.
			// An empty list makes the modulo throw.
			int index = this.languages.IndexOf(this.current_language);
			this.use(this.languages[(index + 1) % this.languages.Count]);
			return this.current_language;
		}

		/// <summary>
		/// The text for key in the current language, or the key itself when it has none.
		/// </summary>
		public string load(string key)
		{
			string text;
			// A missing table or key returns the key itself, so untranslated keys show as-is.
			if (this.local != null && this.local.languages != null && this.local.languages.TryGetValue(key, out text))
			{
				return text;
			}
			return key;
		}

		private void use(Language language)
		{
			this.current_language = language;
			this.local = Localization.Create(language);
		}
	}
}
