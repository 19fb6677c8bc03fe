/*
 * Builds resource path strings for the prefabs, images and SpriteStudio animations used in the
 * dungeon scene. Each method only returns a string and loads nothing. Fixed assets return a
 * literal, and numbered assets format the id into the name. Most ids use D2, which pads to a
 * minimum of two digits, so 3 becomes "03" while 123 stays "123". A few paths use D5, or switch
 * width depending on the id.
 */
using BrateVo.DotRike;

namespace InGame
{
    public static class BundlePath
    {
        public static string GetDebugLine()
        {
            return "Prefabs/Debug/DebugLine";
        }

        /// <summary>
        /// Returns the same path as GetWhite, so both methods point at one asset.
        /// </summary>
        public static string GetDummySprite()
        {
            return "Prefabs/Dummy/white";
        }

        public static string GetWhite()
        {
            return "Prefabs/Dummy/white";
        }

        public static string GetBlack40x40()
        {
            return "Prefabs/Spotlight/black40x40";
        }

        public static string GetRoomMask()
        {
            return "Prefabs/Spotlight/RoomMask";
        }

        public static string GetSpotlight()
        {
            return "Prefabs/Spotlight/Spotlight";
        }

        public static string GetMapChipPrefab()
        {
            return "Prefabs/MapChip/mapchip";
        }

        public static string GetMapChipTorchPrefab()
        {
            return "Prefabs/MapChip/mapchipTorch";
        }

        public static string GetMapChipRemainsBgPrefab()
        {
            return "Prefabs/MapChip/mapchipset_06_bg";
        }

        /// <summary>
        /// Torch animation clip for a map chip set. Id 6 gives "Images/Floor/mapchipset_06_torch",
        /// which shares the prefix that GetMapChipSet builds for the same id.
        /// </summary>
        public static string GetTorchAnimationClip(int id)
        {
            return string.Format("Images/Floor/mapchipset_{0:D2}_torch", id);
        }

        public static string GetMapChipSet(int id)
        {
            return string.Format("Images/Floor/mapchipset_{0:D2}", id);
        }

        public static string GetHeaderCharacterImagePath(int imageId)
        {
            return string.Format("Images/Character/Header/{0:D2}", imageId);
        }

        public static string GetMenuIconCharacterImagePath(int imageId)
        {
            return string.Format("Images/Character/MenuIcon/{0:D2}", imageId);
        }

        /// <summary>
        /// The enum is formatted by its member name, so renaming a DungeonType member changes the
        /// path it maps to.
        /// </summary>
        public static string GetDungeonTypeImagePath(DungeonType type)
        {
            return string.Format("Images/Dungeon/{0}", type);
        }

        /// <summary>
        /// Expedition and thumbnail images pad ids to five digits: 42 becomes
        /// "Images/Expedition/00042".
        /// </summary>
        public static string GetExpeditionImagePath(int imageId)
        {
            return string.Format("Images/Expedition/{0:D5}", imageId);
        }

        public static string GetGalleryThumbnailImagePath()
        {
            // string.Format with no arguments returns the literal unchanged.
            return string.Format("Images/Gallery/GalleryThumbnailAtlas");
        }

        public static string GetThumbnailImagePath(int imageId)
        {
            return string.Format("Images/Thumbnail/{0:D5}", imageId);
        }

        /// <summary>
        /// Maps a status to an effect prefab name inside a local function, then prefixes the
        /// SpriteStudio folder. Sleep, Napping and Dozed share the sleep effect, and Barrier and
        /// Zonk use effect names of their own. Any status not listed yields null instead of a path,
        /// so callers have to handle null.
        /// </summary>
        public static string GetStatusIcon(StatusType statusType)
        {
            System.Func<StatusType, string> m = (type) =>
            {
                switch (type)
                {
                    case StatusType.Sleep:          return "effect_status_sleep";
                    case StatusType.Napping:        return "effect_status_sleep";
                    case StatusType.Dozed:          return "effect_status_sleep";
                    case StatusType.Confusion:      return "effect_status_confusion";
                    case StatusType.Blindness:      return "effect_status_blindness";
                    case StatusType.Fast:           return "effect_status_fast";
                    case StatusType.Slow:           return "effect_status_slow";
                    case StatusType.Seal:           return "effect_status_seal";
                    case StatusType.Poison:         return "effect_status_poison";
                    case StatusType.Eyewash:        return "effect_status_eyewash";
                    case StatusType.Invincible:     return "effect_status_invincible";
                    case StatusType.Crystal:        return "effect_status_crystal";
                    case StatusType.ShadowBind:     return "effect_status_shadowbind";
                    case StatusType.Barrier:        return "effect_status_reflection";
                    case StatusType.Zonk:           return "effect_status_awakening";
                    case StatusType.Adversity:      return "effect_status_adversity";
                    case StatusType.Medusa:         return "effect_status_destruct";
                    default:                        return null;
                }
            };

            var name = m(statusType);
            // Null is passed straight through rather than prefixed, so an unmapped status never
            // yields the bare folder path.
            if (name == null)
            {
                return null;
            }
            return "SpriteStudio/effect_status/Prefab/" + name;
        }

        /// <summary>
        /// Builds the prefab path of one popup number glyph from a color letter followed by a
        /// single digit. A multi-digit number needs one call per digit. For example, Red and 7 give
        /// "Prefabs/Digits/damage_fig_r7".
        /// </summary>
        public static string GetPopupDigit(int digit, PopupFontColor fontColor)
        {
            // Only 0 to 9 are accepted. A larger value would otherwise be written in full into the
            // prefab name.
            Assert.IsTrue(0 <= digit && digit < 10);

            var color = string.Empty;
            switch (fontColor)
            {
                // The default label shares the Blue case, so any color not listed falls back to
                // "b".
                default:
                case PopupFontColor.Blue:
                    color = "b";
                    break;
                case PopupFontColor.Green:
                    color = "g";
                    break;
                case PopupFontColor.Red:
                    color = "r";
                    break;
                case PopupFontColor.White:
                    color = "w";
                    break;
                case PopupFontColor.Yellow:
                    color = "y";
                    break;
            }

            return string.Format(
                "Prefabs/Digits/damage_fig_{0}{1}",
                color,
                digit);
        }

        public static string GetPopupMiss()
        {
            return "Prefabs/Floor/damage_fig_miss";
        }

        public static string GetPopupResist()
        {
            return "Prefabs/Floor/damage_fig_resist";
        }

        public static string GetPopupCritical()
        {
            return "Prefabs/Floor/damage_fig_critical";
        }

        /// <summary>
        /// Arrow prefab by number, padded to two digits: 1 gives "item_arrow_01".
        /// </summary>
        public static string GetArrow(int no)
        {
            return string.Format("Prefabs/Arrow/item_arrow_{0:D2}", no);
        }

        public static string GetDramaView()
        {
            return "Prefabs/UI/DramaView";
        }

        /// <summary>
        /// Ids of 100 or more switch all three places in the path to five-digit padding. For
        /// example, 7 gives "player_07/Prefab/player_07_player_07", while 123 gives
        /// "player_00123/Prefab/player_00123_player_00123".
        /// </summary>
        public static string GetPlayerCharacter(int characterIndex)
        {
            if (characterIndex >= 100)
            {
                return string.Format("SpriteStudio/player_{0:D5}/Prefab/player_{0:D5}_player_{0:D5}", characterIndex);
            }
            else
            {
                return string.Format("SpriteStudio/player_{0:D2}/Prefab/player_{0:D2}_player_{0:D2}", characterIndex);
            }
        }

        public static string GetMapobjCursorTurn()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_cursor_turn";
        }


        public static string GetMapobjCharShadow()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_char_shadow";
        }

        /// <summary>
        /// Uses the same width switch as GetPlayerCharacter: ids below 100 use two digits, and ids
        /// from 100 up use five.
        /// </summary>
        public static string GetEnemyCharacter(int imageId)
        {
            if (imageId >= 100)
            {
                return string.Format("SpriteStudio/enemy_{0:D5}/Prefab/enemy_{0:D5}_enemy_{0:D5}", imageId);
            }
            else
            {
                return string.Format("SpriteStudio/enemy_{0:D2}/Prefab/enemy_{0:D2}_enemy_{0:D2}", imageId);
            }
        }

        /// <summary>
        /// NPC ids always use D2 with no width switch, so an id of 100 gives "npc_100".
        /// </summary>
        public static string GetNpcCharacter(int imageId)
        {
            return string.Format("SpriteStudio/npc_{0:D2}/Prefab/npc_{0:D2}_npc_{0:D2}", imageId);
        }

        /// <summary>
        /// The trap name is inserted as given, so it has to match the suffix of the prefab file
        /// exactly.
        /// </summary>
        public static string GetTrap(string name)
        {
            return string.Format("SpriteStudio/mapobj/Prefab/mapobj_trap_{0}", name);
        }

        public static string GetStairsInBottomFloor()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_exit";
        }

        public static string GetCrystalAppear()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_exit_appear";
        }

        /// <summary>
        /// Treasure box variant selected by a two-digit padded image id.
        /// </summary>
        public static string GetTreasureBox(int imageId)
        {
            return string.Format(
                "SpriteStudio/mapobj/Prefab/mapobj_treasurebox_{0:D2}",
                imageId);
        }

        public static string GetTreasureBoxKirakira()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_treasurebox_kirakira";
        }

        /// <summary>
        /// The item, map, minimap and spotlight layer prefabs all live in the Prefabs/Layer folder.
        /// </summary>
        public static string GetItemLayer()
        {
            return "Prefabs/Layer/ItemLayer";
        }

        public static string GetMapLayer()
        {
            return "Prefabs/Layer/MapLayer";
        }

        public static string GetMinimapLayer()
        {
            return "Prefabs/Layer/MinimapLayer";
        }

        public static string GetSpotlightLayer()
        {
            return "Prefabs/Layer/SpotlightLayer";
        }

        public static string GetTutorialNavigationPrefabPath()
        {
            return "Prefabs/UI/TutorialNavigation";
        }
    }
}
