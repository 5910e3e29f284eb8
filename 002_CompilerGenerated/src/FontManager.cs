/*
 * Picks a font by size from an inspector-set array; getFont goes through the instance set in
 * Awake.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FontManager : MonoBehaviour
{
	public UnityEngine.Font[] fonts;
	[System.NonSerialized]
	public static FontManager instance;
	
	// Use this for initialization
	public virtual void Awake () {
		instance = this;
	}
	
	public static Font getFont(int size)
	{
		return instance.iGetFont(size);
	}
	
	public virtual Font iGetFont(int size)
	{
		// Integer division truncates toward zero: size 24 gives 2, while size 10 gives -1, which
		// is then clamped to 0.
		int num = (size-16)/4;
		
		if(num < 0)
			num = 0;
		
		if(num > fonts.Length-1)
			num = fonts.Length-1;
		
		return fonts[num];
	}
}
