/*
 * Lists the map locations a locatable occupies: the four-part result of Loc.Quad() when IsQuad is
 * set, otherwise just its own Loc.
 */
using System.Collections.Generic;

namespace InGame
{
    public static class LocatableExtensions
    {
        public static IEnumerable<Loc> GetLocs(this ILocatable locatable)
        {
            if (locatable.IsQuad)
            {
                foreach (var x in locatable.Loc.Quad())
                {
                    yield return x;
                }
            }
            else
            {
                yield return locatable.Loc;
            }
        }
    }
}
