namespace CompilerGenerated{
	/// <summary>
	/// The callable wrapped by AnimCompleteAdapter.
	/// </summary>
	internal delegate void l ();

	/// <summary>
	/// The callable wrapped by SpriteResizedAdapter.
	/// </summary>
	internal delegate void n (float newWidth, float newHeight, SpriteRoot sprite);
}
