/*
 * Shows a direction guide around the player. Eight arrow sprites sit half a tile from the
 * character, and only the one matching the facing direction is visible. Up to eight box marks
 * cover the cells straight ahead and stop at the first wall. All objects are created on the first
 * Show and reused after that: Show moves them and turns them on or off, and Hide only deactivates
 * them. The arrow at list position i belongs to _directions[i], because both lists are built in
 * the same order.
 */
using BrateVo.DotRike;
using System.Collections.Generic;
using UnityEngine;

namespace InGame
{
    public class DirectionGuideView
    {
        /// <summary>
        /// Pairs a facing with the arrow's offset from the character, half a tile along each axis
        /// the direction moves on.
        /// </summary>
        struct Direction
        {
            public Dir dir;
            public Vector3 offset;
        }

        List<Direction> _directions;

        List<GameObject> _arrows;

        List<GameObject> _marks;

        public DirectionGuideView()
        {
            // If the map chip size were 64, this would be 32, and the NorthEast arrow would sit at
            // (32, 32, 0) from the character.
            float tileHalfSize = Config.ActualMapChipSize / 2f;
            _directions = new List<Direction>
            {
                new Direction { dir = Dir.North, offset = new Vector3(0f, tileHalfSize, 0f)},
                new Direction { dir = Dir.NorthEast, offset = new Vector3(tileHalfSize, tileHalfSize, 0f)},
                new Direction { dir = Dir.East, offset = new Vector3(tileHalfSize, 0f, 0f)},
                new Direction { dir = Dir.SouthEast, offset = new Vector3(tileHalfSize, -tileHalfSize, 0f)},
                new Direction { dir = Dir.South, offset = new Vector3(0f, -tileHalfSize, 0f)},
                new Direction { dir = Dir.SouthWest, offset = new Vector3(-tileHalfSize, -tileHalfSize, 0f)},
                new Direction { dir = Dir.West, offset = new Vector3(-tileHalfSize, 0f, 0f)},
                new Direction { dir = Dir.NorthWest, offset = new Vector3(-tileHalfSize, tileHalfSize, 0f)},
            };

            _arrows = new List<GameObject>();
            _marks = new List<GameObject>();
        }

        /// <summary>
        /// Creates eight hidden marks, one for each step ahead in the facing direction. The assert
        /// keeps a second call from growing the list to 16 marks.
        /// </summary>
        void SetupMarks()
        {
            Assert.IsTrue(_marks.Count == 0);

            var parent = Global.SpriteStudioView;
            for (int i = 0; i < 8; i++) {
                var markObject = UnityUtils.Create(BundlePath.GetMapobjCursorTurn());
                markObject.transform.SetParent(parent);
                markObject.transform.localScale = Utils.GetSpriteStudioScale();

                var markRootComponent = Library_SpriteStudio.Utility.Parts.RootGetChild(markObject);
                int animIndex = markRootComponent.IndexGetAnimation("box");
                // Marks use the same asset as the arrows; only the played animation, "box",
                // differs.
                markRootComponent.AnimationPlay(animIndex, -1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);

                markObject.SetActive(false);

                _marks.Add(markObject);
            }
        }

        /// <summary>
        /// Maps a direction to the number used in the arrow animation names, running clockwise from
        /// South: South gives 0, West 2, North 4 and East 6. A direction not in the table gives -1.
        /// </summary>
        int GetArrowIndex(Dir dir)
        {
            var arrows = new Dir[] {
                Dir.South, Dir.SouthWest, Dir.West, Dir.NorthWest,
                Dir.North, Dir.NorthEast, Dir.East, Dir.SouthEast
            };

            return System.Array.IndexOf(arrows, dir);
        }

        void SetupArrows(Vector3 center)
        {
            Assert.IsTrue(_arrows.Count == 0);

            foreach (var d in _directions) {
                var arrowObject = UnityUtils.Create(BundlePath.GetMapobjCursorTurn());
                arrowObject.transform.SetParent(Global.SpriteStudioView);
                arrowObject.transform.localScale = Utils.GetSpriteStudioScale();

                var arrowRootComponent = Library_SpriteStudio.Utility.Parts.RootGetChild(arrowObject);
                int animIndex = arrowRootComponent.IndexGetAnimation($"arrow_{GetArrowIndex(d.dir)}");

                arrowRootComponent.AnimationPlay(animIndex, -1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);

                // Initial placement only; Show overwrites each arrow's position on every call.
                arrowObject.transform.position = center + d.offset;

                _arrows.Add(arrowObject);
            }
        }

        /// <summary>
        /// Arrows are created first; Show treats an empty arrow list as the sign that nothing
        /// exists yet.
        /// </summary>
        void Setup(Vector3 center)
        {
            SetupArrows(center);
            SetupMarks();
        }

        public void Show(Vector3 characterPosition, Dir dir, Loc loc, Floor floor)
        {
            // Objects are created on the first call only, while both lists are still empty as
            // Setup's asserts require.
            if (_arrows.Count == 0) {
                Setup(characterPosition);
            }

            // Index i of _arrows and of _directions refers to the same direction, because
            // SetupArrows walked _directions in order.
            for (int i = 0; i < _arrows.Count; i++) {
                _arrows[i].SetActive(_directions[i].dir == dir);
                _arrows[i].transform.position = characterPosition + _directions[i].offset;
            }

            // Once a wall is met, blockMark keeps every later mark hidden. Example: with a wall
            // two cells ahead, mark 0 is shown, mark 1 is hidden at the wall, and marks 2 to 7
            // stay hidden.
            bool blockMark = false;
            var l = loc;
            for (int i = 0; i < _marks.Count; i++) {
                l = l.Forward(dir);

                if (floor.IsWallCell(l) || blockMark) {
                    _marks[i].SetActive(false);
                    blockMark = true;
                    continue;
                }

                var pos = Utils.SubstituteZ(l.ToPosition(), 0.9998f);

                _marks[i].transform.position = pos;
                _marks[i].SetActive(true);
            }
        }

        /// <summary>
        /// Before the first Show both lists are empty, so this does nothing.
        /// </summary>
        public void Hide()
        {
            for (int i = 0; i < _arrows.Count; i++) {
                _arrows[i].SetActive(false);
            }

            for (int i = 0; i < _marks.Count; i++) {
                _marks[i].SetActive(false);
            }
        }
    }
}
