using System.Collections.Generic;
using UnityEngine;

namespace GameKit
{
	public delegate void Callback();

	public delegate void Callback<T>(T arg);

	/// <summary>
	/// Anything ticked by an owner's update list; disable locks it, enable unlocks it.
	/// </summary>
	public interface IUpdate
	{
		void update(float dt);

		void fixedUpdate(float dt);

		void enable();

		void disable();
	}

	/// <summary>
	/// The MonoBehaviour messages the engine sends.
	/// </summary>
	public interface IBehavior
	{
		void Awake();

		void Start();

		void Update();

		void LateUpdate();

		void FixedUpdate();
	}

	public interface IApplication
	{
		void OnApplicationFocus(bool status);

		void OnApplicationPause(bool status);

		void OnApplicationQuit();
	}

	public interface ICell
	{
		float width { get; set; }

		float height { get; set; }

		int x { get; set; }

		int y { get; set; }
	}

	public interface IObject
	{
		GameObject obj { get; set; }
	}

	public interface IPosition
	{
		Vector2 position { get; set; }
	}

	public interface IGrid
	{
		List<ICell> cells { get; set; }

		Rect rect { get; set; }

		Offset padding { get; set; }

		Vector2 spacing { get; set; }

		Pivot child_alignment { get; set; }

		int constraint_count { get; set; }
	}

	public interface ITouch
	{
		void touchBegan(InputInfo input);

		void touchMove(InputInfo input);

		void touchEnded(InputInfo input);
	}

	/// <summary>
	/// An input receiver that can be switched on and off.
	/// </summary>
	public interface IInput
	{
		bool handling { get; set; }

		void on();

		void off();
	}

	public interface ICacheData
	{
		string toData(bool is_encrypt);
	}

	public struct Offset
	{
		public float left, top, right, bottom;
	}

	public enum Pivot { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

	public class InputInfo
	{
		/// <summary>
		/// Screen position in pixels.
		/// </summary>
		public Vector3 position;
	}
}
