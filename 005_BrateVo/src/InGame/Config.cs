using System;
using BrateVo.DotRike.UI;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Sizes and timings of the dungeon view. One map chip is 40 dots; ViewSetting scales the dots
    /// to the screen so that the view shows 16 rows of chips.
    /// </summary>
    public static class Config
    {
        private const int MapChipDots = 40;
        private const int ViewRows = 16;
        private const float ItemThrowSpeed = 480f;

        static Config()
        {
            SpriteStudioScale = 1f;
            WalkingDuration = GetWalkingDuration(WalkingMode.Walking);
        }

        /// <summary> 1ドットの表示倍率 </summary>
        public static float SpriteStudioScale { get; private set; }

        /// <summary> マップチップ1枚の表示上の大きさ </summary>
        public static float ActualMapChipSize { get { return MapChipDots * SpriteStudioScale; } }

        /// <summary> 1マス歩くのにかかる秒数（次の歩行に使う） </summary>
        public static float WalkingDuration { get; set; }

        public static void ViewSetting(ScreenSetting screenSetting)
        {
            SpriteStudioScale = screenSetting.ViewPortSize.y / (MapChipDots * ViewRows);
        }

        public static float GetWalkingDuration(WalkingMode mode)
        {
            switch (mode)
            {
                case WalkingMode.Dash:
                    return 0.08f;
                case WalkingMode.Stepping:
                    return 0.12f;
                default:
                    return 0.2f;
            }
        }

        /// <summary>
        /// Diagonal throws fly faster by √2 so a thrown item crosses each cell in the same time.
        /// </summary>
        public static float GetItemThrowSpeed(bool isDiagonal)
        {
            return isDiagonal ? ItemThrowSpeed * (float)Math.Sqrt(2) : ItemThrowSpeed;
        }

        /// <summary>
        /// Characters stand a quarter chip above the centre of their cell.
        /// </summary>
        public static Vector3 GetCharacterStandPositionOffset()
        {
            return new Vector3(0f, ActualMapChipSize / 4f, 0f);
        }
    }
}
