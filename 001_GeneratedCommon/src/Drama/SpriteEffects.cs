/*
 * Mirroring flags for a sprite; setting both gives 3.
 */
using System;

namespace GeneratedCommon.Drama
{
	[Flags]
	public enum SpriteEffects
	{
		None = 0,
		FlipHorizontally = 1,
		FlipVertically = 2,
	}
}
