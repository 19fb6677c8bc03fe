using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Makes the non-player characters of the dungeon's events: characters on an enemy master
    /// (for their HP and such), drawn with an NPC sprite and named as given.
    /// </summary>
    public static class NpcFactory
    {
        public static CharacterBase Create(int imageId, string name, Loc loc, EnemyMaster enemyMaster, GameSettingMasterDungeon settingMaster)
        {
            var ssCharacter = SSCharacter.Create(CharacterType.Npc, imageId, Global.SpriteStudioView);
            return new Enemy(enemyMaster, name, imageId, loc, Dir.Front, ssCharacter);
        }
    }
}
