/*
 * Draws immediate-mode GUI text fields through one static helper, InputField, which the password,
 * e-mail and name wrappers call with fixed settings. Secure fields become password fields masked
 * with an asterisk, and the others are plain text fields. A maxLength of zero or less means no
 * length limit.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class iOSUI : MonoBehaviour
{
	[NonSerialized]
	private static iPhoneKeyboard kb;
	[NonSerialized]
	public static GUIStyle textfieldStyle;
	public iOSUI()
	{
	}
	[NonSerialized]
	private static int currentIOSInputField = -1;
	public static string InputField(int fieldID, Rect rect, string text, int maxLength, iPhoneKeyboardType keyboardType, bool secure, bool autocorrect)
	{
		// Copy of the skin's textfield style, kept only when no shared style has been set.
		GUIStyle tmp = new GUIStyle((GUIStyle)"textfield");
		if ((object)textfieldStyle != null)
		{
			tmp = textfieldStyle;
		}
		if (!secure)
		{
			
			if (maxLength <= 0)
			{
				return GUI.TextField(rect, text, tmp);
			}
			return GUI.TextField(rect, text, maxLength, tmp);
		}
		
		if (maxLength <= 0)
		{
			// Indexing the string "*" yields the asterisk character used as the mask.
			return GUI.PasswordField(rect, text, "*"[0]);
		}
		return GUI.PasswordField(rect, text, "*"[0], maxLength);
	}
	public static string PWField(int fieldID, Rect rect, string text, int maxLength)
	{
		return InputField(fieldID, rect, text, maxLength, iPhoneKeyboardType.Default, true, false);
	}
	public static string EMailField(int fieldID, Rect rect, string text)
	{
		// E-mail fields are capped at 64 characters and never masked.
		return InputField(fieldID, rect, text, 64, iPhoneKeyboardType.EmailAddress, false, false);
	}
	public static string NameField(int fieldID, Rect rect, string text, int maxLength)
	{
		return InputField(fieldID, rect, text, maxLength, iPhoneKeyboardType.Default, false, false);
	}
	public virtual void Main()
	{
	}
}
