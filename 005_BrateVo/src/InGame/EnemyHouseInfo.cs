/*
 * Bundles a room with the enemies, field items and traps already placed in it, plus any other
 * locations already used. Floor setup can then pass all of this around as one value.
 */
namespace InGame
{
    /// <summary>
    /// enemyghouseにフロア情報をセットするための情報
    /// </summary>
    public class EnemyHouseInfo
    {
        /// <summary>
        /// Stores the given arrays by reference, without copying or checking them. The properties
        /// can only be set here.
        /// </summary>
        public EnemyHouseInfo(Room enemyHouseRoom, Enemy[] placedEnemies, FieldItemContentModel[] placedFieldItems, FieldTrap[] placedFieldTraps, Loc[] otherLocs)
        {
            EnemyHouseRoom = enemyHouseRoom;
            PlacedEnemies = placedEnemies;
            PlacedFieldItems = placedFieldItems;
            PlacedFieldTraps = placedFieldTraps;
            OtherLocs = otherLocs;
        }
        public Room EnemyHouseRoom { get; private set; }

        /// <summary>
        ///  配置済みモンスター情報
        /// </summary>
        public Enemy[] PlacedEnemies { get; private set; }

        /// <summary>
        ///  配置済みフィールドアイテム
        /// </summary>
        public FieldItemContentModel[] PlacedFieldItems { get; private set; }

        /// <summary>
        ///  配置済みフィールドトラップ
        /// </summary>
        public FieldTrap[] PlacedFieldTraps { get; private set; }

        /// <summary>
        ///  その他使用済み座標
        /// </summary>
        public Loc[] OtherLocs { get; private set; }
    }
}
