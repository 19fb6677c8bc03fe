using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Makes the enemies of the floor, with their sprites under the scene's sprite layer.
    /// </summary>
    public static class EnemyFactory
    {
        /// <summary>
        /// A new enemy of the master at loc, facing the camera, with full HP.
        /// </summary>
        public static Enemy Create(EnemyMaster master, Loc loc, GameSettingMasterDungeon settingMaster)
        {
            var ssCharacter = SSCharacter.Create(CharacterType.Enemy, master.ImageId, Global.SpriteStudioView);
            return new Enemy(master, master.Name, master.ImageId, loc, Dir.Front, ssCharacter);
        }

        /// <summary>
        /// The enemy saved in data (its master is looked up through data's repository).
        /// </summary>
        public static Enemy Create(EnemyInterruptionData data, GameSettingMasterDungeon settingMaster)
        {
            var master = data.EnemyMaster;
            var ssCharacter = SSCharacter.Create(CharacterType.Enemy, master.ImageId, Global.SpriteStudioView);
            var enemy = new Enemy(master, data.Name ?? master.Name, master.ImageId, Loc.From(data.Loc), data.Dir, ssCharacter);
            enemy.Restore(data);
            return enemy;
        }
    }
}
