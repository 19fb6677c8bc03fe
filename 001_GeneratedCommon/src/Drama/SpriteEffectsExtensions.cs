/*
 * Tests the flip flags on an optional SpriteEffects and treats null as no flip. Each check is true
 * whenever its flag bit is set, even if the other flag is also set.
 */
using GeneratedCommon.Drama;

namespace GeneratedCommon.Drama
{
	public static class SpriteEffectsExtensions
	{
		public static bool IsFlipHorizontally(this SpriteEffects? effets)
			=> effets != null && (effets.Value & SpriteEffects.FlipHorizontally) != 0;

		public static bool IsFlipVertically(this SpriteEffects? effets)
			=> effets != null && (effets.Value & SpriteEffects.FlipVertically) != 0;

	}
}
