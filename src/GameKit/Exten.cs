/*
 * Small extension and helper methods shared across GameKit. They cover GameObject lifetime and
 * parenting, RectTransform setters that return the rect so calls can chain, colour and alpha
 * setters, range and list helpers, text file load and save, and AES string encryption. The only
 * shared state is the AES key and IV bytes, built once when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace GameKit
{
	public static class UnityExten
	{
		public static GameObject Instance(this UnityEngine.Object obj)
		{
			// Instantiating a Component yields a Component clone, so the `as` cast returns null
			// for anything that is not a GameObject.
			return UnityEngine.Object.Instantiate(obj) as GameObject;
		}

		public static void Actively(this GameObject obj)
		{
			obj.SetActive(true);
		}

		public static void UnActively(this GameObject obj)
		{
			obj.SetActive(false);
		}

		/// <summary>
		/// The object's component of type T, added when it has none.
		/// </summary>
		public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
		{
			T component = obj.GetComponent<T>();
			if (component == null)
			{
				component = obj.AddComponent<T>();
			}
			return component;
		}

		public static void Destroy(this GameObject obj)
		{
			// Unity destroys the object at the end of the current frame, so it is still usable
			// until then.
			UnityEngine.Object.Destroy(obj);
		}

		// Children keep their local position, rotation and scale.
		public static void AddChild(this GameObject parent, GameObject child)
		{
			// worldPositionStays is false, so a child's local values are kept and its world
			// placement follows the new parent.
			child.transform.SetParent(parent.transform, false);
		}

		public static void AddChild(this Transform parent, Transform child)
		{
			child.SetParent(parent, false);
		}

		public static RectTransform AddChild(this RectTransform parent, GameObject child)
		{
			child.transform.SetParent(parent, false);
			// This returns the parent, not the child, so a chain goes on adding to the same
			// parent.
			return parent;
		}
	}

	public static class UIExten
	{
		/// <summary>
		/// Sets the text of the button's child named "Text".
		/// </summary>
		public static void SetLabel(this Button button, string label)
		{
			// A button with no child named "Text" makes Find return null and the call throw.
			button.transform.Find("Text").GetComponent<Text>().text = label;
		}

		// Colours keep the current alpha.
		public static void setColor(this Graphic graphic, Color color)
		{
			// For example, setting red on a graphic at alpha 0.3 leaves it red at 0.3.
			color.a = graphic.color.a;
			graphic.color = color;
		}

		public static void setColor(this SpriteRenderer renderer, Color color)
		{
			color.a = renderer.color.a;
			renderer.color = color;
		}

		public static void setAlpha(this Graphic graphic, float alpha)
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}

		public static void setAlpha(this SpriteRenderer renderer, float alpha)
		{
			Color color = renderer.color;
			color.a = alpha;
			renderer.color = color;
		}

		/// <summary>
		/// Anchors and pivot to the centre, no offset or size, unit scale, no rotation.
		/// </summary>
		public static RectTransform Reset(this RectTransform rect)
		{
			Vector2 center = new Vector2(0.5f, 0.5f);
			rect.anchorMin = center;
			rect.anchorMax = center;
			rect.pivot = center;
			rect.anchoredPosition = Vector2.zero;
			// With centred anchors, a zero sizeDelta means zero size until setWidth or setHeight
			// is called.
			rect.sizeDelta = Vector2.zero;
			rect.localScale = Vector3.one;
			rect.localRotation = Quaternion.identity;
			return rect;
		}

		public static RectTransform setAnchor(this RectTransform rect, UIAnchor anchor)
		{
			switch (anchor)
			{
				case UIAnchor.StretchStretch:
					rect.anchorMin = new Vector2(0f, 0f);
					rect.anchorMax = new Vector2(1f, 1f);
					break;
				case UIAnchor.StretchCenter:
					rect.anchorMin = new Vector2(0.5f, 0f);
					rect.anchorMax = new Vector2(0.5f, 1f);
					break;
				case UIAnchor.TopLeft:
					// TopLeft puts both anchors at the parent's top-left corner, so
					// anchoredPosition is measured from that corner.
					rect.anchorMin = new Vector2(0f, 1f);
					rect.anchorMax = new Vector2(0f, 1f);
					break;
			}
			return rect;
		}

		public static RectTransform setPivot(this RectTransform rect, UIPivot pivot)
		{
			// UIPivot has only MiddleCenter, so the pivot is always the centre.
			rect.pivot = new Vector2(0.5f, 0.5f);
			return rect;
		}

		/// <summary>
		/// Insets from the anchor edges.
		/// </summary>
		public static RectTransform setPadding(this RectTransform rect, float left, float top, float right, float bottom)
		{
			// offsetMin is the bottom-left corner and offsetMax the top-right. Right and top are
			// negated so positive values move inward: setPadding(10, 20, 10, 20) on stretched
			// anchors insets 10 px at the sides and 20 px at top and bottom.
			rect.offsetMin = new Vector2(left, bottom);
			rect.offsetMax = new Vector2(-right, -top);
			return rect;
		}

		public static RectTransform setLeft(this RectTransform rect, float left)
		{
			rect.offsetMin = new Vector2(left, rect.offsetMin.y);
			return rect;
		}

		public static RectTransform setRight(this RectTransform rect, float right)
		{
			rect.offsetMax = new Vector2(-right, rect.offsetMax.y);
			return rect;
		}

		public static RectTransform setTop(this RectTransform rect, float top)
		{
			rect.offsetMax = new Vector2(rect.offsetMax.x, -top);
			return rect;
		}

		public static RectTransform setBottom(this RectTransform rect, float bottom)
		{
			rect.offsetMin = new Vector2(rect.offsetMin.x, bottom);
			return rect;
		}

		public static RectTransform setWidth(this RectTransform rect, float width)
		{
			// sizeDelta equals the size only when the anchors coincide. With stretched anchors it
			// adds to the anchored area.
			rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
			return rect;
		}

		public static RectTransform setHeight(this RectTransform rect, float height)
		{
			rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
			return rect;
		}

		/// <summary>
		/// Depth is the local z.
		/// </summary>
		public static RectTransform setDepth(this RectTransform rect, float depth)
		{
			Vector3 position = rect.localPosition;
			position.z = depth;
			rect.localPosition = position;
			return rect;
		}

		public static RectTransform setPosition(this RectTransform rect, Vector2 position)
		{
			rect.anchoredPosition = position;
			return rect;
		}

		public static RectTransform setAnchoredPositionX(this RectTransform rect, float x)
		{
			rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y);
			return rect;
		}

		public static RectTransform setAnchoredPositionY(this RectTransform rect, float y)
		{
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y);
			return rect;
		}

		public static RectTransform addAnchoredPositionX(this RectTransform rect, float x)
		{
			// This moves relative to the current position, e.g. x = 40 plus 10 gives 50.
			return rect.setAnchoredPositionX(rect.anchoredPosition.x + x);
		}

		public static RectTransform addAnchoredPositionY(this RectTransform rect, float y)
		{
			return rect.setAnchoredPositionY(rect.anchoredPosition.y + y);
		}
	}

	public static class ValueExten
	{
		public static bool InRange(float value, float min, float max)
		{
			// Both ends are included. If min is greater than max, no value is in range.
			return value >= min && value <= max;
		}

		/// <summary>
		/// Both ends included, in either order.
		/// </summary>
		public static bool InRangeR(this float value, float a, float b)
		{
			// InRangeR(5, 10, 0) is true, because the bounds are sorted first.
			return value >= Mathf.Min(a, b) && value <= Mathf.Max(a, b);
		}

		public static float Limit(this float value, float min, float max)
		{
			return Mathf.Clamp(value, min, max);
		}
	}

	public static class ListExten
	{
		public static T Pick<T>(this List<T> list)
		{
			// The integer Random.Range excludes its upper bound, so any index can be picked. The
			// pick follows UnityEngine.Random's seed. An empty list gives index 0, which throws.
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		public static T PickUp<T>(this List<T> list, int index)
		{
			T item = list[index];
			// The item is removed, so later indices shift down by one.
			list.RemoveAt(index);
			return item;
		}
	}

	public static class ScreenExten
	{
		public static float pix2Inch(float pixels)
		{
			// Screen.dpi is 0 when the device does not report it, which makes the result infinite.
			return pixels / Screen.dpi;
		}
	}

	public static class FileExten
	{
		/// <summary>
		/// The file's text, or null when there is no file.
		/// </summary>
		public static string Load(string path)
		{
			// Callers must handle null for a missing file.
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		public static void Save(string content, string path)
		{
			string folder = Path.GetDirectoryName(path);
			// A bare file name has no folder part and is written relative to the working
			// directory.
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			// An existing file is overwritten whole.
			File.WriteAllText(path, content);
		}
	}

	public static class Securer
	{
		/// <summary>
		/// AES-256 CBC with PKCS7 padding under the game's fixed key and IV; cipher text is Base64.
		/// </summary>
		public static class AES
		{
			/// <summary>
			/// The UTF-8 bytes are used as the key. Aes only accepts 16-, 24- or 32-byte keys and a
			/// 16-byte IV, so the setters in create throw for any other length.
			/// </summary>
			private static readonly byte[] key = Encoding.UTF8.GetBytes("HexSnake#GameKit#Secure#Key!2016");

			private static readonly byte[] iv = Encoding.UTF8.GetBytes("HexSnake#IV#0016");

			public static string encrypt(string text)
			{
				byte[] data = Encoding.UTF8.GetBytes(text);
				using (Aes aes = create())
				using (ICryptoTransform transform = aes.CreateEncryptor())
				{
					// PKCS7 always pads to whole 16-byte blocks, so 5 bytes of text become 16
					// bytes, which is 24 Base64 characters. Empty text also becomes one block.
					return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
				}
			}

			public static string decrypt(string text)
			{
				// Text that is not Base64 throws FormatException here. Cipher text under another
				// key usually fails the padding check and throws.
				byte[] data = Convert.FromBase64String(text);
				using (Aes aes = create())
				using (ICryptoTransform transform = aes.CreateDecryptor())
				{
					return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
				}
			}

			private static Aes create()
			{
				// Each call builds and disposes its own Aes, so calls share no transform state.
				Aes aes = Aes.Create();
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				aes.Key = key;
				aes.IV = iv;
				return aes;
			}
		}
	}
}
