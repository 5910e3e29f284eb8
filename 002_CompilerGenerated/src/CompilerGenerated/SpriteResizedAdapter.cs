/*
 * Wraps an `n` as a SpriteRoot.SpriteResizedDelegate: Adapt builds an adapter whose Invoke passes
 * the new width, height and sprite straight to the stored callable.
 */
using UnityEngine;
using System;

namespace CompilerGenerated{
	[Serializable]
	internal sealed class SpriteResizedAdapter{
		public SpriteResizedAdapter (n from) {
			this.callable = from;
		}

		public void Invoke (float newWidth, float newHeight, SpriteRoot sprite) {
			this.callable.Invoke (newWidth, newHeight, sprite);
		}

		public static SpriteRoot.SpriteResizedDelegate Adapt (n from) {
			return new SpriteRoot.SpriteResizedDelegate (new SpriteResizedAdapter (from).Invoke);
		}

		protected n callable;
	}


}
