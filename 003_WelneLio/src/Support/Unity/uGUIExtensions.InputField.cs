/*
 * Adds uGUI helpers for integer-only entry, text assignment that waits a frame for multi-line
 * fields, and integer parsing that writes a fallback back into the field when parsing fails.
 */
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;
using System.Globalization;

namespace WelneLio.Support.Unity
{
	public static partial class uGUIExtensions
	{
		/// <summary>
		/// 整数値のみ入力できるようにする。
		/// </summary>
		public static void InitializeIngeterNumber(this InputField input, int digit)
		{
			// The limit counts every character, so a minus sign uses up one of the digits.
			input.characterLimit = digit;
			input.contentType = InputField.ContentType.IntegerNumber;
			input.characterValidation = InputField.CharacterValidation.Integer;
		}

		/// <summary>
		/// 複数行設定の場合、初期化直後だとLayoutElementが機能しないので遅らせて設定する。
		/// </summary>
		public static void InitializeText(this InputField input, string text)
		{
			if (input.lineType == InputField.LineType.SingleLine)
				input.text = text;
			else
				TaskHelper.DelayFrame(1).Then(_ => input.text = text, input).FireAndForget();
		}

		public static int ParseInt(this InputField input, int fallbackValue = 0)
		{
			int val;
			// Thousands separators follow the current culture, since no format provider is given.
			if (int.TryParse(input.text, NumberStyles.Integer | NumberStyles.AllowThousands, null, out val))
				return val;
			// A field that fails to parse, such as an empty one, is overwritten and then shows 0
			// by default.
			input.text = fallbackValue.ToString();
			return fallbackValue;
		}

		public static int ParseInt(this Text text, int fallbackValue = 0)
		{
			int val;
			// Unlike the InputField version this allows no thousands separators, so "1,234" fails
			// and is replaced by the fallback.
			if (int.TryParse(text.text, out val))
				return val;
			text.text = fallbackValue.ToString();
			return fallbackValue;
		}
	}
}
