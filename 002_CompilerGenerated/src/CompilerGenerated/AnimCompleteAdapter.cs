/*
 * Wraps an `l` as a SpriteBase.AnimCompleteDelegate: Adapt builds an adapter whose Invoke ignores
 * the sprite and calls the stored callable.
 */
using System;

namespace CompilerGenerated{
	[Serializable]
	internal sealed class AnimCompleteAdapter{
		public AnimCompleteAdapter (l from) {
			this.callable = from;
		}

		public void Invoke (SpriteBase sprite) {
			this.callable.Invoke ();
		}

		public static SpriteBase.AnimCompleteDelegate Adapt (l from) {
			return new SpriteBase.AnimCompleteDelegate (new AnimCompleteAdapter (from).Invoke);
		}

		protected l callable;
	}


}
