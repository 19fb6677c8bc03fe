using System.Collections.Generic;
using System.Linq;

namespace InGame
{
    /// <summary>
    /// Which character holds which cell while enemies plan their moves; a quad holds all four of
    /// its cells.
    /// </summary>
    public class CharacterMap
    {
        readonly Dictionary<Loc, CharacterBase> _characters = new Dictionary<Loc, CharacterBase>();

        public void Reset()
        {
            _characters.Clear();
        }

        static Loc[] Cells(Loc loc, CharacterBase character)
        {
            return character.IsQuad ? loc.Quad() : new[] { loc };
        }

        public void Occupy(Loc loc, CharacterBase character)
        {
            foreach (var cell in Cells(loc, character)) _characters[cell] = character;
        }

        public void Move(Loc from, Loc to, CharacterBase character)
        {
            foreach (var cell in Cells(from, character).Where(e => GetCharacter(e) == character)) _characters.Remove(cell);
            Occupy(to, character);
        }

        public bool IsOccupied(Loc loc)
        {
            return _characters.ContainsKey(loc);
        }

        /// <summary>
        /// The four cells of a quad anchored at loc are all held by character.
        /// </summary>
        public bool IsOccupiedQuad(Loc loc, CharacterBase character)
        {
            return loc.Quad().All(e => GetCharacter(e) == character);
        }

        /// <summary>
        /// The four cells of a quad anchored at loc are free or held by character itself.
        /// </summary>
        public bool CanOccupyQuad(Loc loc, CharacterBase character)
        {
            return loc.Quad().All(e => !IsOccupied(e) || GetCharacter(e) == character);
        }

        /// <summary>
        /// The character on loc; null when the cell is free.
        /// </summary>
        public CharacterBase GetCharacter(Loc loc)
        {
            CharacterBase character;
            return _characters.TryGetValue(loc, out character) ? character : null;
        }
    }
}
