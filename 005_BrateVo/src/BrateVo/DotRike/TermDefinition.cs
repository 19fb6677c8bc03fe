/*
 * Supplies user-facing text for dialogs, pages and in-dungeon messages by asking the current main
 * scene's localization manager for a term, and falls back to a hard-coded Japanese string when
 * that request throws. All text lives in nested static classes whose read-only properties share
 * one shape: the getter passes a dotted key to Get and returns the answer, where the key is built
 * from the nested class name and the property name. Nothing is cached, so each read performs a
 * fresh lookup and picks up whatever language the manager holds at that moment. Any exception
 * raised while reaching or querying the manager is swallowed inside the property, so reading a
 * property never propagates an exception.
 */
using BrateVo.DotRike.Pages;
using System;
using UnityEngine;


namespace BrateVo.DotRike
{
    /// <summary>
    /// 言語解析ファイルから取得する項目のリストです。
    /// 
    /// <para>
    /// 翻訳されていない場合は必ず日本語で返ります。
    /// </para>
    /// 
    /// </summary>
    public static class TermDefinition
    {
        /// <summary>
        /// Single gateway to the localization data. It walks Pages.MainScene.Current to its
        /// LocalizationManager, hands the key to GetTerm and returns that value untouched. It has
        /// no exception handling of its own, so code that calls Get directly sees any failure,
        /// whereas the nested properties wrap the call. A null or empty string coming back from
        /// GetTerm is passed through as is; only a thrown exception makes a property switch to its
        /// Japanese literal.
        /// </summary>
        public static string Get(string key)
        {
            // The Pages. qualifier is required. Inside TermDefinition, the bare name MainScene
            // would bind to the nested TermDefinition.MainScene class declared near the end of
            // this type, because C# looks at nested types before it looks at namespaces brought in
            // by using. That nested class has no Current member, so the code would not compile.
            // Writing Pages.MainScene reaches the scene type in BrateVo.DotRike.Pages instead.
            return Pages.MainScene.Current.LocalizationManager.GetTerm(key);
        }
        
        /// <summary>
        /// Ability labels, read with keys of the form "Ability.&lt;Property&gt;". For example,
        /// AccuracyUp asks for "Ability.AccuracyUp" and yields "命中率アップ" only if that lookup throws.
        /// Only the key string reaches Get, not the property name. Renaming a property is therefore
        /// harmless, but editing the literal key changes which entry is read.
        /// </summary>
        public static class Ability
        {
            /// <summary>
            /// Pattern shared by every property in this type. The bare catch traps all exception
            /// types, discards the exception without logging it and returns the inline literal, so
            /// a broken lookup shows up only as Japanese text on screen. The getter runs Get on
            /// each read. Code that shows the same label many times, for example in a loop, repeats
            /// the lookup each time; reading the property once into a local avoids that.
            /// </summary>
            public static string AccuracyUp { get { try { return TermDefinition.Get("Ability.AccuracyUp"); }catch { return "命中率アップ"; } } }
            /// <summary>
            /// Killer and Protector entries come in pairs, one pair per enemy category, and their
            /// fallbacks end in 特攻 and 特防. The category prefixes match the EnemyType labels further
            /// down: BeastKiller's "獣" prefix is also EnemyType.Beast's fallback. Each entry still
            /// has its own key, so translating one does not change the other.
            /// </summary>
            public static string BeastKiller { get { try { return TermDefinition.Get("Ability.BeastKiller"); }catch { return "獣特攻"; } } }
            public static string BeastProtector { get { try { return TermDefinition.Get("Ability.BeastProtector"); }catch { return "獣特防"; } } }
            public static string BlastReduction { get { try { return TermDefinition.Get("Ability.BlastReduction"); }catch { return "爆発ダメージ軽減"; } } }
            /// <summary>
            /// Invalidity and Resistance entries form pairs for the same effect, with fallbacks
            /// ending in 無効 and 耐性. The same pairing recurs for confusion, curse, sleep, both speed
            /// changes, downgrade, poison, seal, location swap, trip and warp. Each member of a
            /// pair has a separate key, so a translation has to supply both.
            /// </summary>
            public static string BlindnessInvalidity { get { try { return TermDefinition.Get("Ability.BlindnessInvalidity"); }catch { return "目つぶし無効"; } } }
            public static string BlindnessResistance { get { try { return TermDefinition.Get("Ability.BlindnessResistance"); }catch { return "目つぶし耐性"; } } }
            public static string ConfusionInvalidity { get { try { return TermDefinition.Get("Ability.ConfusionInvalidity"); }catch { return "混乱無効"; } } }
            public static string ConfusionResistance { get { try { return TermDefinition.Get("Ability.ConfusionResistance"); }catch { return "混乱耐性"; } } }
            public static string CriticalHitUp { get { try { return TermDefinition.Get("Ability.CriticalHitUp"); }catch { return "クリティカル率アップ"; } } }
            public static string CurseInvalidity { get { try { return TermDefinition.Get("Ability.CurseInvalidity"); }catch { return "呪い無効"; } } }
            public static string CurseResistance { get { try { return TermDefinition.Get("Ability.CurseResistance"); }catch { return "呪い耐性"; } } }
            /// <summary>
            /// The DeepSleep fallbacks use the plain word 睡眠. DungeonPage.StatusType_DeepSleep has
            /// the same text, but it is looked up under a different key.
            /// </summary>
            public static string DeepSleepInvalidity { get { try { return TermDefinition.Get("Ability.DeepSleepInvalidity"); }catch { return "睡眠無効"; } } }
            public static string DeepSleepResistance { get { try { return TermDefinition.Get("Ability.DeepSleepResistance"); }catch { return "睡眠耐性"; } } }
            public static string DefenseUp { get { try { return TermDefinition.Get("Ability.DefenseUp"); }catch { return "防御力アップ"; } } }
            public static string DemiHumanKiller { get { try { return TermDefinition.Get("Ability.DemiHumanKiller"); }catch { return "人型特攻"; } } }
            public static string DemiHumanProtector { get { try { return TermDefinition.Get("Ability.DemiHumanProtector"); }catch { return "人型特防"; } } }
            public static string DevilKiller { get { try { return TermDefinition.Get("Ability.DevilKiller"); }catch { return "魔王特攻"; } } }
            public static string DevilProtector { get { try { return TermDefinition.Get("Ability.DevilProtector"); }catch { return "魔王特防"; } } }
            /// <summary>
            /// DisallowEnemyDivision and NoEffectEnemyDivision are distinct keys with different
            /// fallbacks, "モンスターの分裂防止" and "分裂無効". They are not interchangeable even though both
            /// concern division.
            /// </summary>
            public static string DisallowEnemyDivision { get { try { return TermDefinition.Get("Ability.DisallowEnemyDivision"); }catch { return "モンスターの分裂防止"; } } }
            public static string DoubleSpeedInvalidity { get { try { return TermDefinition.Get("Ability.DoubleSpeedInvalidity"); }catch { return "倍速無効"; } } }
            public static string DoubleSpeedResistance { get { try { return TermDefinition.Get("Ability.DoubleSpeedResistance"); }catch { return "倍速耐性"; } } }
            public static string DowngradeInvalidity { get { try { return TermDefinition.Get("Ability.DowngradeInvalidity"); }catch { return "弱化無効"; } } }
            public static string DowngradeResistance { get { try { return TermDefinition.Get("Ability.DowngradeResistance"); }catch { return "弱化耐性"; } } }
            public static string DragonKiller { get { try { return TermDefinition.Get("Ability.DragonKiller"); }catch { return "竜特攻"; } } }
            public static string DragonProtector { get { try { return TermDefinition.Get("Ability.DragonProtector"); }catch { return "竜特防"; } } }
            public static string EvasionUp { get { try { return TermDefinition.Get("Ability.EvasionUp"); }catch { return "回避率アップ"; } } }
            public static string ExpUp { get { try { return TermDefinition.Get("Ability.ExpUp"); }catch { return "獲得経験値アップ"; } } }
            public static string FireReduction { get { try { return TermDefinition.Get("Ability.FireReduction"); }catch { return "炎ダメージ軽減"; } } }
            public static string HalfSpeedInvalidity { get { try { return TermDefinition.Get("Ability.HalfSpeedInvalidity"); }catch { return "鈍足無効"; } } }
            public static string HalfSpeedResistance { get { try { return TermDefinition.Get("Ability.HalfSpeedResistance"); }catch { return "鈍足耐性"; } } }
            public static string InorganicKiller { get { try { return TermDefinition.Get("Ability.InorganicKiller"); }catch { return "無機物特攻"; } } }
            public static string InorganicProtector { get { try { return TermDefinition.Get("Ability.InorganicProtector"); }catch { return "無機物特防"; } } }
            /// <summary>
            /// By their fallbacks, MaintainSatiety says satiety stops falling, SatietySpeedDown
            /// says it falls less readily and SatietySpeedUp says it falls more readily. The three
            /// are independent keys.
            /// </summary>
            public static string MaintainSatiety { get { try { return TermDefinition.Get("Ability.MaintainSatiety"); }catch { return "満腹度が減らなくなる"; } } }
            public static string MaxHpUp { get { try { return TermDefinition.Get("Ability.MaxHpUp"); }catch { return "最大HPアップ"; } } }
            public static string NoEffectEnemyDivision { get { try { return TermDefinition.Get("Ability.NoEffectEnemyDivision"); }catch { return "分裂無効"; } } }
            public static string NoEffectEnemyTransformation { get { try { return TermDefinition.Get("Ability.NoEffectEnemyTransformation"); }catch { return "変化無効"; } } }
            public static string NoEffectTrap { get { try { return TermDefinition.Get("Ability.NoEffectTrap"); }catch { return "ワナにかかりにくくなる"; } } }
            public static string OffenseUp { get { try { return TermDefinition.Get("Ability.OffenseUp"); }catch { return "攻撃力アップ"; } } }
            public static string PlantKiller { get { try { return TermDefinition.Get("Ability.PlantKiller"); }catch { return "植物特攻"; } } }
            public static string PlantProtector { get { try { return TermDefinition.Get("Ability.PlantProtector"); }catch { return "植物特防"; } } }
            public static string PoisonInvalidity { get { try { return TermDefinition.Get("Ability.PoisonInvalidity"); }catch { return "毒無効"; } } }
            public static string PoisonResistance { get { try { return TermDefinition.Get("Ability.PoisonResistance"); }catch { return "毒耐性"; } } }
            public static string SatietySpeedDown { get { try { return TermDefinition.Get("Ability.SatietySpeedDown"); }catch { return "満腹度が減りにくくなる"; } } }
            public static string SatietySpeedUp { get { try { return TermDefinition.Get("Ability.SatietySpeedUp"); }catch { return "満腹度が減りやすくなる"; } } }
            public static string SealInvalidity { get { try { return TermDefinition.Get("Ability.SealInvalidity"); }catch { return "封印無効"; } } }
            public static string SealResistance { get { try { return TermDefinition.Get("Ability.SealResistance"); }catch { return "封印耐性"; } } }
            public static string SlimeKiller { get { try { return TermDefinition.Get("Ability.SlimeKiller"); }catch { return "スライム特攻"; } } }
            public static string SlimeProtector { get { try { return TermDefinition.Get("Ability.SlimeProtector"); }catch { return "スライム特防"; } } }
            /// <summary>
            /// ThroughArrow's fallback "貫通効果" is also the fallback of
            /// DungeonPage.SkillTextArrowThroughShot. The keys differ, so each can be translated
            /// separately.
            /// </summary>
            public static string SureHitArrow { get { try { return TermDefinition.Get("Ability.SureHitArrow"); }catch { return "必中"; } } }
            public static string SwapLocInvalidity { get { try { return TermDefinition.Get("Ability.SwapLocInvalidity"); }catch { return "場所替え無効"; } } }
            public static string SwapLocResistance { get { try { return TermDefinition.Get("Ability.SwapLocResistance"); }catch { return "場所替え耐性"; } } }
            public static string ThroughArrow { get { try { return TermDefinition.Get("Ability.ThroughArrow"); }catch { return "貫通効果"; } } }
            public static string TripInvalidity { get { try { return TermDefinition.Get("Ability.TripInvalidity"); }catch { return "転び無効"; } } }
            public static string TripResistance { get { try { return TermDefinition.Get("Ability.TripResistance"); }catch { return "転び耐性"; } } }
            public static string WarpInvalidity { get { try { return TermDefinition.Get("Ability.WarpInvalidity"); }catch { return "ワープ無効"; } } }
            public static string WarpResistance { get { try { return TermDefinition.Get("Ability.WarpResistance"); }catch { return "ワープ耐性"; } } }
        }

        /// <summary>
        /// A single network-reachability message. Its fallback spans two lines through an embedded
        /// "\r\n". Throughout this type, line breaks are part of the string itself and are not
        /// added by this code.
        /// </summary>
        public static class AdManager
        {
            public static string NetworkNotReachable { get { try { return TermDefinition.Get("AdManager.NetworkNotReachable"); }catch { return "ネットワークに接続されていません。\r\n設定を確認後再度お試しください。"; } } }
        }

        /// <summary>
        /// Labels and sentence templates for the result screen of one finished run. Entries ending
        /// in Format are composite format strings. In the defeat variants, {1} is followed by a
        /// literal "F", so that slot holds a floor number.
        /// </summary>
        public static class AdventureResultDetailDialog
        {
            public static string Accessory { get { try { return TermDefinition.Get("AdventureResultDetailDialog.Accessory"); }catch { return "指輪"; } } }
            public static string AcquiredGold { get { try { return TermDefinition.Get("AdventureResultDetailDialog.AcquiredGold"); }catch { return "ゴールド"; } } }
            /// <summary>
            /// ClearDungeonFormat has one slot and EscapeDungeonFormat has two. Most
            /// cause-of-defeat templates that follow use three slots, but the hunger and poison
            /// ones need only {0} and {1}. String.Format ignores surplus arguments, but it throws
            /// FormatException when an index has no matching argument. Passing only two values to a
            /// three-slot template therefore fails, while passing three to a two-slot one does not.
            /// </summary>
            public static string ClearDungeonFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.ClearDungeonFormat"); }catch { return "{0}を\r\n無事にクリアした"; } } }
            /// <summary>
            /// Worked case: formatting DefeatPlayerFormat's fallback with ("A", 5, "B") gives
            /// "Aの5Fで", a line break, then "Bでたおれた". The other three-slot variants differ only in
            /// the verb phrase after {2}, such as eating, reading, drinking, stepping on or waving
            /// it.
            /// </summary>
            public static string DefeatPlayerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.DefeatPlayerFormat"); }catch { return "{0}の{1}Fで\r\n{2}でたおれた"; } } }
            public static string EnemyDefeatPlayerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.EnemyDefeatPlayerFormat"); }catch { return "{0}の{1}Fで\r\n{2}にたおされた"; } } }
            public static string EscapeDungeonFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.EscapeDungeonFormat"); }catch { return "{0}の{1}Fから\r\n無事に帰還した"; } } }
            public static string FoodDefeatPlayerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.FoodDefeatPlayerFormat"); }catch { return "{0}の{1}Fで\r\n{2}を食べてたおれた"; } } }
            public static string HP { get { try { return TermDefinition.Get("AdventureResultDetailDialog.HP"); }catch { return "HP"; } } }
            /// <summary>
            /// Hunger and poison defeats fix their cause in the text, so only the location slots
            /// {0} and {1} are present.
            /// </summary>
            public static string HungerDefeatPlayerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.HungerDefeatPlayerFormat"); }catch { return "{0}の{1}Fで\r\n空腹でたおれた"; } } }
            public static string Level { get { try { return TermDefinition.Get("AdventureResultDetailDialog.Level"); }catch { return "Lv"; } } }
            public static string MagicDefeatPlayerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.MagicDefeatPlayerFormat"); }catch { return "{0}の{1}Fで\r\n{2}を読んでたおれた"; } } }
            public static string PoisonDefeatPlayerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.PoisonDefeatPlayerFormat"); }catch { return "{0}の{1}Fで\r\n毒でたおれた"; } } }
            public static string PotionDefeatPlayerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.PotionDefeatPlayerFormat"); }catch { return "{0}の{1}Fで\r\n{2}を飲んでたおれた"; } } }
            public static string Power { get { try { return TermDefinition.Get("AdventureResultDetailDialog.Power"); }catch { return "力"; } } }
            /// <summary>
            /// PowerFormat is a bare "{0}/{1}" pair with no label of its own; 8 and 10 give "8/10".
            /// </summary>
            public static string PowerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.PowerFormat"); }catch { return "{0}/{1}"; } } }
            /// <summary>
            /// Protect is an action label and Protected is a state label, each under its own key.
            /// WarnProtectLimit below is the two-line message about the protection count being at
            /// its cap.
            /// </summary>
            public static string Protect { get { try { return TermDefinition.Get("AdventureResultDetailDialog.Protect"); }catch { return "保護"; } } }
            public static string Protected { get { try { return TermDefinition.Get("AdventureResultDetailDialog.Protected"); }catch { return "保護中"; } } }
            public static string Replay { get { try { return TermDefinition.Get("AdventureResultDetailDialog.Replay"); }catch { return "リプレイ"; } } }
            public static string ReplayDataFormatIsOld { get { try { return TermDefinition.Get("AdventureResultDetailDialog.ReplayDataFormatIsOld"); }catch { return "リプレイデータの形式が古いため再生できません"; } } }
            public static string Shield { get { try { return TermDefinition.Get("AdventureResultDetailDialog.Shield"); }catch { return "盾"; } } }
            public static string StartFloor { get { try { return TermDefinition.Get("AdventureResultDetailDialog.StartFloor"); }catch { return "開始フロア"; } } }
            public static string Title { get { try { return TermDefinition.Get("AdventureResultDetailDialog.Title"); }catch { return "冒険の結果"; } } }
            public static string TrapDefeatPlayerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.TrapDefeatPlayerFormat"); }catch { return "{0}の{1}Fで\r\n{2}を踏んでたおれた"; } } }
            public static string WandDefeatPlayerFormat { get { try { return TermDefinition.Get("AdventureResultDetailDialog.WandDefeatPlayerFormat"); }catch { return "{0}の{1}Fで\r\n{2}を振ってたおれた"; } } }
            public static string WarnProtectLimit { get { try { return TermDefinition.Get("AdventureResultDetailDialog.WarnProtectLimit"); }catch { return "保護数上限です\r\n保護数を減らして再度実行してください"; } } }
            public static string Weapon { get { try { return TermDefinition.Get("AdventureResultDetailDialog.Weapon"); }catch { return "武器"; } } }
            
        }

        /// <summary>
        /// One-entry group holding the dialog title for lap record times.
        /// </summary>
        public static class AdventureResultLapRecordDialog
        {
            public static string Title { get { try { return TermDefinition.Get("AdventureResultLapRecordDialog.Title"); }catch { return "レコードタイム"; } } }
        }

        /// <summary>
        /// ScoreLabel's fallback reads "クリアタイム" (clear time). It is a time caption, like
        /// ClearTimeTitle and MyClearTime in the selection dialog below.
        /// </summary>
        public static class AdventureResultSelectionContent
        {
            public static string ScoreLabel { get { try { return TermDefinition.Get("AdventureResultSelectionContent.ScoreLabel"); }catch { return "クリアタイム"; } } }
        }

        /// <summary>
        /// The selection dialog has parallel captions for score and clear-time rankings.
        /// RankingFormat wraps a rank number, so 3 gives "3位". OutsideTheRanking is a separate
        /// fixed string with no slot.
        /// </summary>
        public static class AdventureResultSelectionDialog
        {
            public static string ClearTimeTitle { get { try { return TermDefinition.Get("AdventureResultSelectionDialog.ClearTimeTitle"); }catch { return "クリアタイムランキング"; } } }
            public static string History { get { try { return TermDefinition.Get("AdventureResultSelectionDialog.History"); }catch { return "冒険の履歴"; } } }
            public static string MyClearTime { get { try { return TermDefinition.Get("AdventureResultSelectionDialog.MyClearTime"); }catch { return "今回のクリアタイム"; } } }
            public static string MyScore { get { try { return TermDefinition.Get("AdventureResultSelectionDialog.MyScore"); }catch { return "今回のスコア"; } } }
            public static string NoAdventureResultsFoundMessage { get { try { return TermDefinition.Get("AdventureResultSelectionDialog.NoAdventureResultsFoundMessage"); }catch { return "冒険の結果はありません"; } } }
            public static string OutsideTheRanking { get { try { return TermDefinition.Get("AdventureResultSelectionDialog.OutsideTheRanking"); }catch { return "ランク外"; } } }
            public static string RankingFormat { get { try { return TermDefinition.Get("AdventureResultSelectionDialog.RankingFormat"); }catch { return "{0}位"; } } }
            public static string Title { get { try { return TermDefinition.Get("AdventureResultSelectionDialog.Title"); }catch { return "スコアランキング"; } } }
            
        }

        /// <summary>
        /// Character picker text. AbilityFormat's fallback puts a full-width colon before its slot.
        /// DungeonFloorCountFormat wraps a count, so 30 gives "全30階層".
        /// </summary>
        public static class CharacterSelectionDialog
        {
            public static string AbilityFormat { get { try { return TermDefinition.Get("CharacterSelectionDialog.AbilityFormat"); }catch { return "特性：{0}"; } } }
            public static string Choosing { get { try { return TermDefinition.Get("CharacterSelectionDialog.Choosing"); }catch { return "選択中"; } } }
            public static string CrystalMaxCount { get { try { return TermDefinition.Get("CharacterSelectionDialog.CrystalMaxCount"); }catch { return "モンスタークリスタル最大所持数"; } } }
            public static string DungeonFloorCountFormat { get { try { return TermDefinition.Get("CharacterSelectionDialog.DungeonFloorCountFormat"); }catch { return "全{0}階層"; } } }
            public static string ItemMaxCount { get { try { return TermDefinition.Get("CharacterSelectionDialog.ItemMaxCount"); }catch { return "アイテム最大所持数"; } } }
            public static string ThereAreNoSelectableCharacters { get { try { return TermDefinition.Get("CharacterSelectionDialog.ThereAreNoSelectableCharacters"); }catch { return "このダンジョンに入場可能なキャラクターがいません"; } } }
            public static string Unlock { get { try { return TermDefinition.Get("CharacterSelectionDialog.Unlock"); }catch { return "解放"; } } }
            
        }

        /// <summary>
        /// Medal shop text. MedalCountFormat turns 5 into "5メダル". PurchaseItemPriceFormat has two
        /// slots separated by a space and ends with " 円", so whatever goes in {1} is followed by a
        /// space and the yen sign.
        /// </summary>
        public static class ChargeShopDialog
        {
            public static string MedalCountFormat { get { try { return TermDefinition.Get("ChargeShopDialog.MedalCountFormat"); }catch { return "{0}メダル"; } } }
            public static string PurchaseItemPriceFormat { get { try { return TermDefinition.Get("ChargeShopDialog.PurchaseItemPriceFormat"); }catch { return "{0} {1} 円"; } } }
            public static string Restore { get { try { return TermDefinition.Get("ChargeShopDialog.Restore"); }catch { return "リストア"; } } }
            public static string Title { get { try { return TermDefinition.Get("ChargeShopDialog.Title"); }catch { return "メダルショップ"; } } }
            
        }

        /// <summary>
        /// Save and restore dialog text in two sets. The base Title, Description and OkButton
        /// entries word the restore direction, and each IsSaveToCloud twin words the save
        /// direction. The two directions use separate keys.
        /// </summary>
        public static class CloudSaveAndRestoreDialog
        {
            public static string CloudPropertyLabel { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.CloudPropertyLabel"); }catch { return "クラウド上のデータ"; } } }
            /// <summary>
            /// This fallback embeds a Unity rich-text color tag around its warning line. The tag is
            /// part of the returned string, so a translated entry keeps the highlight only if it
            /// carries its own tag.
            /// </summary>
            public static string Description { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.Description"); }catch { return "クラウドに保存されているデータで端末のデータを上書きします。\r\n<color=#FF0040>※端末のデータは失われます。</color>"; } } }
            public static string DescriptionIsSaveToCloud { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.DescriptionIsSaveToCloud"); }catch { return "端末のデータをクラウドに保存します。"; } } }
            public static string LocalPropertyLabel { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.LocalPropertyLabel"); }catch { return "端末上のデータ"; } } }
            /// <summary>
            /// ModifiedTimeFormat and PlayTimeFormat each place one value after a caption and a
            /// space, so "X" gives "保存時刻 X".
            /// </summary>
            public static string ModifiedTimeFormat { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.ModifiedTimeFormat"); }catch { return "保存時刻 {0}"; } } }
            public static string OkButton { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.OkButton"); }catch { return "復帰"; } } }
            public static string OkButtonIsSaveToCloud { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.OkButtonIsSaveToCloud"); }catch { return "保存"; } } }
            public static string PlayTimeFormat { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.PlayTimeFormat"); }catch { return "プレイ時間 {0}"; } } }
            public static string Title { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.Title"); }catch { return "データ復帰"; } } }
            public static string TitleIsSaveToCloud { get { try { return TermDefinition.Get("CloudSaveAndRestoreDialog.TitleIsSaveToCloud"); }catch { return "データ保存"; } } }
            
        }

        /// <summary>
        /// Shared captions, button labels and error texts. Several other nested groups repeat one
        /// of these fallbacks under their own key, so changing a Common entry does not alter those
        /// copies.
        /// </summary>
        public static class Common
        {
            public static string Ability { get { try { return TermDefinition.Get("Common.Ability"); }catch { return "効果"; } } }
            public static string Attack { get { try { return TermDefinition.Get("Common.Attack"); }catch { return "攻撃力"; } } }
            public static string Back { get { try { return TermDefinition.Get("Common.Back"); }catch { return "戻る"; } } }
            public static string Boost { get { try { return TermDefinition.Get("Common.Boost"); }catch { return "ブースト効果"; } } }
            public static string BuyInAppPurchases { get { try { return TermDefinition.Get("Common.BuyInAppPurchases"); }catch { return "購入"; } } }
            public static string BuyWithGold { get { try { return TermDefinition.Get("Common.BuyWithGold"); }catch { return "ゴールドで購入"; } } }
            /// <summary>
            /// Cancel and Ok fall back to "いいえ" and "はい" (no and yes), not to words meaning cancel
            /// and confirm.
            /// </summary>
            public static string Cancel { get { try { return TermDefinition.Get("Common.Cancel"); }catch { return "いいえ"; } } }
            /// <summary>
            /// CanNotMoveItem is a fixed two-line capacity message. IOErrorMessage and
            /// OutOfSignalAreaErrorMessage below follow the same two-line shape.
            /// </summary>
            public static string CanNotMoveItem { get { try { return TermDefinition.Get("Common.CanNotMoveItem"); }catch { return "容量を超えています\r\n整理してください"; } } }
            public static string CannotReplayDueToApplicationOldErrorMessage { get { try { return TermDefinition.Get("Common.CannotReplayDueToApplicationOldErrorMessage"); }catch { return "アプリバージョンが一致しないため\r\nリプレイデータを再生できません"; } } }
            public static string Change { get { try { return TermDefinition.Get("Common.Change"); }catch { return "変更"; } } }
            public static string Checkpoint { get { try { return TermDefinition.Get("Common.Checkpoint"); }catch { return "チェックポイント"; } } }
            public static string Close { get { try { return TermDefinition.Get("Common.Close"); }catch { return "閉じる"; } } }
            public static string Confirmation { get { try { return TermDefinition.Get("Common.Confirmation"); }catch { return "確認"; } } }
            public static string ConfirmExitApplicationMessage { get { try { return TermDefinition.Get("Common.ConfirmExitApplicationMessage"); }catch { return "アプリを終了します\r\nよろしいですか？"; } } }
            public static string ConnectionTimeoutErrorMessage { get { try { return TermDefinition.Get("Common.ConnectionTimeoutErrorMessage"); }catch { return "通信が時間切れになりました"; } } }
            public static string ContinuePlay { get { try { return TermDefinition.Get("Common.ContinuePlay"); }catch { return "続けてプレイ"; } } }
            /// <summary>
            /// CountFormat appends a counter word after a space, so 3 gives "3 回".
            /// </summary>
            public static string CountFormat { get { try { return TermDefinition.Get("Common.CountFormat"); }catch { return "{0} 回"; } } }
            public static string Crystal { get { try { return TermDefinition.Get("Common.Crystal"); }catch { return "クリスタル"; } } }
            /// <summary>
            /// DaysTimeSpanFormat pads hours, minutes and seconds with the "00" custom format,
            /// which sets a minimum of two digits. (2, 3, 7, 9) gives "2日03:07:09". The day count
            /// in {0} is unpadded.
            /// </summary>
            public static string DaysTimeSpanFormat { get { try { return TermDefinition.Get("Common.DaysTimeSpanFormat"); }catch { return "{0}日{1:00}:{2:00}:{3:00}"; } } }
            public static string Decide { get { try { return TermDefinition.Get("Common.Decide"); }catch { return "決定"; } } }
            public static string Defence { get { try { return TermDefinition.Get("Common.Defence"); }catch { return "防御力"; } } }
            public static string DeleteDungeonInterruptionDataAndLogout { get { try { return TermDefinition.Get("Common.DeleteDungeonInterruptionDataAndLogout"); }catch { return "中断データ削除"; } } }
            public static string Drink { get { try { return TermDefinition.Get("Common.Drink"); }catch { return "飲む"; } } }
            public static string ElapsedTime { get { try { return TermDefinition.Get("Common.ElapsedTime"); }catch { return "経過時間"; } } }
            public static string Equipment { get { try { return TermDefinition.Get("Common.Equipment"); }catch { return "装備"; } } }
            /// <summary>
            /// EquipmentCorrectionValueFormat places {1} inside parentheses after a strength
            /// caption, so ("X", 3) gives "X (強さ: 3)".
            /// </summary>
            public static string EquipmentCorrectionValueFormat { get { try { return TermDefinition.Get("Common.EquipmentCorrectionValueFormat"); }catch { return "{0} (強さ: {1})"; } } }
            public static string Error { get { try { return TermDefinition.Get("Common.Error"); }catch { return "エラー"; } } }
            /// <summary>
            /// An underscore in a property name stands for a dot in the key. This property reads
            /// the three-level key
            /// "Common.ExceptionDialogManager.ConfirmDeleteDungeonInterruptionData". The Past_
            /// entries below map the same way.
            /// </summary>
            public static string ExceptionDialogManager_ConfirmDeleteDungeonInterruptionData { get { try { return TermDefinition.Get("Common.ExceptionDialogManager.ConfirmDeleteDungeonInterruptionData"); }catch { return "中断データを削除すると、現在プレイ中のダンジョンで所持していたアイテムを全て失います。\r\nよろしいですか？"; } } }
            public static string ExpandCapacity { get { try { return TermDefinition.Get("Common.ExpandCapacity"); }catch { return "容量拡張"; } } }
            public static string ExperiencePoint { get { try { return TermDefinition.Get("Common.ExperiencePoint"); }catch { return "経験値"; } } }
            /// <summary>
            /// Food, Magic and Wand fall back to the verbs "食べる", "読む" and "振る". They are action
            /// labels like Drink, Throw, Tread and Shoot.
            /// </summary>
            public static string Food { get { try { return TermDefinition.Get("Common.Food"); }catch { return "食べる"; } } }
            public static string GoBackTitle { get { try { return TermDefinition.Get("Common.GoBackTitle"); }catch { return "タイトルに戻る"; } } }
            public static string GoNext { get { try { return TermDefinition.Get("Common.GoNext"); }catch { return "次へ"; } } }
            public static string Headgear { get { try { return TermDefinition.Get("Common.Headgear"); }catch { return "頭装備"; } } }
            /// <summary>
            /// HoursTimeSpanFormat pads each field to at least two digits, so (1, 2, 3) gives
            /// "01:02:03". "00" is a minimum width, not a limit, so 123 hours still prints as
            /// "123".
            /// </summary>
            public static string HoursTimeSpanFormat { get { try { return TermDefinition.Get("Common.HoursTimeSpanFormat"); }catch { return "{0:00}:{1:00}:{2:00}"; } } }
            public static string IOErrorMessage { get { try { return TermDefinition.Get("Common.IOErrorMessage"); }catch { return "ディスクがいっぱいです\r\n空き容量を確認してください"; } } }
            public static string Item { get { try { return TermDefinition.Get("Common.Item"); }catch { return "アイテム"; } } }
            /// <summary>
            /// LoadingResourcesFailedErrorMessageFormat puts its single slot on the second line,
            /// after the fixed message.
            /// </summary>
            public static string LoadingResourcesFailedErrorMessageFormat { get { try { return TermDefinition.Get("Common.LoadingResourcesFailedErrorMessageFormat"); }catch { return "外部素材の読み込みに失敗しました\r\n{0}"; } } }
            public static string Magic { get { try { return TermDefinition.Get("Common.Magic"); }catch { return "読む"; } } }
            public static string Medal { get { try { return TermDefinition.Get("Common.Medal"); }catch { return "メダル"; } } }
            /// <summary>
            /// MinutesTimeSpanFormat is the two-field version; (4, 5) gives "04:05".
            /// </summary>
            public static string MinutesTimeSpanFormat { get { try { return TermDefinition.Get("Common.MinutesTimeSpanFormat"); }catch { return "{0:00}:{1:00}"; } } }
            public static string MonsterCrystal { get { try { return TermDefinition.Get("Common.MonsterCrystal"); }catch { return "モンスタークリスタル"; } } }
            public static string Name { get { try { return TermDefinition.Get("Common.Name"); }catch { return "名前"; } } }
            public static string NoItemsFoundMessage { get { try { return TermDefinition.Get("Common.NoItemsFoundMessage"); }catch { return "アイテムはありません"; } } }
            public static string None { get { try { return TermDefinition.Get("Common.None"); }catch { return "なし"; } } }
            public static string NotEnoughGoldMessage { get { try { return TermDefinition.Get("Common.NotEnoughGoldMessage"); }catch { return "ゴールドが足りません"; } } }
            public static string Notice { get { try { return TermDefinition.Get("Common.Notice"); }catch { return "お知らせ"; } } }
            public static string NumberOfTurns { get { try { return TermDefinition.Get("Common.NumberOfTurns"); }catch { return "経過ターン数"; } } }
            /// <summary>
            /// On and Off fall back to ASCII "ON" and "OFF" rather than Japanese words.
            /// </summary>
            public static string Off { get { try { return TermDefinition.Get("Common.Off"); }catch { return "OFF"; } } }
            public static string Ok { get { try { return TermDefinition.Get("Common.Ok"); }catch { return "はい"; } } }
            public static string On { get { try { return TermDefinition.Get("Common.On"); }catch { return "ON"; } } }
            public static string Other { get { try { return TermDefinition.Get("Common.Other"); }catch { return "その他"; } } }
            public static string OutOfSignalAreaErrorMessage { get { try { return TermDefinition.Get("Common.OutOfSignalAreaErrorMessage"); }catch { return "電波が届かない環境にいます\r\n電波状況を確認してください"; } } }
            /// <summary>
            /// The Past_*Format entries map to keys such as "Common.Past.DaysFormat" and each takes
            /// one number. 2 in Past_DaysFormat gives "2日前", and 15 in Past_MinutesFormat gives
            /// "15分前".
            /// </summary>
            public static string Past_DaysFormat { get { try { return TermDefinition.Get("Common.Past.DaysFormat"); }catch { return "{0}日前"; } } }
            public static string Past_HoursFormat { get { try { return TermDefinition.Get("Common.Past.HoursFormat"); }catch { return "{0}時間前"; } } }
            public static string Past_MinutesFormat { get { try { return TermDefinition.Get("Common.Past.MinutesFormat"); }catch { return "{0}分前"; } } }
            public static string Past_SecondsFormat { get { try { return TermDefinition.Get("Common.Past.SecondsFormat"); }catch { return "{0}秒前"; } } }
            public static string PickUp { get { try { return TermDefinition.Get("Common.PickUp"); }catch { return "拾う"; } } }
            public static string PlayAdvertisingMovieErrorMessage { get { try { return TermDefinition.Get("Common.PlayAdvertisingMovieErrorMessage"); }catch { return "動画広告の再生に失敗しました"; } } }
            public static string Put { get { try { return TermDefinition.Get("Common.Put"); }catch { return "置く"; } } }
            public static string RemoveEquipment { get { try { return TermDefinition.Get("Common.RemoveEquipment"); }catch { return "はずす"; } } }
            public static string ReplayDataNotFoundErrorMessage { get { try { return TermDefinition.Get("Common.ReplayDataNotFoundErrorMessage"); }catch { return "リプレイデータが存在しないため\r\n再生できません"; } } }
            /// <summary>
            /// The fallback contains "\r\n\r\n", which leaves an empty line between the first
            /// sentence and the rest.
            /// </summary>
            public static string SaveDataDamegedDesciption { get { try { return TermDefinition.Get("Common.SaveDataDamegedDesciption"); }catch { return "セーブデータが破損しています！\r\n\r\nセーブデータを初期化して\r\nゲームを開始します。"; } } }
            public static string Score { get { try { return TermDefinition.Get("Common.Score"); }catch { return "スコア"; } } }
            public static string Sell { get { try { return TermDefinition.Get("Common.Sell"); }catch { return "売却"; } } }
            public static string Settings { get { try { return TermDefinition.Get("Common.Settings"); }catch { return "設定"; } } }
            public static string Shoot { get { try { return TermDefinition.Get("Common.Shoot"); }catch { return "撃つ"; } } }
            public static string SkipAdvertisingMovieMessage { get { try { return TermDefinition.Get("Common.SkipAdvertisingMovieMessage"); }catch { return "動画広告の再生を中止しました"; } } }
            public static string Throw { get { try { return TermDefinition.Get("Common.Throw"); }catch { return "投げる"; } } }
            public static string Tread { get { try { return TermDefinition.Get("Common.Tread"); }catch { return "踏む"; } } }
            public static string UnexpectedErrorMessage { get { try { return TermDefinition.Get("Common.UnexpectedErrorMessage"); }catch { return "エラーが発生しました\r\nタイトルに戻ります"; } } }
            /// <summary>
            /// UnexpectedErrorMessageDebug is a longer alternative to UnexpectedErrorMessage and is
            /// read under a separate key.
            /// </summary>
            public static string UnexpectedErrorMessageDebug { get { try { return TermDefinition.Get("Common.UnexpectedErrorMessageDebug"); }catch { return "エラーが発生しました\r\n「続けてプレイ」を選択してもゲームが続行できない場合は「タイトルへ」を選択して下さい"; } } }
            public static string Unidentified { get { try { return TermDefinition.Get("Common.Unidentified"); }catch { return "未鑑定"; } } }
            /// <summary>
            /// The two unlock-condition format entries below have identical fallbacks, so ("X", 3)
            /// gives "「X」3回クリア" in both. Their keys are separate, so dungeon and expedition wording
            /// can differ in a translation.
            /// </summary>
            public static string UnlockConditionBuyGold { get { try { return TermDefinition.Get("Common.UnlockConditionBuyGold"); }catch { return "ゴールドで購入"; } } }
            public static string UnlockConditionBuyInApplicationPurchase { get { try { return TermDefinition.Get("Common.UnlockConditionBuyInApplicationPurchase"); }catch { return "課金で購入"; } } }
            public static string UnlockConditionDungeonFormat { get { try { return TermDefinition.Get("Common.UnlockConditionDungeonFormat"); }catch { return "「{0}」{1}回クリア"; } } }
            public static string UnlockConditionExpeditionFormat { get { try { return TermDefinition.Get("Common.UnlockConditionExpeditionFormat"); }catch { return "「{0}」{1}回クリア"; } } }
            public static string Use { get { try { return TermDefinition.Get("Common.Use"); }catch { return "使う"; } } }
            public static string Wand { get { try { return TermDefinition.Get("Common.Wand"); }catch { return "振る"; } } }
            public static string Warning { get { try { return TermDefinition.Get("Common.Warning"); }catch { return "警告"; } } }
            
        }

        /// <summary>
        /// Sale confirmation texts. ConfirmEquipped is a separate warning, with its own key, for a
        /// selection whose text mentions equipped items.
        /// </summary>
        public static class ConfirmSellItemsDialog
        {
            public static string ConfirmEquipped { get { try { return TermDefinition.Get("ConfirmSellItemsDialog.ConfirmEquipped"); }catch { return "装備中のアイテムが含まれます。\r\n本当に売却しますか？"; } } }
            public static string Description { get { try { return TermDefinition.Get("ConfirmSellItemsDialog.Description"); }catch { return "選択したアイテムを売却しますか？"; } } }
            public static string TotalSellingPrice { get { try { return TermDefinition.Get("ConfirmSellItemsDialog.TotalSellingPrice"); }catch { return "売却額合計"; } } }
            
        }

        /// <summary>
        /// Ad-reward purchase dialog. ConfirmFormat and ResultTextFormat each take one slot that
        /// comes before "を購入", so the same value reads as the thing bought in both.
        /// </summary>
        public static class ConfirmWatchMovieRewardDialog
        {
            public static string Buy { get { try { return TermDefinition.Get("ConfirmWatchMovieRewardDialog.Buy"); }catch { return "購入"; } } }
            public static string ConfirmFormat { get { try { return TermDefinition.Get("ConfirmWatchMovieRewardDialog.ConfirmFormat"); }catch { return "{0}を購入してアイテムを持ち帰ります。\r\nよろしいですか？"; } } }
            public static string Description { get { try { return TermDefinition.Get("ConfirmWatchMovieRewardDialog.Description"); }catch { return "以下の装備品を持ち帰るチャンス！"; } } }
            public static string Free { get { try { return TermDefinition.Get("ConfirmWatchMovieRewardDialog.Free"); }catch { return "無料"; } } }
            public static string ResultTextFormat { get { try { return TermDefinition.Get("ConfirmWatchMovieRewardDialog.ResultTextFormat"); }catch { return "{0}を購入しました。"; } } }
            
        }

        /// <summary>
        /// One-entry group holding the skip label for the drama view.
        /// </summary>
        public static class DramaView
        {
            public static string Skip { get { try { return TermDefinition.Get("DramaView.Skip"); }catch { return "スキップ"; } } }
        }

        public static class DungeonAchievementType
        {
            public static string Clear { get { try { return TermDefinition.Get("DungeonAchievementType.Clear"); }catch { return "ダンジョンクリア"; } } }
        }

        /// <summary>
        /// In-dungeon status screen labels. Several repeat fallbacks from the result dialog and
        /// Common, such as "指輪", "盾" and "攻撃力", but they are read under
        /// "DungeonCharacterStatusDialog." keys. Defense here and Common.Defence are two separate
        /// entries.
        /// </summary>
        public static class DungeonCharacterStatusDialog
        {
            public static string Accessory { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.Accessory"); }catch { return "指輪"; } } }
            public static string Arrow { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.Arrow"); }catch { return "矢"; } } }
            public static string Attack { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.Attack"); }catch { return "攻撃力"; } } }
            public static string Defense { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.Defense"); }catch { return "防御力"; } } }
            public static string ExperiencePoint { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.ExperiencePoint"); }catch { return "経験値"; } } }
            public static string Power { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.Power"); }catch { return "力"; } } }
            public static string Shield { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.Shield"); }catch { return "盾"; } } }
            public static string TillNextLevelExperience { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.TillNextLevelExperience"); }catch { return "次のレベルまで"; } } }
            public static string Title { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.Title"); }catch { return "ステータス確認"; } } }
            public static string Weapon { get { try { return TermDefinition.Get("DungeonCharacterStatusDialog.Weapon"); }catch { return "武器"; } } }
            
        }

        /// <summary>
        /// Start-point choice. CheckpointStartFormat wraps a floor number, so 10 gives "10階から開始".
        /// FirstFloorStart is fixed as "1階から開始" and takes no argument. StartLevelFormat places its
        /// number after "プレイヤーレベル" on the second line.
        /// </summary>
        public static class DungeonCheckpointDialog
        {
            public static string CheckpointStartFormat { get { try { return TermDefinition.Get("DungeonCheckpointDialog.CheckpointStartFormat"); }catch { return "{0}階から開始"; } } }
            public static string Description { get { try { return TermDefinition.Get("DungeonCheckpointDialog.Description"); }catch { return "開始地点を選択して下さい"; } } }
            public static string FirstFloor { get { try { return TermDefinition.Get("DungeonCheckpointDialog.FirstFloor"); }catch { return "はじめから"; } } }
            public static string FirstFloorStart { get { try { return TermDefinition.Get("DungeonCheckpointDialog.FirstFloorStart"); }catch { return "1階から開始"; } } }
            public static string StartLevelFormat { get { try { return TermDefinition.Get("DungeonCheckpointDialog.StartLevelFormat"); }catch { return "チェックポイントから開始する場合は、\r\nプレイヤーレベル{0}で開始します。"; } } }
            
        }

        /// <summary>
        /// Pre-entry confirmation texts. HoldingItemsInventoryFormat shows a pair of numbers, so
        /// (12, 20) gives "手持ちアイテム (12/20)".
        /// </summary>
        public static class DungeonConfirmationDialog
        {
            public static string GoDungeon { get { try { return TermDefinition.Get("DungeonConfirmationDialog.GoDungeon"); }catch { return "入る"; } } }
            public static string HoldingItemsInventoryFormat { get { try { return TermDefinition.Get("DungeonConfirmationDialog.HoldingItemsInventoryFormat"); }catch { return "手持ちアイテム ({0}/{1})"; } } }
            public static string OpenStoreHouse { get { try { return TermDefinition.Get("DungeonConfirmationDialog.OpenStoreHouse"); }catch { return "倉庫"; } } }
            public static string OwnItemsOverCapacityErrorMessage { get { try { return TermDefinition.Get("DungeonConfirmationDialog.OwnItemsOverCapacityErrorMessage"); }catch { return "所持アイテムが持ち込み上限数を超えています\r\nアイテムを整理してください"; } } }
            public static string SelectedCharacter { get { try { return TermDefinition.Get("DungeonConfirmationDialog.SelectedCharacter"); }catch { return "選択キャラクター"; } } }
            public static string SendToStorehouse { get { try { return TermDefinition.Get("DungeonConfirmationDialog.SendToStorehouse"); }catch { return "送る"; } } }
            /// <summary>
            /// SendToStorehouseConfirmMessage and SendToStorehouseFinishedMessage are the question
            /// and the completion notice for sending every carried item to the storehouse.
            /// SendToStorehouse above is the short button label.
            /// </summary>
            public static string SendToStorehouseConfirmMessage { get { try { return TermDefinition.Get("DungeonConfirmationDialog.SendToStorehouseConfirmMessage"); }catch { return "このダンジョンはアイテムを持ち込むことが出来ません。\r\nすべての手持ちアイテムを倉庫に送りますか？"; } } }
            public static string SendToStorehouseFinishedMessage { get { try { return TermDefinition.Get("DungeonConfirmationDialog.SendToStorehouseFinishedMessage"); }catch { return "全ての手持ちアイテムを倉庫に送りました。"; } } }
            public static string SortItems { get { try { return TermDefinition.Get("DungeonConfirmationDialog.SortItems"); }catch { return "整理する"; } } }
            
        }

        /// <summary>
        /// Dungeon details. Achieved_False and Achieved_True map to
        /// "DungeonDetailDialog.Achieved.False" and "DungeonDetailDialog.Achieved.True". Most Label
        /// entries end in a full-width colon so a value can follow on the same line. The
        /// SpecialClear and TargetTimeCleared labels have no colon.
        /// </summary>
        public static class DungeonDetailDialog
        {
            public static string Achieved_False { get { try { return TermDefinition.Get("DungeonDetailDialog.Achieved.False"); }catch { return "未達成"; } } }
            public static string Achieved_True { get { try { return TermDefinition.Get("DungeonDetailDialog.Achieved.True"); }catch { return "達成済み"; } } }
            public static string AcquisitionCondition { get { try { return TermDefinition.Get("DungeonDetailDialog.AcquisitionCondition"); }catch { return "獲得条件"; } } }
            public static string BringingItemLabel { get { try { return TermDefinition.Get("DungeonDetailDialog.BringingItemLabel"); }catch { return "アイテム持ち込み："; } } }
            public static string CanBringItem { get { try { return TermDefinition.Get("DungeonDetailDialog.CanBringItem"); }catch { return "持ち込み可"; } } }
            public static string CanNotBringItem { get { try { return TermDefinition.Get("DungeonDetailDialog.CanNotBringItem"); }catch { return "持ち込み不可"; } } }
            public static string ClearCountLabel { get { try { return TermDefinition.Get("DungeonDetailDialog.ClearCountLabel"); }catch { return "クリア回数："; } } }
            public static string FloorCountLabel { get { try { return TermDefinition.Get("DungeonDetailDialog.FloorCountLabel"); }catch { return "フロア階数："; } } }
            public static string SpecialClearCountLabel { get { try { return TermDefinition.Get("DungeonDetailDialog.SpecialClearCountLabel"); }catch { return "1Fから持ち込みなしクリア"; } } }
            public static string SpecialClearFromCheckpointCountLabel { get { try { return TermDefinition.Get("DungeonDetailDialog.SpecialClearFromCheckpointCountLabel"); }catch { return "CPから持ち込みなしクリア"; } } }
            public static string TargetTimeClearedCountLabel { get { try { return TermDefinition.Get("DungeonDetailDialog.TargetTimeClearedCountLabel"); }catch { return "規定タイムクリア"; } } }
            public static string TotalPlayCountLabel { get { try { return TermDefinition.Get("DungeonDetailDialog.TotalPlayCountLabel"); }catch { return "冒険した回数："; } } }
            
        }

        /// <summary>
        /// Identification prompt: a description line and a title.
        /// </summary>
        public static class DungeonItemIdentificationDialog
        {
            public static string Description { get { try { return TermDefinition.Get("DungeonItemIdentificationDialog.Description"); }catch { return "鑑定するアイテムを選択してください"; } } }
            public static string Title { get { try { return TermDefinition.Get("DungeonItemIdentificationDialog.Title"); }catch { return "未鑑定アイテム"; } } }
            
        }

        public static class DungeonItemOperationDialog
        {
            public static string Exchange { get { try { return TermDefinition.Get("DungeonItemOperationDialog.Exchange"); }catch { return "交換"; } } }
            /// <summary>
            /// Identify has a "{0}" slot although its name has no Format suffix, so it needs one
            /// argument when passed to String.Format. Shown unformatted, the braces would appear
            /// literally.
            /// </summary>
            public static string Identify { get { try { return TermDefinition.Get("DungeonItemOperationDialog.Identify"); }catch { return "鑑定 ({0})"; } } }
            /// <summary>
            /// RedrawBonusAbility's fallback splits the button label over two lines with "\r\n".
            /// </summary>
            public static string RedrawBonusAbility { get { try { return TermDefinition.Get("DungeonItemOperationDialog.RedrawBonusAbility"); }catch { return "シャッフル\r\nする"; } } }
            
        }

        public static class DungeonItemRetrievalDialog
        {
            /// <summary>
            /// A four-line message joined by "\r\n", for the case where no video ad is available.
            /// </summary>
            public static string SoldOut { get { try { return TermDefinition.Get("DungeonItemRetrievalDialog.SoldOut"); }catch { return "現在視聴可能な動画広告はありません。\r\n動画広告が無くても装備中の武器と盾を\r\n保護させて頂いております。\r\nいつもプレイして頂きありがとうございます！"; } } }
            
        }

        /// <summary>
        /// This dialog, the replay variant below and DungeonMenuDialog.ShowFoot each have a "足元"
        /// fallback. They are three separate keys.
        /// </summary>
        public static class DungeonItemSelectionDialog
        {
            public static string SortItems { get { try { return TermDefinition.Get("DungeonItemSelectionDialog.SortItems"); }catch { return "整理"; } } }
            public static string Title { get { try { return TermDefinition.Get("DungeonItemSelectionDialog.Title"); }catch { return "手持ちアイテム"; } } }
            public static string UnderFoot { get { try { return TermDefinition.Get("DungeonItemSelectionDialog.UnderFoot"); }catch { return "足元"; } } }
            
        }

        public static class DungeonItemSelectionReplayDialog
        {
            public static string UnderFoot { get { try { return TermDefinition.Get("DungeonItemSelectionReplayDialog.UnderFoot"); }catch { return "足元"; } } }
            public static string UnderFootIsEmpty { get { try { return TermDefinition.Get("DungeonItemSelectionReplayDialog.UnderFootIsEmpty"); }catch { return "なし"; } } }
            
        }

        public static class DungeonItemSwapDialog
        {
            public static string Description { get { try { return TermDefinition.Get("DungeonItemSwapDialog.Description"); }catch { return "交換するアイテムを選択してください"; } } }
            public static string Title { get { try { return TermDefinition.Get("DungeonItemSwapDialog.Title"); }catch { return "アイテム交換"; } } }
            
        }

        /// <summary>
        /// In-dungeon menu labels. Interupt is spelled the same way in the property and in the key
        /// "DungeonMenuDialog.Interupt" that is passed to Get.
        /// </summary>
        public static class DungeonMenuDialog
        {
            public static string GiveUp { get { try { return TermDefinition.Get("DungeonMenuDialog.GiveUp"); }catch { return "冒険をあきらめる"; } } }
            public static string Interupt { get { try { return TermDefinition.Get("DungeonMenuDialog.Interupt"); }catch { return "中断"; } } }
            public static string Menu { get { try { return TermDefinition.Get("DungeonMenuDialog.Menu"); }catch { return "メニュー"; } } }
            public static string Setting { get { try { return TermDefinition.Get("DungeonMenuDialog.Setting"); }catch { return "設定"; } } }
            public static string ShowFoot { get { try { return TermDefinition.Get("DungeonMenuDialog.ShowFoot"); }catch { return "足元"; } } }
            public static string ShowMessageHistory { get { try { return TermDefinition.Get("DungeonMenuDialog.ShowMessageHistory"); }catch { return "メッセージ履歴"; } } }
            public static string ShowStatus { get { try { return TermDefinition.Get("DungeonMenuDialog.ShowStatus"); }catch { return "ステータス確認"; } } }
            public static string ShowStatusTypeList { get { try { return TermDefinition.Get("DungeonMenuDialog.ShowStatusTypeList"); }catch { return "現在の状態異常一覧"; } } }
            
        }

        /// <summary>
        /// An empty-state message and a title for the message log.
        /// </summary>
        public static class DungeonMessageHistoryDialog
        {
            public static string NoMessageHistoriesFoundMessage { get { try { return TermDefinition.Get("DungeonMessageHistoryDialog.NoMessageHistoriesFoundMessage"); }catch { return "メッセージ履歴はありません"; } } }
            public static string Title { get { try { return TermDefinition.Get("DungeonMessageHistoryDialog.Title"); }catch { return "メッセージ履歴"; } } }
            
        }

        /// <summary>
        /// The largest group, holding fixed messages and composite format strings for in-dungeon
        /// events. Properties containing an underscore read keys with an extra dot level, for
        /// example ActPlayerFireTrap_StepOnFormat reads
        /// "DungeonPage.ActPlayerFireTrap.StepOnFormat". Several entries contain a "{0}" slot
        /// without a Format suffix, so check the literal before deciding whether an entry needs
        /// arguments.
        /// </summary>
        public static class DungeonPage
        {
            /// <summary>
            /// The two mimic entries are alternative outcomes. PlacementFailed is fixed text, and
            /// PlacementSuccessFormat states in {0} what the item turned out to be.
            /// </summary>
            public static string ActPlayerEncounterMimic_PlacementFailed { get { try { return TermDefinition.Get("DungeonPage.ActPlayerEncounterMimic.PlacementFailed"); }catch { return "モンスターはどこかに消えてしまった。"; } } }
            public static string ActPlayerEncounterMimic_PlacementSuccessFormat { get { try { return TermDefinition.Get("DungeonPage.ActPlayerEncounterMimic.PlacementSuccessFormat"); }catch { return "アイテムは{0}だった！"; } } }
            public static string ActPlayerFireTrap_BrokenFormat { get { try { return TermDefinition.Get("DungeonPage.ActPlayerFireTrap.BrokenFormat"); }catch { return "{0}は壊れた。"; } } }
            public static string ActPlayerFireTrap_StepOnFormat { get { try { return TermDefinition.Get("DungeonPage.ActPlayerFireTrap.StepOnFormat"); }catch { return "{0}を踏んだ！"; } } }
            /// <summary>
            /// ActPlayerMissFireTrap_NotFire has a "{0}" slot although its name has no Format
            /// suffix. With "X" it reads "Xを踏んだ！", a break, then "しかしワナは起動しなかった。".
            /// </summary>
            public static string ActPlayerMissFireTrap_NotFire { get { try { return TermDefinition.Get("DungeonPage.ActPlayerMissFireTrap.NotFire"); }catch { return "{0}を踏んだ！\r\nしかしワナは起動しなかった。"; } } }
            public static string ActPlayerPutItemFormat { get { try { return TermDefinition.Get("DungeonPage.ActPlayerPutItemFormat"); }catch { return "{0}を置いた。"; } } }
            public static string ActPlayerSleepingFormat { get { try { return TermDefinition.Get("DungeonPage.ActPlayerSleepingFormat"); }catch { return "{0}は眠っている。"; } } }
            /// <summary>
            /// ActPlayerSwapFootItemFormat takes two names, one per line, so ("A", "B") gives "Aと",
            /// a break, then "Bを交換した。".
            /// </summary>
            public static string ActPlayerSwapFootItemFormat { get { try { return TermDefinition.Get("DungeonPage.ActPlayerSwapFootItemFormat"); }catch { return "{0}と\r\n{1}を交換した。"; } } }
            /// <summary>
            /// The four AliasOf entries wrap a name with an item-kind noun: ring, scroll, potion
            /// and wand. "X" in AliasOfMagicFormat gives "Xの巻物".
            /// </summary>
            public static string AliasOfAccessoryFormat { get { try { return TermDefinition.Get("DungeonPage.AliasOfAccessoryFormat"); }catch { return "{0}の指輪"; } } }
            public static string AliasOfMagicFormat { get { try { return TermDefinition.Get("DungeonPage.AliasOfMagicFormat"); }catch { return "{0}の巻物"; } } }
            public static string AliasOfPotionFormat { get { try { return TermDefinition.Get("DungeonPage.AliasOfPotionFormat"); }catch { return "{0}の薬"; } } }
            public static string AliasOfWandFormat { get { try { return TermDefinition.Get("DungeonPage.AliasOfWandFormat"); }catch { return "{0}の杖"; } } }
            /// <summary>
            /// ApplyStatusFormat puts {1} directly before 状態 ("state"), so it takes a bare status
            /// word. ("A", "混乱") gives "Aは混乱状態になった！".
            /// </summary>
            public static string ApplyStatusFormat { get { try { return TermDefinition.Get("DungeonPage.ApplyStatusFormat"); }catch { return "{0}は{1}状態になった！"; } } }
            public static string BaggageIsEmpty { get { try { return TermDefinition.Get("DungeonPage.BaggageIsEmpty"); }catch { return "アイテムを所持していません。"; } } }
            /// <summary>
            /// BaggageIsFull has "{0}" on its first line although its name has no Format suffix, so
            /// it needs one argument.
            /// </summary>
            public static string BaggageIsFull { get { try { return TermDefinition.Get("DungeonPage.BaggageIsFull"); }catch { return "{0}は\r\n持ち物がいっぱいで、ひろえなかった。"; } } }
            public static string CanNotPutItem { get { try { return TermDefinition.Get("DungeonPage.CanNotPutItem"); }catch { return "アイテムを置けません。"; } } }
            public static string CanNotRemoveEquipmentBecauseCursed { get { try { return TermDefinition.Get("DungeonPage.CanNotRemoveEquipmentBecauseCursed"); }catch { return "呪われていて外せない！"; } } }
            public static string CanNotSwapGold { get { try { return TermDefinition.Get("DungeonPage.CanNotSwapGold"); }catch { return "お金とは交換できません。"; } } }
            public static string CanNotUseCrystalMessageFormat { get { try { return TermDefinition.Get("DungeonPage.CanNotUseCrystalMessageFormat"); }catch { return "{0}を\r\n使うことができない！"; } } }
            public static string CanNotUseFoodMessageFormat { get { try { return TermDefinition.Get("DungeonPage.CanNotUseFoodMessageFormat"); }catch { return "{0}を\r\n食べることができない！"; } } }
            public static string CanNotUseMagic { get { try { return TermDefinition.Get("DungeonPage.CanNotUseMagic"); }catch { return "いまは巻物を読むことはできない！"; } } }
            public static string CanNotUseMagicMessageFormat { get { try { return TermDefinition.Get("DungeonPage.CanNotUseMagicMessageFormat"); }catch { return "{0}を\r\n読むことができない！"; } } }
            public static string CanNotUsePotionMessageFormat { get { try { return TermDefinition.Get("DungeonPage.CanNotUsePotionMessageFormat"); }catch { return "{0}を\r\n飲むことができない！"; } } }
            public static string ConfirmationEveryplayShare { get { try { return TermDefinition.Get("DungeonPage.ConfirmationEveryplayShare"); }catch { return "リプレイ動画を共有しますか？"; } } }
            public static string ConfirmDownStairs { get { try { return TermDefinition.Get("DungeonPage.ConfirmDownStairs"); }catch { return "階段をおりますか？"; } } }
            public static string ConfirmDungeonComplete { get { try { return TermDefinition.Get("DungeonPage.ConfirmDungeonComplete"); }catch { return "ダンジョンを脱出しますか？"; } } }
            /// <summary>
            /// ConfirmGiveUpAgain repeats ConfirmGiveUp's loss warning inside a color tag. The
            /// boss-rush and puzzle variants below are separately keyed texts, and only the
            /// boss-rush one says carried-in items are kept.
            /// </summary>
            public static string ConfirmGiveUp { get { try { return TermDefinition.Get("DungeonPage.ConfirmGiveUp"); }catch { return "全ての所持アイテムが失われます。\r\n冒険をあきらめますか？"; } } }
            public static string ConfirmGiveUpAgain { get { try { return TermDefinition.Get("DungeonPage.ConfirmGiveUpAgain"); }catch { return "本当に冒険をあきらめますか？\r\n\r\n<color=#ff0040>※全ての所持アイテムが失われます。</color>"; } } }
            public static string ConfirmGiveUpBossRush { get { try { return TermDefinition.Get("DungeonPage.ConfirmGiveUpBossRush"); }catch { return "冒険をあきらめて、ホームに戻りますか？\r\n\r\nダンジョン内で入手したアイテムは失われますが、持ち込んだアイテムは持ち帰ることができます。"; } } }
            public static string ConfirmGiveUpPuzzle { get { try { return TermDefinition.Get("DungeonPage.ConfirmGiveUpPuzzle"); }catch { return "冒険をあきらめて、ホームに戻りますか？"; } } }
            public static string ConfirmInterruption { get { try { return TermDefinition.Get("DungeonPage.ConfirmInterruption"); }catch { return "冒険を中断してタイトルに戻ります。\r\nよろしいですか？"; } } }
            public static string ConfirmRetryPuzzle { get { try { return TermDefinition.Get("DungeonPage.ConfirmRetryPuzzle"); }catch { return "フロアをやり直しますか？\r\n\r\nいいえを選択すると、ホームに戻ります。"; } } }
            /// <summary>
            /// By its text, DealCriticalDamegeToMessageFormat takes attacker, target and amount in
            /// that order. ("A", "B", 12) gives "Aのクリティカルヒット！", a break, then "Bに12のダメージ！".
            /// DealDamegeToMessageFormat below uses the same three slots in the same order.
            /// </summary>
            public static string DealCriticalDamegeToMessageFormat { get { try { return TermDefinition.Get("DungeonPage.DealCriticalDamegeToMessageFormat"); }catch { return "{0}のクリティカルヒット！\r\n{1}に{2}のダメージ！"; } } }
            public static string DealDamegeToMessageFormat { get { try { return TermDefinition.Get("DungeonPage.DealDamegeToMessageFormat"); }catch { return "{0}は{1}に\r\n{2}のダメージを与えた！"; } } }
            /// <summary>
            /// DefeatMonsterMessageFormat adds the experience gained in {1}, so ("X", 40) gives
            /// "Xをやっつけた！" and then "40の経験値を獲得した！". The NoExp variant below has only {0}.
            /// </summary>
            public static string DefeatMonsterMessageFormat { get { try { return TermDefinition.Get("DungeonPage.DefeatMonsterMessageFormat"); }catch { return "{0}をやっつけた！\r\n{1}の経験値を獲得した！"; } } }
            public static string DefeatMonsterNoExpMessageFormat { get { try { return TermDefinition.Get("DungeonPage.DefeatMonsterNoExpMessageFormat"); }catch { return "{0}をやっつけた！"; } } }
            public static string DefeatPlayerMessageFormat { get { try { return TermDefinition.Get("DungeonPage.DefeatPlayerMessageFormat"); }catch { return "{0}はたおれた。"; } } }
            public static string DivideEnemyMessageFormat { get { try { return TermDefinition.Get("DungeonPage.DivideEnemyMessageFormat"); }catch { return "{0}は分裂した。"; } } }
            public static string EatBreadFormat { get { try { return TermDefinition.Get("DungeonPage.EatBreadFormat"); }catch { return "{0}はパンを食べた。"; } } }
            public static string EatItemFormat { get { try { return TermDefinition.Get("DungeonPage.EatItemFormat"); }catch { return "{0}は{1}を食べた。"; } } }
            public static string EnemyHouse { get { try { return TermDefinition.Get("DungeonPage.EnemyHouse"); }catch { return "モンスターハウスだ！"; } } }
            /// <summary>
            /// EquipCursedFormat uses {0} twice. Composite formatting fills every occurrence of an
            /// index from one argument, so a single name is enough.
            /// </summary>
            public static string EquipCursedFormat { get { try { return TermDefinition.Get("DungeonPage.EquipCursedFormat"); }catch { return "{0}を装備した。\r\n{0}は呪われていた！"; } } }
            public static string EquipFormat { get { try { return TermDefinition.Get("DungeonPage.EquipFormat"); }catch { return "{0}を装備した。"; } } }
            public static string GotCursedMessageFormat { get { try { return TermDefinition.Get("DungeonPage.GotCursedMessageFormat"); }catch { return "{0}は\r\n呪われてしまった！"; } } }
            /// <summary>
            /// GuardCurse and GuardPoison each contain "{0}" although their names lack a Format
            /// suffix, so both need one argument.
            /// </summary>
            public static string GuardCurse { get { try { return TermDefinition.Get("DungeonPage.GuardCurse"); }catch { return "{0}は呪いを防いだ。"; } } }
            public static string GuardPoison { get { try { return TermDefinition.Get("DungeonPage.GuardPoison"); }catch { return "{0}は毒を防いだ。"; } } }
            public static string HalveHpMessageFormat { get { try { return TermDefinition.Get("DungeonPage.HalveHpMessageFormat"); }catch { return "{0}のHPが\r\n半分になった！"; } } }
            public static string Identify { get { try { return TermDefinition.Get("DungeonPage.Identify"); }catch { return "鑑定"; } } }
            /// <summary>
            /// IdentifyMessageFormat says that {0} was {1}, split across two lines. ("A", "B")
            /// gives "Aは", a break, then "Bだった。".
            /// </summary>
            public static string IdentifyMessageFormat { get { try { return TermDefinition.Get("DungeonPage.IdentifyMessageFormat"); }catch { return "{0}は\r\n{1}だった。"; } } }
            /// <summary>
            /// LevelUpMessageFormat with ("A", 7) gives "Aはレベル7に上がった！". SkillLevelDownFormat below
            /// uses the same two slots for a drop.
            /// </summary>
            public static string LevelUpMessageFormat { get { try { return TermDefinition.Get("DungeonPage.LevelUpMessageFormat"); }catch { return "{0}はレベル{1}に上がった！"; } } }
            public static string LostDropItemFormat { get { try { return TermDefinition.Get("DungeonPage.LostDropItemFormat"); }catch { return "{0}はどこかに消えた。"; } } }
            /// <summary>
            /// MiniMap_ entries map to keys such as "DungeonPage.MiniMap.Stairs". Their fallbacks
            /// are short nouns: monster, item, player, stairs, trap and water.
            /// </summary>
            public static string MiniMap_Enemy { get { try { return TermDefinition.Get("DungeonPage.MiniMap.Enemy"); }catch { return "モンスター"; } } }
            public static string MiniMap_Item { get { try { return TermDefinition.Get("DungeonPage.MiniMap.Item"); }catch { return "アイテム"; } } }
            public static string MiniMap_Player { get { try { return TermDefinition.Get("DungeonPage.MiniMap.Player"); }catch { return "プレイヤー"; } } }
            public static string MiniMap_Stairs { get { try { return TermDefinition.Get("DungeonPage.MiniMap.Stairs"); }catch { return "階段"; } } }
            public static string MiniMap_Trap { get { try { return TermDefinition.Get("DungeonPage.MiniMap.Trap"); }catch { return "ワナ"; } } }
            public static string MiniMap_Water { get { try { return TermDefinition.Get("DungeonPage.MiniMap.Water"); }catch { return "水"; } } }
            public static string MissAttackFormat { get { try { return TermDefinition.Get("DungeonPage.MissAttackFormat"); }catch { return "{0}の攻撃は外れた。"; } } }
            public static string MonsterDefeatMonsterMessageFormat { get { try { return TermDefinition.Get("DungeonPage.MonsterDefeatMonsterMessageFormat"); }catch { return "{0}はたおされた。"; } } }
            /// <summary>
            /// The NoDamage and NoPoisonDamage messages differ only in naming poison damage. Each
            /// takes the character in {0}.
            /// </summary>
            public static string NoDamageFromMessageFormat { get { try { return TermDefinition.Get("DungeonPage.NoDamageFromMessageFormat"); }catch { return "{0}は無敵効果で\r\nダメージを受けなかった！"; } } }
            public static string NoPoisonDamageFromMessageFormat { get { try { return TermDefinition.Get("DungeonPage.NoPoisonDamageFromMessageFormat"); }catch { return "{0}は無敵効果で\r\n毒ダメージを受けなかった！"; } } }
            public static string NotEquippedShieldMessage { get { try { return TermDefinition.Get("DungeonPage.NotEquippedShieldMessage"); }catch { return "盾を装備していません。"; } } }
            public static string NotEquippedWeaponMessage { get { try { return TermDefinition.Get("DungeonPage.NotEquippedWeaponMessage"); }catch { return "武器を装備していません。"; } } }
            public static string NothingHappened { get { try { return TermDefinition.Get("DungeonPage.NothingHappened"); }catch { return "しかし何も起こらなかった。"; } } }
            public static string NoticeHungry { get { try { return TermDefinition.Get("DungeonPage.NoticeHungry"); }catch { return "お腹が減ってきた。"; } } }
            public static string NotTripFormat { get { try { return TermDefinition.Get("DungeonPage.NotTripFormat"); }catch { return "{0}は転ばなかった。"; } } }
            public static string OverlappedEffectMessage { get { try { return TermDefinition.Get("DungeonPage.OverlappedEffectMessage"); }catch { return "既に同じ効果が付いています。"; } } }
            /// <summary>
            /// PersistentPoisonMessageFormat and its ForPlayer variant have the same words and
            /// slots. Only the first breaks the line after "は".
            /// </summary>
            public static string PersistentPoisonMessageFormat { get { try { return TermDefinition.Get("DungeonPage.PersistentPoisonMessageFormat"); }catch { return "{0}は\r\n{1}の毒ダメージを受けた！"; } } }
            public static string PersistentPoisonMessageFormatForPlayer { get { try { return TermDefinition.Get("DungeonPage.PersistentPoisonMessageFormatForPlayer"); }catch { return "{0}は{1}の毒ダメージを受けた！"; } } }
            public static string PickUpGoldFormat { get { try { return TermDefinition.Get("DungeonPage.PickUpGoldFormat"); }catch { return "{0}ゴールドをひろった。"; } } }
            public static string PickUpItemFormat { get { try { return TermDefinition.Get("DungeonPage.PickUpItemFormat"); }catch { return "{0}をひろった。"; } } }
            /// <summary>
            /// PlayerMoveButShadowbind has a "{0}" slot although its name has no Format suffix.
            /// </summary>
            public static string PlayerMoveButShadowbind { get { try { return TermDefinition.Get("DungeonPage.PlayerMoveButShadowbind"); }catch { return "{0}は移動することができない！"; } } }
            public static string PlayerRevivedFormat { get { try { return TermDefinition.Get("DungeonPage.PlayerRevivedFormat"); }catch { return "{0}の効果で\r\n{1}は復活した！"; } } }
            public static string PlayerThrowItemFormat { get { try { return TermDefinition.Get("DungeonPage.PlayerThrowItemFormat"); }catch { return "{0}を投げた。"; } } }
            public static string RecoverStatusMessageFormat { get { try { return TermDefinition.Get("DungeonPage.RecoverStatusMessageFormat"); }catch { return "{0}状態から回復した。"; } } }
            /// <summary>
            /// The reflection message comes as two separate templates, each with one slot: the head
            /// names who reflected the attack and the value template gives the damage.
            /// </summary>
            public static string ReflectionDamageHeadFormat { get { try { return TermDefinition.Get("DungeonPage.ReflectionDamageHeadFormat"); }catch { return "{0}は攻撃を跳ね返した！"; } } }
            public static string ReflectionDamageValueFormat { get { try { return TermDefinition.Get("DungeonPage.ReflectionDamageValueFormat"); }catch { return "{0}のダメージを与えた！"; } } }
            /// <summary>
            /// RemainderArrowFormat is a short counter; 15 gives "残:15".
            /// </summary>
            public static string RemainderArrowFormat { get { try { return TermDefinition.Get("DungeonPage.RemainderArrowFormat"); }catch { return "残:{0}"; } } }
            public static string RemoveCurseMessageFormat { get { try { return TermDefinition.Get("DungeonPage.RemoveCurseMessageFormat"); }catch { return "{0}の呪いがとけた。"; } } }
            public static string RemoveEquipmentStateOfCursedItems { get { try { return TermDefinition.Get("DungeonPage.RemoveEquipmentStateOfCursedItems"); }catch { return "（呪われていた装備は外して持ち帰ります）"; } } }
            public static string RustShieldMessage { get { try { return TermDefinition.Get("DungeonPage.RustShieldMessage"); }catch { return "装備している盾がさびてしまった。"; } } }
            public static string RustWeaponMessage { get { try { return TermDefinition.Get("DungeonPage.RustWeaponMessage"); }catch { return "装備している武器がさびてしまった。"; } } }
            public static string SalvagedItems { get { try { return TermDefinition.Get("DungeonPage.SalvagedItems"); }catch { return "以下のアイテムを持ち帰りました。"; } } }
            public static string SatietyFilled { get { try { return TermDefinition.Get("DungeonPage.SatietyFilled"); }catch { return "お腹がいっぱいになった。"; } } }
            public static string SatietyUp { get { try { return TermDefinition.Get("DungeonPage.SatietyUp"); }catch { return "お腹がふくれた。"; } } }
            public static string SelfDestruction { get { try { return TermDefinition.Get("DungeonPage.SelfDestruction"); }catch { return "自爆"; } } }
            /// <summary>
            /// Skill_AlreadyInStatus and Skill_Resist contain "{0}" slots, while Skill_NotWorking
            /// has none. Their keys take the form "DungeonPage.Skill.AlreadyInStatus".
            /// </summary>
            public static string Skill_AlreadyInStatus { get { try { return TermDefinition.Get("DungeonPage.Skill.AlreadyInStatus"); }catch { return "すでに、{0}状態だった。"; } } }
            public static string Skill_NotWorking { get { try { return TermDefinition.Get("DungeonPage.Skill.NotWorking"); }catch { return "しかし、効果がなかった。"; } } }
            public static string Skill_Resist { get { try { return TermDefinition.Get("DungeonPage.Skill.Resist"); }catch { return "{0}は\r\n効果を打ち消した！"; } } }
            public static string SkillDecayBread { get { try { return TermDefinition.Get("DungeonPage.SkillDecayBread"); }catch { return "パンがカビてしまった。"; } } }
            public static string SkillDecreaseSatiety { get { try { return TermDefinition.Get("DungeonPage.SkillDecreaseSatiety"); }catch { return "満腹度が減った。"; } } }
            public static string SkillDisplayMinimap { get { try { return TermDefinition.Get("DungeonPage.SkillDisplayMinimap"); }catch { return "フロア地形がわかるようになった。"; } } }
            /// <summary>
            /// The three SkillDowngradingEquipment_ outcomes share the key prefix
            /// "DungeonPage.SkillDowngradingEquipment." and take one slot each. They say the item
            /// rusted, did not rust, or could rust no further.
            /// </summary>
            public static string SkillDowngradingEquipment_DowngradedFormat { get { try { return TermDefinition.Get("DungeonPage.SkillDowngradingEquipment.DowngradedFormat"); }catch { return "{0}は\r\nさびてしまった。"; } } }
            public static string SkillDowngradingEquipment_GuardedFormat { get { try { return TermDefinition.Get("DungeonPage.SkillDowngradingEquipment.GuardedFormat"); }catch { return "{0}は\r\nさびなかった。"; } } }
            public static string SkillDowngradingEquipment_LowerLimitFormat { get { try { return TermDefinition.Get("DungeonPage.SkillDowngradingEquipment.LowerLimitFormat"); }catch { return "{0}は\r\nこれ以上さびなかった。"; } } }
            public static string SkillElixir { get { try { return TermDefinition.Get("DungeonPage.SkillElixir"); }catch { return "力が全回復した。"; } } }
            public static string SkillForgetMinimap { get { try { return TermDefinition.Get("DungeonPage.SkillForgetMinimap"); }catch { return "フロア地形がわからなくなった。"; } } }
            /// <summary>
            /// SkillHpUpFormat with ("A", 25) gives "AのHPが25回復した。". SkillMaxHpUpFormat and
            /// SkillMaxPowerUpFormat below keep the same name-then-amount order over two lines.
            /// </summary>
            public static string SkillHpUpFormat { get { try { return TermDefinition.Get("DungeonPage.SkillHpUpFormat"); }catch { return "{0}のHPが{1}回復した。"; } } }
            public static string SkillLevelDownFormat { get { try { return TermDefinition.Get("DungeonPage.SkillLevelDownFormat"); }catch { return "{0}のレベルが{1}に下がった！"; } } }
            public static string SkillMaxHpUpFormat { get { try { return TermDefinition.Get("DungeonPage.SkillMaxHpUpFormat"); }catch { return "{0}の\r\n最大HPが{1}上がった。"; } } }
            public static string SkillMaxPowerUpForEnemyFormat { get { try { return TermDefinition.Get("DungeonPage.SkillMaxPowerUpForEnemyFormat"); }catch { return "{0}の\r\n攻撃力が上がった。"; } } }
            public static string SkillMaxPowerUpFormat { get { try { return TermDefinition.Get("DungeonPage.SkillMaxPowerUpFormat"); }catch { return "{0}の\r\n力の最大値が{1}上がった。"; } } }
            /// <summary>
            /// SkillMaxSatietyUpFormat has only one slot, the amount, and names no character.
            /// </summary>
            public static string SkillMaxSatietyUpFormat { get { try { return TermDefinition.Get("DungeonPage.SkillMaxSatietyUpFormat"); }catch { return "満腹度の最大値が{0}上がった。"; } } }
            /// <summary>
            /// SkillMoldyBread fixes the drop at 1 inside the text, so it takes no argument.
            /// </summary>
            public static string SkillMoldyBread { get { try { return TermDefinition.Get("DungeonPage.SkillMoldyBread"); }catch { return "力が1下がった。"; } } }
            /// <summary>
            /// The "%" sits outside the braces, so it is literal text and the number is not scaled:
            /// 50 gives "HPを50%減らした！". A % placed inside a custom format after the colon would
            /// multiply the value by 100.
            /// </summary>
            public static string SkillPercentageDamageInFloorFormat { get { try { return TermDefinition.Get("DungeonPage.SkillPercentageDamageInFloorFormat"); }catch { return "フロアのモンスターたちの\r\nHPを{0}%減らした！"; } } }
            public static string SkillRecoverPower { get { try { return TermDefinition.Get("DungeonPage.SkillRecoverPower"); }catch { return "力が回復した。"; } } }
            public static string SkillRemoveEquipment { get { try { return TermDefinition.Get("DungeonPage.SkillRemoveEquipment"); }catch { return "装備品が全てはずれた。"; } } }
            public static string SkillRepairEquipmentFormat { get { try { return TermDefinition.Get("DungeonPage.SkillRepairEquipmentFormat"); }catch { return "{0}の\r\n強化値が回復した。"; } } }
            public static string SkillRevealFloorEnemyAll { get { try { return TermDefinition.Get("DungeonPage.SkillRevealFloorEnemyAll"); }catch { return "モンスターの位置が分かるようになった。"; } } }
            public static string SkillRevealFloorItemAll { get { try { return TermDefinition.Get("DungeonPage.SkillRevealFloorItemAll"); }catch { return "アイテムの位置が分かるようになった。"; } } }
            public static string SkillStealGold { get { try { return TermDefinition.Get("DungeonPage.SkillStealGold"); }catch { return "お金を盗まれた！"; } } }
            /// <summary>
            /// By its text, SkillStealItemFormat names the victim in {0} and the stolen item in
            /// {1}, on separate lines.
            /// </summary>
            public static string SkillStealItemFormat { get { try { return TermDefinition.Get("DungeonPage.SkillStealItemFormat"); }catch { return "{0}は\r\n{1}を盗まれた！"; } } }
            public static string SkillSwordSlimeFusionFormat { get { try { return TermDefinition.Get("DungeonPage.SkillSwordSlimeFusionFormat"); }catch { return "{0}は融合して\r\n{1}になった！"; } } }
            public static string SkillTextArrowThroughShot { get { try { return TermDefinition.Get("DungeonPage.SkillTextArrowThroughShot"); }catch { return "貫通効果"; } } }
            public static string SkillUpgradeEquippedItemBaseFormat { get { try { return TermDefinition.Get("DungeonPage.SkillUpgradeEquippedItemBaseFormat"); }catch { return "装備中の{0}が\r\n{1}に強化された。"; } } }
            /// <summary>
            /// StatusType_ entries read keys such as "DungeonPage.StatusType.Adversity". They hold
            /// bare status words without 状態, which fit the {1} slot of ApplyStatusFormat and the
            /// {0} slot of RecoverStatusMessageFormat.
            /// </summary>
            public static string StatusType_Adversity { get { try { return TermDefinition.Get("DungeonPage.StatusType.Adversity"); }catch { return "逆境"; } } }
            public static string StatusType_Awakening { get { try { return TermDefinition.Get("DungeonPage.StatusType.Awakening"); }catch { return "覚醒"; } } }
            public static string StatusType_Blindness { get { try { return TermDefinition.Get("DungeonPage.StatusType.Blindness"); }catch { return "目つぶし"; } } }
            public static string StatusType_Confusion { get { try { return TermDefinition.Get("DungeonPage.StatusType.Confusion"); }catch { return "混乱"; } } }
            public static string StatusType_DeepSleep { get { try { return TermDefinition.Get("DungeonPage.StatusType.DeepSleep"); }catch { return "睡眠"; } } }
            public static string StatusType_DefenseUp { get { try { return TermDefinition.Get("DungeonPage.StatusType.DefenseUp"); }catch { return "防御アップ"; } } }
            public static string StatusType_DirectAttackReflection { get { try { return TermDefinition.Get("DungeonPage.StatusType.DirectAttackReflection"); }catch { return "物理反射"; } } }
            public static string StatusType_DoubleSpeed { get { try { return TermDefinition.Get("DungeonPage.StatusType.DoubleSpeed"); }catch { return "倍速"; } } }
            public static string StatusType_Eyewash { get { try { return TermDefinition.Get("DungeonPage.StatusType.Eyewash"); }catch { return "心眼"; } } }
            public static string StatusType_HalfSpeed { get { try { return TermDefinition.Get("DungeonPage.StatusType.HalfSpeed"); }catch { return "鈍足"; } } }
            public static string StatusType_Invincible { get { try { return TermDefinition.Get("DungeonPage.StatusType.Invincible"); }catch { return "無敵"; } } }
            public static string StatusType_Light { get { try { return TermDefinition.Get("DungeonPage.StatusType.Light"); }catch { return "明かり"; } } }
            public static string StatusType_OffenseUp { get { try { return TermDefinition.Get("DungeonPage.StatusType.OffenseUp"); }catch { return "攻撃アップ"; } } }
            public static string StatusType_PersistentPoison { get { try { return TermDefinition.Get("DungeonPage.StatusType.PersistentPoison"); }catch { return "毒"; } } }
            public static string StatusType_Seal { get { try { return TermDefinition.Get("DungeonPage.StatusType.Seal"); }catch { return "封印"; } } }
            public static string StatusType_Shadowbind { get { try { return TermDefinition.Get("DungeonPage.StatusType.Shadowbind"); }catch { return "足止め"; } } }
            public static string StatusType_Stealth { get { try { return TermDefinition.Get("DungeonPage.StatusType.Stealth"); }catch { return "透明"; } } }
            public static string StatusType_TimeBomb { get { try { return TermDefinition.Get("DungeonPage.StatusType.TimeBomb"); }catch { return "時限爆弾"; } } }
            /// <summary>
            /// SwapHpMessageFormat takes two names, both placed before the line break.
            /// </summary>
            public static string SwapHpMessageFormat { get { try { return TermDefinition.Get("DungeonPage.SwapHpMessageFormat"); }catch { return "{0}と{1}の\r\nHPが入れ替わった！"; } } }
            /// <summary>
            /// TakeDamegeFromMessageFormat names the source in {0}, and TakeDamegeMessageFormat
            /// names the one hit in {0}. Both carry the amount in {1}.
            /// </summary>
            public static string TakeDamegeFromMessageFormat { get { try { return TermDefinition.Get("DungeonPage.TakeDamegeFromMessageFormat"); }catch { return "{0}から\r\n{1}のダメージを受けた！"; } } }
            public static string TakeDamegeMessageFormat { get { try { return TermDefinition.Get("DungeonPage.TakeDamegeMessageFormat"); }catch { return "{0}は\r\n{1}のダメージを受けた！"; } } }
            public static string ThereIsNothingOnYourFeet { get { try { return TermDefinition.Get("DungeonPage.ThereIsNothingOnYourFeet"); }catch { return "足元には何もありません。"; } } }
            public static string UnequipFormat { get { try { return TermDefinition.Get("DungeonPage.UnequipFormat"); }catch { return "{0}を外した。"; } } }
            public static string UpgradeLimitMessageFormat { get { try { return TermDefinition.Get("DungeonPage.UpgradeLimitMessageFormat"); }catch { return "{0}は\r\nこれ以上、強化できません。"; } } }
            public static string UseAutoEscapeItemFormat { get { try { return TermDefinition.Get("DungeonPage.UseAutoEscapeItemFormat"); }catch { return "{0}の効果で\r\n自動帰還が発動した！"; } } }
            /// <summary>
            /// The Use*Format entries wrap an item name with a verb matching its kind, so "X" in
            /// UseMagicFormat gives "Xを読んだ。". UseGoldFormat uses the generic "使った".
            /// </summary>
            public static string UseFoodFormat { get { try { return TermDefinition.Get("DungeonPage.UseFoodFormat"); }catch { return "{0}を食べた。"; } } }
            public static string UseGoldFormat { get { try { return TermDefinition.Get("DungeonPage.UseGoldFormat"); }catch { return "{0}を使った。"; } } }
            public static string UseMagicFormat { get { try { return TermDefinition.Get("DungeonPage.UseMagicFormat"); }catch { return "{0}を読んだ。"; } } }
            public static string UsePotionFormat { get { try { return TermDefinition.Get("DungeonPage.UsePotionFormat"); }catch { return "{0}を飲んだ。"; } } }
            public static string UseWandFormat { get { try { return TermDefinition.Get("DungeonPage.UseWandFormat"); }catch { return "{0}を振った。"; } } }
            public static string WarningHungry { get { try { return TermDefinition.Get("DungeonPage.WarningHungry"); }catch { return "早くなにか食べないと…"; } } }
            /// <summary>
            /// The YouAreNot and YouDoNot entries are fixed sentences with no slots.
            /// </summary>
            public static string YouAreNotEquippedWithArrows { get { try { return TermDefinition.Get("DungeonPage.YouAreNotEquippedWithArrows"); }catch { return "矢を装備していません。"; } } }
            public static string YouDoNotHaveAvailableShuffleItem { get { try { return TermDefinition.Get("DungeonPage.YouDoNotHaveAvailableShuffleItem"); }catch { return "シャッフル対象のアイテムを所持していません。"; } } }
            public static string YouDoNotHaveCursedItem { get { try { return TermDefinition.Get("DungeonPage.YouDoNotHaveCursedItem"); }catch { return "対象となるアイテムを所持していません。"; } } }
            public static string YouDoNotHaveTargetedWand { get { try { return TermDefinition.Get("DungeonPage.YouDoNotHaveTargetedWand"); }catch { return "対象となる杖を所持していません。"; } } }
            public static string YouDoNotHaveUnidentifiedItem { get { try { return TermDefinition.Get("DungeonPage.YouDoNotHaveUnidentifiedItem"); }catch { return "未鑑定アイテムを所持していません。"; } } }
            
        }

        public static class DungeonSelectionDialog
        {
            public static string Title { get { try { return TermDefinition.Get("DungeonSelectionDialog.Title"); }catch { return "ダンジョン選択"; } } }
            
        }

        /// <summary>
        /// Settings dialog. Each LabelFormat puts "{0}" right after its caption, and the On/Off
        /// entries are parenthesised. Filling DashSetting_LabelFormat's fallback with
        /// DashSetting_On's fallback yields "ダッシュモード(有効)". Keys use dots, as in
        /// "DungeonSettingDialog.DashSetting.On".
        /// </summary>
        public static class DungeonSettingDialog
        {
            public static string AutoDash_Off { get { try { return TermDefinition.Get("DungeonSettingDialog.AutoDash.Off"); }catch { return "(直進)"; } } }
            public static string AutoDash_On { get { try { return TermDefinition.Get("DungeonSettingDialog.AutoDash.On"); }catch { return "(オート)"; } } }
            public static string DashSetting_LabelFormat { get { try { return TermDefinition.Get("DungeonSettingDialog.DashSetting.LabelFormat"); }catch { return "ダッシュモード{0}"; } } }
            public static string DashSetting_Off { get { try { return TermDefinition.Get("DungeonSettingDialog.DashSetting.Off"); }catch { return "(無効)"; } } }
            public static string DashSetting_On { get { try { return TermDefinition.Get("DungeonSettingDialog.DashSetting.On"); }catch { return "(有効)"; } } }
            /// <summary>
            /// DefaultIsAutoDashFormat also ends in "{0}". The AutoDash_On and AutoDash_Off
            /// fallbacks are parenthesised in the same way.
            /// </summary>
            public static string DefaultIsAutoDashFormat { get { try { return TermDefinition.Get("DungeonSettingDialog.DefaultIsAutoDashFormat"); }catch { return "デフォルトダッシュモード{0}"; } } }
            public static string LeftHandSetting_LabelFormat { get { try { return TermDefinition.Get("DungeonSettingDialog.LeftHandSetting.LabelFormat"); }catch { return "左利きモード{0}"; } } }
            public static string LeftHandSetting_Off { get { try { return TermDefinition.Get("DungeonSettingDialog.LeftHandSetting.Off"); }catch { return "(OFF)"; } } }
            public static string LeftHandSetting_On { get { try { return TermDefinition.Get("DungeonSettingDialog.LeftHandSetting.On"); }catch { return "(ON)"; } } }
            public static string SoundSetting { get { try { return TermDefinition.Get("DungeonSettingDialog.SoundSetting"); }catch { return "音量設定"; } } }
            public static string Title { get { try { return TermDefinition.Get("DungeonSettingDialog.Title"); }catch { return "設定"; } } }
            
        }

        /// <summary>
        /// In-dungeon shop. GotItemFormat takes one item name. SoldOutFormat places its slot in the
        /// first of two lines.
        /// </summary>
        public static class DungeonShopDialog
        {
            public static string GotItemFormat { get { try { return TermDefinition.Get("DungeonShopDialog.GotItemFormat"); }catch { return "{0}を手に入れました"; } } }
            public static string SoldOutFormat { get { try { return TermDefinition.Get("DungeonShopDialog.SoldOutFormat"); }catch { return "ただいま{0}の配布はお休み中です\r\nしばらくしてからお試しください"; } } }
            public static string Title { get { try { return TermDefinition.Get("DungeonShopDialog.Title"); }catch { return "おみせ"; } } }
        }

        /// <summary>
        /// Prompts for choosing the target item of an action. Each prompt is fixed text, and Title
        /// is the shared heading.
        /// </summary>
        public static class DungeonTargetItemSelectionDialog
        {
            public static string IncreaseUsageCountForWand { get { try { return TermDefinition.Get("DungeonTargetItemSelectionDialog.IncreaseUsageCountForWand"); }catch { return "残り使用回数を増やす杖を選択してください"; } } }
            public static string RedrawBonusAbility { get { try { return TermDefinition.Get("DungeonTargetItemSelectionDialog.RedrawBonusAbility"); }catch { return "シャッフルするアイテムを選択してください"; } } }
            public static string RemoveCurse { get { try { return TermDefinition.Get("DungeonTargetItemSelectionDialog.RemoveCurse"); }catch { return "呪いをとくアイテムを選択してください"; } } }
            public static string RepairEquipment { get { try { return TermDefinition.Get("DungeonTargetItemSelectionDialog.RepairEquipment"); }catch { return "強化値を回復するアイテムを選択してください"; } } }
            public static string Title { get { try { return TermDefinition.Get("DungeonTargetItemSelectionDialog.Title"); }catch { return "アイテム選択"; } } }
            
        }

        /// <summary>
        /// Label for the option that stops the tips dialog from being shown again.
        /// </summary>
        public static class DungeonTipsDialog
        {
            public static string Suppression { get { try { return TermDefinition.Get("DungeonTipsDialog.Suppression"); }catch { return "今後このダイアログを表示しない"; } } }
            
        }

        /// <summary>
        /// Enemy gallery. Captions end with a full-width colon, and each count has its own Format
        /// entry with a counter word: CrystalCountsFormat turns 3 into "3 個" and KilledCountsFormat
        /// turns 12 into "12 体".
        /// </summary>
        public static class EnemyGalleryDetailDialog
        {
            public static string CrystalCounts { get { try { return TermDefinition.Get("EnemyGalleryDetailDialog.CrystalCounts"); }catch { return "クリスタルドロップ数："; } } }
            public static string CrystalCountsFormat { get { try { return TermDefinition.Get("EnemyGalleryDetailDialog.CrystalCountsFormat"); }catch { return "{0} 個"; } } }
            public static string CrystalDescription { get { try { return TermDefinition.Get("EnemyGalleryDetailDialog.CrystalDescription"); }catch { return "クリスタル効果："; } } }
            public static string KilledCounts { get { try { return TermDefinition.Get("EnemyGalleryDetailDialog.KilledCounts"); }catch { return "倒した数："; } } }
            public static string KilledCountsFormat { get { try { return TermDefinition.Get("EnemyGalleryDetailDialog.KilledCountsFormat"); }catch { return "{0} 体"; } } }
            public static string NotDropped { get { try { return TermDefinition.Get("EnemyGalleryDetailDialog.NotDropped"); }catch { return "ドロップなし"; } } }
            public static string Type { get { try { return TermDefinition.Get("EnemyGalleryDetailDialog.Type"); }catch { return "種別："; } } }
            
        }

        /// <summary>
        /// Enemy categories. Each fallback also begins the matching Killer and Protector fallbacks
        /// in Ability, as "竜" here begins "竜特攻" in Ability.DragonKiller, but the keys are
        /// different.
        /// </summary>
        public static class EnemyType
        {
            public static string Beast { get { try { return TermDefinition.Get("EnemyType.Beast"); }catch { return "獣"; } } }
            public static string DemiHuman { get { try { return TermDefinition.Get("EnemyType.DemiHuman"); }catch { return "人型"; } } }
            public static string Devil { get { try { return TermDefinition.Get("EnemyType.Devil"); }catch { return "魔王"; } } }
            public static string Dragon { get { try { return TermDefinition.Get("EnemyType.Dragon"); }catch { return "竜"; } } }
            public static string Inorganic { get { try { return TermDefinition.Get("EnemyType.Inorganic"); }catch { return "無機物"; } } }
            public static string Plant { get { try { return TermDefinition.Get("EnemyType.Plant"); }catch { return "植物"; } } }
            public static string Slime { get { try { return TermDefinition.Get("EnemyType.Slime"); }catch { return "スライム"; } } }
            
        }

        /// <summary>
        /// ExpBoostDialog's Description fallback uses "\r\n\r\n" for a blank line and full-width
        /// spaces to indent wrapped bullet lines, and it ends with a trailing "\r\n". SoldOut is a
        /// separate four-line text.
        /// </summary>
        public static class ExpBoostDialog
        {
            public static string Description { get { try { return TermDefinition.Get("ExpBoostDialog.Description"); }catch { return "獲得経験値ブーストを発動します。\r\n\r\n・有効なダンジョンは魔王級までです。\r\n・ブースト中は持ち込みなしクリアのスターを\r\n　獲得できません。\r\n・ブースト中はリーダーボードにスコアが登録\r\n　されません。\r\n"; } } }
            public static string Free { get { try { return TermDefinition.Get("ExpBoostDialog.Free"); }catch { return "ムービーを見て発動"; } } }
            public static string OkButton { get { try { return TermDefinition.Get("ExpBoostDialog.OkButton"); }catch { return "ブーストする"; } } }
            public static string SoldOut { get { try { return TermDefinition.Get("ExpBoostDialog.SoldOut"); }catch { return "現在視聴可能な動画広告はありません。\r\n動画広告が無くてもブーストを有効にさせて頂いております。\r\nいつもプレイして頂きありがとうございます！"; } } }
            
        }

        /// <summary>
        /// NoTicketsRequired falls back to "不要" (not needed). It reads as a value, whereas
        /// RequiredTicketCounts and RequiredTime are captions ending in a colon.
        /// </summary>
        public static class ExpeditionDetailDialog
        {
            public static string NoTicketsRequired { get { try { return TermDefinition.Get("ExpeditionDetailDialog.NoTicketsRequired"); }catch { return "不要"; } } }
            public static string RequiredTicketCounts { get { try { return TermDefinition.Get("ExpeditionDetailDialog.RequiredTicketCounts"); }catch { return "必要チケット数："; } } }
            public static string RequiredTime { get { try { return TermDefinition.Get("ExpeditionDetailDialog.RequiredTime"); }catch { return "必要時間："; } } }
            
        }

        /// <summary>
        /// RemainderTimeFormat puts 残り before whatever string fills {0}, so "01:02:03" gives
        /// "残り01:02:03". Complete splits its button label over two lines.
        /// </summary>
        public static class ExpeditionProgressDialog
        {
            public static string Complete { get { try { return TermDefinition.Get("ExpeditionProgressDialog.Complete"); }catch { return "ムービーを\r\n見て即完了"; } } }
            public static string Description { get { try { return TermDefinition.Get("ExpeditionProgressDialog.Description"); }catch { return "探索中です"; } } }
            public static string RemainderTimeFormat { get { try { return TermDefinition.Get("ExpeditionProgressDialog.RemainderTimeFormat"); }catch { return "残り{0}"; } } }
            
        }

        /// <summary>
        /// AcquireItemMessage has a "{0}" slot although its name has no Format suffix; "X" gives
        /// "Xをゲット!!".
        /// </summary>
        public static class ExpeditionResultDialog
        {
            public static string AcquireItemMessage { get { try { return TermDefinition.Get("ExpeditionResultDialog.AcquireItemMessage"); }catch { return "{0}をゲット!!"; } } }
            public static string Title { get { try { return TermDefinition.Get("ExpeditionResultDialog.Title"); }catch { return "遠征結果"; } } }
            
        }

        /// <summary>
        /// Same caption-and-format pairing as the gallery: AvailableCountsFormat turns 2 into "2 回"
        /// and TicketCountsFormat turns 5 into "5 枚".
        /// </summary>
        public static class ExpeditionSelectionDialog
        {
            public static string AvailableCounts { get { try { return TermDefinition.Get("ExpeditionSelectionDialog.AvailableCounts"); }catch { return "本日の即完了可能数："; } } }
            public static string AvailableCountsFormat { get { try { return TermDefinition.Get("ExpeditionSelectionDialog.AvailableCountsFormat"); }catch { return "{0} 回"; } } }
            public static string BuyTicket { get { try { return TermDefinition.Get("ExpeditionSelectionDialog.BuyTicket"); }catch { return "チケット購入"; } } }
            public static string TicketCounts { get { try { return TermDefinition.Get("ExpeditionSelectionDialog.TicketCounts"); }catch { return "チケット所持数："; } } }
            public static string TicketCountsFormat { get { try { return TermDefinition.Get("ExpeditionSelectionDialog.TicketCountsFormat"); }catch { return "{0} 枚"; } } }
            public static string Title { get { try { return TermDefinition.Get("ExpeditionSelectionDialog.Title"); }catch { return "遠征先選択"; } } }
            
        }

        public static class ExtendStorehouseCapacityDialog
        {
            public static string StorehouseCapacityMaxErrorMessage { get { try { return TermDefinition.Get("ExtendStorehouseCapacityDialog.StorehouseCapacityMaxErrorMessage"); }catch { return "これ以上拡張できません。"; } } }
            
        }

        public static class FavoriteMonstersDialog
        {
            public static string Edit { get { try { return TermDefinition.Get("FavoriteMonstersDialog.Edit"); }catch { return "編集"; } } }
            public static string Title { get { try { return TermDefinition.Get("FavoriteMonstersDialog.Title"); }catch { return "お気に入り"; } } }
        }

        public static class GalleryRewardSelectionDialog
        {
            public static string Detail { get { try { return TermDefinition.Get("GalleryRewardSelectionDialog.Detail"); }catch { return "詳細"; } } }
            public static string Title { get { try { return TermDefinition.Get("GalleryRewardSelectionDialog.Title"); }catch { return "ギャラリー報酬"; } } }
        }

        public static class GallerySelectionDialog
        {
            public static string EnemyGallery { get { try { return TermDefinition.Get("GallerySelectionDialog.EnemyGallery"); }catch { return "モンスター図鑑"; } } }
            public static string EquipmentGallery { get { try { return TermDefinition.Get("GallerySelectionDialog.EquipmentGallery"); }catch { return "装備品図鑑"; } } }
            public static string ItemGallery { get { try { return TermDefinition.Get("GallerySelectionDialog.ItemGallery"); }catch { return "アイテム図鑑"; } } }
            public static string UnacquiredEnemy { get { try { return TermDefinition.Get("GallerySelectionDialog.UnacquiredEnemy"); }catch { return "まだ倒したことのないモンスターです。"; } } }
            public static string UnacquiredItem { get { try { return TermDefinition.Get("GallerySelectionDialog.UnacquiredItem"); }catch { return "未獲得のアイテムです。"; } } }
            
        }

        /// <summary>
        /// Consent dialog text. The Description fallback has a blank line between its two two-line
        /// paragraphs. GdprController.Retry below is a separate message.
        /// </summary>
        public static class GdprConsentRequestDialog
        {
            public static string Agree { get { try { return TermDefinition.Get("GdprConsentRequestDialog.Agree"); }catch { return "同意する"; } } }
            public static string Description { get { try { return TermDefinition.Get("GdprConsentRequestDialog.Description"); }catch { return "本アプリは、サービスの提供と改善のために\r\n端末の情報を収集します\r\n\r\nプライバシーポリシーをご確認のうえ\r\n同意してください"; } } }
        }

        public static class GdprController
        {
            public static string Retry { get { try { return TermDefinition.Get("GdprController.Retry"); }catch { return "プレイを続けるには同意が必要です"; } } }
        }

        /// <summary>
        /// ConfirmRemoveFormat names the equipped item in {0} and asks for confirmation on a second
        /// line.
        /// </summary>
        public static class HeadgearSelectionDialog
        {
            public static string ConfirmRemoveFormat { get { try { return TermDefinition.Get("HeadgearSelectionDialog.ConfirmRemoveFormat"); }catch { return "装備中の{0}を外します。\r\nよろしいですか？"; } } }
            
        }

        public static class HomeFeedItemSellingDialog
        {
            public static string CannotBeSoldItemAreIncluded { get { try { return TermDefinition.Get("HomeFeedItemSellingDialog.CannotBeSoldItemAreIncluded"); }catch { return "売却できないアイテムが含まれています"; } } }
        }

        /// <summary>
        /// Item management dialog. Tab labels, move-to labels and storage-count captions come in
        /// baggage and storehouse pairs. ConfirmStorehouseExtension's text asks whether to expand
        /// an over-capacity storehouse, and ExpandStorehouse is a separate button label.
        /// </summary>
        public static class HomeItemSelectionDialog
        {
            public static string AllSelect { get { try { return TermDefinition.Get("HomeItemSelectionDialog.AllSelect"); }catch { return "全選択"; } } }
            public static string BaggageTab { get { try { return TermDefinition.Get("HomeItemSelectionDialog.BaggageTab"); }catch { return "手持ち"; } } }
            public static string ConfirmStorehouseExtension { get { try { return TermDefinition.Get("HomeItemSelectionDialog.ConfirmStorehouseExtension"); }catch { return "倉庫の容量を超えています\r\n拡張しますか？"; } } }
            public static string ExpandStorehouse { get { try { return TermDefinition.Get("HomeItemSelectionDialog.ExpandStorehouse"); }catch { return "拡張する"; } } }
            public static string ListHeader { get { try { return TermDefinition.Get("HomeItemSelectionDialog.ListHeader"); }catch { return "売却単価"; } } }
            public static string MoveToBaggage { get { try { return TermDefinition.Get("HomeItemSelectionDialog.MoveToBaggage"); }catch { return "手持ちへ"; } } }
            public static string MoveToStorehouse { get { try { return TermDefinition.Get("HomeItemSelectionDialog.MoveToStorehouse"); }catch { return "倉庫へ"; } } }
            public static string Sort { get { try { return TermDefinition.Get("HomeItemSelectionDialog.Sort"); }catch { return "整理"; } } }
            public static string StorageCountOfBaggage { get { try { return TermDefinition.Get("HomeItemSelectionDialog.StorageCountOfBaggage"); }catch { return "所持数"; } } }
            public static string StorageCountOfStorehouse { get { try { return TermDefinition.Get("HomeItemSelectionDialog.StorageCountOfStorehouse"); }catch { return "格納数"; } } }
            public static string StorehouseTab { get { try { return TermDefinition.Get("HomeItemSelectionDialog.StorehouseTab"); }catch { return "倉庫"; } } }
            public static string Title { get { try { return TermDefinition.Get("HomeItemSelectionDialog.Title"); }catch { return "アイテム"; } } }
            
        }

        public static class HomeItemSellingDialog
        {
            public static string Title { get { try { return TermDefinition.Get("HomeItemSellingDialog.Title"); }catch { return "売却"; } } }
            
        }

        /// <summary>
        /// Home page text. DepartExpeditionMessageFormat and OnExpeditionMessageFormat share a
        /// shape: an expedition name quoted in {0}, then a remaining time in {1} on the second
        /// line. LackTicketFormat puts the owned and required counts on separate lines, so (1, 3)
        /// ends with "所持数: 1" and "必要数: 3".
        /// </summary>
        public static class HomePage
        {
            public static string AcquiredBreadFormat { get { try { return TermDefinition.Get("HomePage.AcquiredBreadFormat"); }catch { return "{0}をもらった。"; } } }
            public static string AdSoldOutCompleteInstantlyFormat { get { try { return TermDefinition.Get("HomePage.AdSoldOutCompleteInstantlyFormat"); }catch { return "現在視聴可能な動画広告はありません。\r\n動画広告が無くても即完了させて頂いて\r\nおります。\r\nいつもプレイして頂きありがとうございます！"; } } }
            public static string Baggages { get { try { return TermDefinition.Get("HomePage.Baggages"); }catch { return "アイテム"; } } }
            public static string ClientTimeIncorrectMessage { get { try { return TermDefinition.Get("HomePage.ClientTimeIncorrectMessage"); }catch { return "遠征の状態が確認できません\r\n現在時刻の設定を確認ください"; } } }
            public static string CompleteInstantlyAvailableLimit { get { try { return TermDefinition.Get("HomePage.CompleteInstantlyAvailableLimit"); }catch { return "本日の即完了上限に達しています。"; } } }
            /// <summary>
            /// ConfirmServerTimeFailedMessage has the same fallback as
            /// Common.ConnectionTimeoutErrorMessage, under a separate key.
            /// </summary>
            public static string ConfirmServerTimeFailedMessage { get { try { return TermDefinition.Get("HomePage.ConfirmServerTimeFailedMessage"); }catch { return "通信が時間切れになりました"; } } }
            public static string CursedItemsCanNotBeEquipped { get { try { return TermDefinition.Get("HomePage.CursedItemsCanNotBeEquipped"); }catch { return "呪われているアイテムは装備できません"; } } }
            public static string DepartExpeditionMessageFormat { get { try { return TermDefinition.Get("HomePage.DepartExpeditionMessageFormat"); }catch { return "「{0}」の探索を開始しました\r\n残り{1}"; } } }
            public static string Dungeon { get { try { return TermDefinition.Get("HomePage.Dungeon"); }catch { return "ダンジョン"; } } }
            public static string Expedition { get { try { return TermDefinition.Get("HomePage.Expedition"); }catch { return "遠征"; } } }
            public static string ExpeditionFinishedMessageFormat { get { try { return TermDefinition.Get("HomePage.ExpeditionFinishedMessageFormat"); }catch { return "{0}の探索が終わりました"; } } }
            public static string ExpeditionStatusFinished { get { try { return TermDefinition.Get("HomePage.ExpeditionStatusFinished"); }catch { return "遠征完了"; } } }
            public static string ExpeditionStorehouseIsFull { get { try { return TermDefinition.Get("HomePage.ExpeditionStorehouseIsFull"); }catch { return "倉庫に空きがありません\r\n整理してください"; } } }
            public static string Fairy { get { try { return TermDefinition.Get("HomePage.Fairy"); }catch { return "妖精"; } } }
            /// <summary>
            /// Gold and OptionMenu fall back to the ASCII words "GOLD" and "OPTION".
            /// </summary>
            public static string Gold { get { try { return TermDefinition.Get("HomePage.Gold"); }catch { return "GOLD"; } } }
            public static string LackTicketFormat { get { try { return TermDefinition.Get("HomePage.LackTicketFormat"); }catch { return "遠征チケットが不足しています。\r\n\r\n所持数: {0}\r\n必要数: {1}"; } } }
            public static string OnExpeditionMessageFormat { get { try { return TermDefinition.Get("HomePage.OnExpeditionMessageFormat"); }catch { return "「{0}」を探索中です\r\n残り{1}"; } } }
            public static string OptionMenu { get { try { return TermDefinition.Get("HomePage.OptionMenu"); }catch { return "OPTION"; } } }
            public static string Ranking { get { try { return TermDefinition.Get("HomePage.Ranking"); }catch { return "ランキング"; } } }
            public static string Shop { get { try { return TermDefinition.Get("HomePage.Shop"); }catch { return "道具屋"; } } }
            
        }

        /// <summary>
        /// Boost notices and a review request. BoostStart's fallback puts its cautions after a
        /// blank line and indents wrapped bullet text with a full-width space, like the
        /// ExpBoostDialog description.
        /// </summary>
        public static class HomeView
        {
            public static string BoostEnd { get { try { return TermDefinition.Get("HomeView.BoostEnd"); }catch { return "ブースト解除しました。"; } } }
            public static string BoostStart { get { try { return TermDefinition.Get("HomeView.BoostStart"); }catch { return "ブースト発動しました。\r\n\r\n※ブースト中の注意※\r\n・持ち込みなしクリアのスターが取得\r\n　できません。\r\n・リーダーボードにスコアが登録されません。"; } } }
            public static string ConfirmBoostInvalid { get { try { return TermDefinition.Get("HomeView.ConfirmBoostInvalid"); }catch { return "このダンジョンでは経験値ブーストが無効になります。\r\nよろしいですか？"; } } }
            public static string ConfirmRemoveBoost { get { try { return TermDefinition.Get("HomeView.ConfirmRemoveBoost"); }catch { return "ブーストを解除します。\r\nよろしいですか？"; } } }
            /// <summary>
            /// The review request fallback is six lines of text with a blank line before the last
            /// two.
            /// </summary>
            public static string ConfirmReviewRequest { get { try { return TermDefinition.Get("HomeView.ConfirmReviewRequest"); }catch { return "魔女の迷宮を遊んでいただき\r\nありがとうございます。\r\nよろしければストアで\r\nレビューをお願いいたします。\r\n\r\nみなさまの応援の力が\r\n今後のアップデートにつながります！"; } } }
            public static string ToReview { get { try { return TermDefinition.Get("HomeView.ToReview"); }catch { return "レビューする"; } } }
            
        }

        public static class ImageDialog
        {
            public static string TitleTrophy { get { try { return TermDefinition.Get("ImageDialog.TitleTrophy"); }catch { return "ゴールドにゃんこ像を獲得した！"; } } }
            
        }

        public static class KeyPad
        {
            public static string NavigationItem { get { try { return TermDefinition.Get("KeyPad.NavigationItem"); }catch { return "装備可能アイテムあり"; } } }
        }

        /// <summary>
        /// This nested MainScene has the same name as the scene type in BrateVo.DotRike.Pages,
        /// which is why Get spells out Pages.MainScene.
        /// </summary>
        public static class MainScene
        {
            public static string BackKeyDisabled { get { try { return TermDefinition.Get("MainScene.BackKeyDisabled"); }catch { return "バックキーは現在利用できません"; } } }
        }

        public static class MedalDetailButtonContent
        {
            public static string Watch { get { try { return TermDefinition.Get("MedalDetailButtonContent.Watch"); }catch { return "見る"; } } }
        }

        /// <summary>
        /// Medal dialog. WatchedAdFormat shows a before and an after count, so (4, 5) gives "所持メダル
        /// : 4 → 5". MedalCountFormat and RemainingTimeFormat take one value each.
        /// </summary>
        public static class MedalDetailDialog
        {
            public static string ConnectionFailed { get { try { return TermDefinition.Get("MedalDetailDialog.ConnectionFailed"); }catch { return "キャンペーン情報が取得出来ません。"; } } }
            public static string Description { get { try { return TermDefinition.Get("MedalDetailDialog.Description"); }catch { return "動画を見るとメダルを１つゲット！\r\nメダルを集めてアイテムと交換しよう！"; } } }
            public static string GotoShop { get { try { return TermDefinition.Get("MedalDetailDialog.GotoShop"); }catch { return "メダル交換"; } } }
            public static string MedalCountFormat { get { try { return TermDefinition.Get("MedalDetailDialog.MedalCountFormat"); }catch { return "メダル所持数: {0}"; } } }
            public static string MedalMax { get { try { return TermDefinition.Get("MedalDetailDialog.MedalMax"); }catch { return "メダルが上限に達しています。"; } } }
            public static string RemainingTimeFormat { get { try { return TermDefinition.Get("MedalDetailDialog.RemainingTimeFormat"); }catch { return "リセットまであと {0}"; } } }
            public static string SoldOut { get { try { return TermDefinition.Get("MedalDetailDialog.SoldOut"); }catch { return "現在視聴可能な動画広告はありません。\r\n動画広告が無くてもメダルを追加させて頂いております。\r\nいつもプレイして頂きありがとうございます！"; } } }
            public static string Title { get { try { return TermDefinition.Get("MedalDetailDialog.Title"); }catch { return "メダル獲得"; } } }
            public static string WatchedAdFormat { get { try { return TermDefinition.Get("MedalDetailDialog.WatchedAdFormat"); }catch { return "メダルを獲得しました!!\r\n\r\n所持メダル : {0} → {1}"; } } }
            
        }

        public static class MemoriesDialog
        {
            public static string BattleRecord { get { try { return TermDefinition.Get("MemoriesDialog.BattleRecord"); }catch { return "戦歴"; } } }
            public static string Title { get { try { return TermDefinition.Get("MemoriesDialog.Title"); }catch { return "冒険の記録"; } } }
            
        }

        public static class OneTimeGiftItemDialog
        {
            public static string Receive { get { try { return TermDefinition.Get("OneTimeGiftItemDialog.Receive"); }catch { return "受け取る"; } } }
            
        }

        /// <summary>
        /// DescriptionFormat appends one value after a colon and a space.
        /// </summary>
        public static class OptOutDialog
        {
            public static string DescriptionFormat { get { try { return TermDefinition.Get("OptOutDialog.DescriptionFormat"); }catch { return "データの収集: {0}"; } } }
            public static string OptOut { get { try { return TermDefinition.Get("OptOutDialog.OptOut"); }catch { return "データの収集を停止する"; } } }
        }

        /// <summary>
        /// Options menu. Entries with Setting or SignIn in their name and a Format suffix end with
        /// a parenthesised "({0})", so "ON" in PushNotificationSettingFormat gives "Push通知する (ON)".
        /// ConfirmChangeLanguageMessageFormat places one language name in its first line.
        /// </summary>
        public static class OptionMenuDialog
        {
            public static string ChangeLanguageSettingFormat { get { try { return TermDefinition.Get("OptionMenuDialog.ChangeLanguageSettingFormat"); }catch { return "言語切り替え ({0})"; } } }
            public static string ConfirmChangeLanguageMessageFormat { get { try { return TermDefinition.Get("OptionMenuDialog.ConfirmChangeLanguageMessageFormat"); }catch { return "言語を {0} に切り替えます。\r\n切り替え後はタイトルに戻ります。よろしいですか？"; } } }
            /// <summary>
            /// ConfirmRestore's fallback is six lines of text with a blank line before the
            /// question. Its last line is a note about tickets.
            /// </summary>
            public static string ConfirmRestore { get { try { return TermDefinition.Get("OptionMenuDialog.ConfirmRestore"); }catch { return "アプリ内課金の決済処理中に接続が切れた、\r\nアプリをアンインストールした、などの理由で\r\n課金の情報が反映されていない場合リストアを\r\n行うことで反映されます。\r\n\r\nリストアを行いますか？\r\n※遠征チケットはリストアの対象外となります。"; } } }
            public static string Credit { get { try { return TermDefinition.Get("OptionMenuDialog.Credit"); }catch { return "クレジット"; } } }
            public static string Everyplay { get { try { return TermDefinition.Get("OptionMenuDialog.Everyplay"); }catch { return "EVERYPLAY"; } } }
            public static string HowToPlay { get { try { return TermDefinition.Get("OptionMenuDialog.HowToPlay"); }catch { return "ゲームガイド"; } } }
            public static string PlayEnding { get { try { return TermDefinition.Get("OptionMenuDialog.PlayEnding"); }catch { return "エンディング再生"; } } }
            public static string PlayOpening { get { try { return TermDefinition.Get("OptionMenuDialog.PlayOpening"); }catch { return "オープニング再生"; } } }
            public static string PushNotificationSettingFormat { get { try { return TermDefinition.Get("OptionMenuDialog.PushNotificationSettingFormat"); }catch { return "Push通知する ({0})"; } } }
            public static string RestoreExecuted { get { try { return TermDefinition.Get("OptionMenuDialog.RestoreExecuted"); }catch { return "リストアを実行しました。"; } } }
            public static string SignInFailedErrorMessage { get { try { return TermDefinition.Get("OptionMenuDialog.SignInFailedErrorMessage"); }catch { return "サインインに失敗しました"; } } }
            public static string SignInForIOSFormat { get { try { return TermDefinition.Get("OptionMenuDialog.SignInForIOSFormat"); }catch { return "GameCenterにサインインする ({0})"; } } }
            public static string SignInSettingFormat { get { try { return TermDefinition.Get("OptionMenuDialog.SignInSettingFormat"); }catch { return "サインインする ({0})"; } } }
            public static string SupportMenu { get { try { return TermDefinition.Get("OptionMenuDialog.SupportMenu"); }catch { return "お問い合わせ"; } } }
            public static string Title { get { try { return TermDefinition.Get("OptionMenuDialog.Title"); }catch { return "オプション"; } } }
            public static string VolumeSettings { get { try { return TermDefinition.Get("OptionMenuDialog.VolumeSettings"); }catch { return "音量設定"; } } }
            
        }

        public static class PlayRecordDialog
        {
            public static string GalleryProgressLabel { get { try { return TermDefinition.Get("PlayRecordDialog.GalleryProgressLabel"); }catch { return "図鑑の進捗"; } } }
            public static string TotalPlayTimeLabel { get { try { return TermDefinition.Get("PlayRecordDialog.TotalPlayTimeLabel"); }catch { return "ダンジョンを遊んだ時間"; } } }
            
        }

        /// <summary>
        /// AchievementCountFormat puts a count after a caption and a space, so 12 gives "登録数 12".
        /// </summary>
        public static class PlayRecordGalleryRewardContent
        {
            public static string AchievementCountFormat { get { try { return TermDefinition.Get("PlayRecordGalleryRewardContent.AchievementCountFormat"); }catch { return "登録数 {0}"; } } }
            
        }

        /// <summary>
        /// Purchase confirmations and store error texts. BuyGoldMessageFormat and
        /// BuyMedalMessageFormat take the price, the current balance and the balance after
        /// purchase. The string does no arithmetic, so the caller must pass consistent values:
        /// (100, 500, 400) reads "所持ゴールド : 500 → 400".
        /// </summary>
        public static class PurchaseDialog
        {
            public static string BuyGoldButtonLabel { get { try { return TermDefinition.Get("PurchaseDialog.BuyGoldButtonLabel"); }catch { return "購入"; } } }
            public static string BuyGoldMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.BuyGoldMessageFormat"); }catch { return "{0}ゴールドで購入します\r\nよろしいですか？\r\n\r\n所持ゴールド : {1} → {2}"; } } }
            public static string BuyIAP { get { try { return TermDefinition.Get("PurchaseDialog.BuyIAP"); }catch { return "ストアで購入"; } } }
            public static string BuyIAPButtonLabel { get { try { return TermDefinition.Get("PurchaseDialog.BuyIAPButtonLabel"); }catch { return "購入"; } } }
            public static string BuyMedal { get { try { return TermDefinition.Get("PurchaseDialog.BuyMedal"); }catch { return "メダルで購入"; } } }
            public static string BuyMedalMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.BuyMedalMessageFormat"); }catch { return "{0}メダルで購入します\r\nよろしいですか？\r\n\r\n所持メダル : {1} → {2}"; } } }
            /// <summary>
            /// CompletedPurchaseExpandMessageFormat attaches "されました！" directly to {0}, so "容量拡張"
            /// gives "容量拡張されました！". The other Completed entries wrap a name before "が".
            /// </summary>
            public static string CompletedPurchaseAddesMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.CompletedPurchaseAddesMessageFormat"); }catch { return "{0}が追加されました"; } } }
            public static string CompletedPurchaseCharacterMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.CompletedPurchaseCharacterMessageFormat"); }catch { return "{0}が解放されました！"; } } }
            public static string CompletedPurchaseDungeonMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.CompletedPurchaseDungeonMessageFormat"); }catch { return "{0}が解放されました！"; } } }
            public static string CompletedPurchaseExpandMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.CompletedPurchaseExpandMessageFormat"); }catch { return "{0}されました！"; } } }
            public static string CompletedPurchaseExpeditionMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.CompletedPurchaseExpeditionMessageFormat"); }catch { return "{0}が解放されました！"; } } }
            /// <summary>
            /// The character, dungeon and expedition confirm entries share one fallback under
            /// separate keys. ConfirmPurchaseHideAdBannerFormat is a three-line variant.
            /// </summary>
            public static string ConfirmPurchaseCharacterMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.ConfirmPurchaseCharacterMessageFormat"); }catch { return "{0}を購入して解放します\r\nよろしいですか？"; } } }
            public static string ConfirmPurchaseDungeonMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.ConfirmPurchaseDungeonMessageFormat"); }catch { return "{0}を購入して解放します\r\nよろしいですか？"; } } }
            public static string ConfirmPurchaseExpandMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.ConfirmPurchaseExpandMessageFormat"); }catch { return "{0}を購入します\r\nよろしいですか？"; } } }
            public static string ConfirmPurchaseExpeditionMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.ConfirmPurchaseExpeditionMessageFormat"); }catch { return "{0}を購入して解放します\r\nよろしいですか？"; } } }
            public static string ConfirmPurchaseHideAdBannerFormat { get { try { return TermDefinition.Get("PurchaseDialog.ConfirmPurchaseHideAdBannerFormat"); }catch { return "{0}を購入して\r\n広告バナーを削除します\r\nよろしいですか？"; } } }
            public static string ExistingPurchasePendingMessage { get { try { return TermDefinition.Get("PurchaseDialog.ExistingPurchasePendingMessage"); }catch { return "新たに購入をリクエストしましたが、すでに購入処理中でした"; } } }
            public static string InAppPurchaseNotInirializedErrorMessage { get { try { return TermDefinition.Get("PurchaseDialog.InAppPurchaseNotInirializedErrorMessage"); }catch { return "IAPの初期化がされていません"; } } }
            public static string NotEnoughMedalMessage { get { try { return TermDefinition.Get("PurchaseDialog.NotEnoughMedalMessage"); }catch { return "メダルが足りません"; } } }
            public static string PaymentDeclinedMessage { get { try { return TermDefinition.Get("PurchaseDialog.PaymentDeclinedMessage"); }catch { return "支払いに問題がありました"; } } }
            /// <summary>
            /// The ErrorMessageFormat entries put their slot on the last line, under a fixed
            /// explanation. ProductNotSaleErrorMessageFormat with "X" ends with a line break
            /// followed by "X".
            /// </summary>
            public static string ProductNotFoundErrorMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.ProductNotFoundErrorMessageFormat"); }catch { return "商品の購入に失敗しました\r\n商品が見つかりません\r\n{0}"; } } }
            public static string ProductNotSaleErrorMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.ProductNotSaleErrorMessageFormat"); }catch { return "指定の商品は販売されていません\r\n{0}"; } } }
            public static string ProductUnavailableMessage { get { try { return TermDefinition.Get("PurchaseDialog.ProductUnavailableMessage"); }catch { return "ストアで購入できる商品ではありません"; } } }
            public static string PurchasedProductNotFoundErrorMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.PurchasedProductNotFoundErrorMessageFormat"); }catch { return "購入商品の特定に失敗しました\r\n{0}"; } } }
            public static string PurchasingUnavailableMessage { get { try { return TermDefinition.Get("PurchaseDialog.PurchasingUnavailableMessage"); }catch { return "システムの購入機能が利用できません"; } } }
            public static string SignatureInvalidMessage { get { try { return TermDefinition.Get("PurchaseDialog.SignatureInvalidMessage"); }catch { return "課金レシートのシグネチャ検証に失敗しました"; } } }
            public static string UnexpectedPurchaseErrorMessageFormat { get { try { return TermDefinition.Get("PurchaseDialog.UnexpectedPurchaseErrorMessageFormat"); }catch { return "購入処理に失敗しました\r\n{0}"; } } }
            public static string UnknownPurchaseErrorMessage { get { try { return TermDefinition.Get("PurchaseDialog.UnknownPurchaseErrorMessage"); }catch { return "商品の購入に失敗しました"; } } }
            public static string UserCancelledMessage { get { try { return TermDefinition.Get("PurchaseDialog.UserCancelledMessage"); }catch { return "購入がキャンセルされました"; } } }
            /// <summary>
            /// WarningAboutConsumableFormat quotes its slot in 「」 after a reference mark.
            /// </summary>
            public static string WarningAboutConsumableFormat { get { try { return TermDefinition.Get("PurchaseDialog.WarningAboutConsumableFormat"); }catch { return "※「{0}」はアプリをアンインストールすると消失しますのでご注意ください。"; } } }
            
        }

        /// <summary>
        /// FloorNumberFormat turns 3 into "フロア3". StartConfirmationFormat in the next group uses
        /// the same prefix before "からスタートします".
        /// </summary>
        public static class PuzzleFloorSelectionContent
        {
            public static string FloorNumberFormat { get { try { return TermDefinition.Get("PuzzleFloorSelectionContent.FloorNumberFormat"); }catch { return "フロア{0}"; } } }
            
        }

        public static class PuzzleFloorSelectionDialog
        {
            public static string Locked { get { try { return TermDefinition.Get("PuzzleFloorSelectionDialog.Locked"); }catch { return "未開放のフロアです。"; } } }
            public static string StartConfirmationFormat { get { try { return TermDefinition.Get("PuzzleFloorSelectionDialog.StartConfirmationFormat"); }catch { return "フロア{0}からスタートします。\r\nよろしいですか？"; } } }
            public static string Title { get { try { return TermDefinition.Get("PuzzleFloorSelectionDialog.Title"); }catch { return "フロア選択"; } } }
            
        }

        /// <summary>
        /// Leaderbord is spelled the same way in the property and in the key passed to Get.
        /// </summary>
        public static class RankingSelectionDialog
        {
            public static string Achievement { get { try { return TermDefinition.Get("RankingSelectionDialog.Achievement"); }catch { return "実績"; } } }
            public static string Empty { get { try { return TermDefinition.Get("RankingSelectionDialog.Empty"); }catch { return "ランキングデータはありません"; } } }
            public static string Leaderbord { get { try { return TermDefinition.Get("RankingSelectionDialog.Leaderbord"); }catch { return "リーダーボード"; } } }
            public static string Title { get { try { return TermDefinition.Get("RankingSelectionDialog.Title"); }catch { return "ランキング選択"; } } }
            
        }

        public static class RewardListDialog
        {
            public static string DrawingRate { get { try { return TermDefinition.Get("RewardListDialog.DrawingRate"); }catch { return "出現率"; } } }
            public static string ItemName { get { try { return TermDefinition.Get("RewardListDialog.ItemName"); }catch { return "アイテム名"; } } }
            public static string Title { get { try { return TermDefinition.Get("RewardListDialog.Title"); }catch { return "報酬一覧"; } } }
            
        }

        /// <summary>
        /// Sealed entries are fixed conditions, one per item kind, grouped under the heading in
        /// Title.
        /// </summary>
        public static class SealedDetailDialog
        {
            public static string SealedCrystalDescription { get { try { return TermDefinition.Get("SealedDetailDialog.SealedCrystalDescription"); }catch { return "クリスタルを使用しない。"; } } }
            public static string SealedFoodDescription { get { try { return TermDefinition.Get("SealedDetailDialog.SealedFoodDescription"); }catch { return "パンを食べない。"; } } }
            public static string SealedMagicDescription { get { try { return TermDefinition.Get("SealedDetailDialog.SealedMagicDescription"); }catch { return "巻物を使わない。"; } } }
            public static string SealedPotionDescription { get { try { return TermDefinition.Get("SealedDetailDialog.SealedPotionDescription"); }catch { return "薬を飲まない、敵にぶつけない。"; } } }
            public static string SealedShieldDescription { get { try { return TermDefinition.Get("SealedDetailDialog.SealedShieldDescription"); }catch { return "盾を装備しない。"; } } }
            public static string SealedWandDescription { get { try { return TermDefinition.Get("SealedDetailDialog.SealedWandDescription"); }catch { return "杖を使わない、敵にぶつけない。"; } } }
            public static string SealedWeaponDescription { get { try { return TermDefinition.Get("SealedDetailDialog.SealedWeaponDescription"); }catch { return "武器を装備しない。"; } } }
            public static string Title { get { try { return TermDefinition.Get("SealedDetailDialog.Title"); }catch { return "縛り実績"; } } }
            
        }

        /// <summary>
        /// SubText falls back to an English parenthesised phrase, not Japanese.
        /// </summary>
        public static class SelectLanguageDialog
        {
            public static string SubText { get { try { return TermDefinition.Get("SelectLanguageDialog.SubText"); }catch { return "(Language Settings)"; } } }
            public static string Title { get { try { return TermDefinition.Get("SelectLanguageDialog.Title"); }catch { return "言語設定"; } } }
            
        }

        /// <summary>
        /// Limited fixes the count at 1 inside the text.
        /// </summary>
        public static class ShopContent
        {
            public static string Limited { get { try { return TermDefinition.Get("ShopContent.Limited"); }catch { return "1回限定"; } } }
            
        }

        /// <summary>
        /// Shop dialog. BuyMessageForJustOnceItemFormat is BuyMessageFormat's sentence followed by
        /// a blank line and a sold-out line. Both take one item name.
        /// </summary>
        public static class ShopDialog
        {
            public static string BaggageIsFull { get { try { return TermDefinition.Get("ShopDialog.BaggageIsFull"); }catch { return "所持アイテムがいっぱいです\r\n整理してください"; } } }
            public static string BuyMessageForJustOnceItemFormat { get { try { return TermDefinition.Get("ShopDialog.BuyMessageForJustOnceItemFormat"); }catch { return "{0}を購入しました！\r\n\r\nこの商品は売り切れました"; } } }
            public static string BuyMessageFormat { get { try { return TermDefinition.Get("ShopDialog.BuyMessageFormat"); }catch { return "{0}を購入しました！"; } } }
            public static string ListIsEmpty { get { try { return TermDefinition.Get("ShopDialog.ListIsEmpty"); }catch { return "販売中の商品はありません"; } } }
            public static string Sell { get { try { return TermDefinition.Get("ShopDialog.Sell"); }catch { return "アイテム売却"; } } }
            public static string SortItems { get { try { return TermDefinition.Get("ShopDialog.SortItems"); }catch { return "整理する"; } } }
            public static string Title { get { try { return TermDefinition.Get("ShopDialog.Title"); }catch { return "道具屋"; } } }
            
        }

        /// <summary>
        /// ConfirmPurchaseWithMedalFormat takes three values, so (5, "X", "Y") gives
        /// "5メダル、またはXでYを購入しますか？". ConfirmPurchaseFormat and ConfirmPurchaseWithGoldFormat take the
        /// price in {0} and the item in {1}.
        /// </summary>
        public static class ShopPurchaseDialog
        {
            public static string ConfirmPurchaseFormat { get { try { return TermDefinition.Get("ShopPurchaseDialog.ConfirmPurchaseFormat"); }catch { return "{0}で{1}を購入しますか？"; } } }
            public static string ConfirmPurchaseWithGoldFormat { get { try { return TermDefinition.Get("ShopPurchaseDialog.ConfirmPurchaseWithGoldFormat"); }catch { return "{0}ゴールドで{1}を購入しますか？"; } } }
            public static string ConfirmPurchaseWithMedalFormat { get { try { return TermDefinition.Get("ShopPurchaseDialog.ConfirmPurchaseWithMedalFormat"); }catch { return "{0}メダル、または{1}で{2}を購入しますか？"; } } }
            public static string Gold { get { try { return TermDefinition.Get("ShopPurchaseDialog.Gold"); }catch { return "所持ゴールド"; } } }
            public static string PossessionMedal { get { try { return TermDefinition.Get("ShopPurchaseDialog.PossessionMedal"); }catch { return "所持メダル"; } } }
            public static string Price { get { try { return TermDefinition.Get("ShopPurchaseDialog.Price"); }catch { return "価格"; } } }
            public static string Purchase { get { try { return TermDefinition.Get("ShopPurchaseDialog.Purchase"); }catch { return "購入"; } } }
            public static string PurchaseWithCharge { get { try { return TermDefinition.Get("ShopPurchaseDialog.PurchaseWithCharge"); }catch { return "購入確認"; } } }
            public static string UnlockedCharacter { get { try { return TermDefinition.Get("ShopPurchaseDialog.UnlockedCharacter"); }catch { return "装備可能なキャラクターを開放していないため購入できません。"; } } }
            
        }

        /// <summary>
        /// Crystal skill results. The BreakTrap_ outcomes cover all traps broken, no traps, and
        /// some traps broken, with keys such as "SkillCrystal.BreakTrap.AllTrapsBroken".
        /// </summary>
        public static class SkillCrystal
        {
            public static string BreakTrap_AllTrapsBroken { get { try { return TermDefinition.Get("SkillCrystal.BreakTrap.AllTrapsBroken"); }catch { return "フロア内の全てのワナが\r\n壊れてなくなった！"; } } }
            public static string BreakTrap_NoTrap { get { try { return TermDefinition.Get("SkillCrystal.BreakTrap.NoTrap"); }catch { return "このフロアにはワナがなかった。"; } } }
            public static string BreakTrap_SomeTrapsBroken { get { try { return TermDefinition.Get("SkillCrystal.BreakTrap.SomeTrapsBroken"); }catch { return "フロア内のいくつかのワナが\r\n壊れてなくなった！"; } } }
            public static string ExpBonus_AlreadyExpBonusStatusFormat { get { try { return TermDefinition.Get("SkillCrystal.ExpBonus.AlreadyExpBonusStatusFormat"); }catch { return "{0}は\r\nすでに獲得経験値アップ状態だった。"; } } }
            /// <summary>
            /// ExpBonus_ApplyFormat has a literal "%" after {1}, so ("A", 20) gives "Aは", a break,
            /// then "獲得経験値が20%アップした！".
            /// </summary>
            public static string ExpBonus_ApplyFormat { get { try { return TermDefinition.Get("SkillCrystal.ExpBonus.ApplyFormat"); }catch { return "{0}は\r\n獲得経験値が{1}%アップした！"; } } }
            /// <summary>
            /// IncreaseUsageCountForWandFormat takes the wand name and then the count. ("X", 2)
            /// gives "Xの", a break, then "残り使用回数が2増えた。".
            /// </summary>
            public static string IncreaseUsageCountForWandFormat { get { try { return TermDefinition.Get("SkillCrystal.IncreaseUsageCountForWandFormat"); }catch { return "{0}の\r\n残り使用回数が{1}増えた。"; } } }
            /// <summary>
            /// The AlreadyAttached and NotEquipped entries share fallbacks with
            /// DungeonPage.OverlappedEffectMessage and DungeonPage.NotEquippedShieldMessage, but
            /// they are read under different keys.
            /// </summary>
            public static string NoEffectDowngradeEquippedShield_AlreadyAttached { get { try { return TermDefinition.Get("SkillCrystal.NoEffectDowngradeEquippedShield.AlreadyAttached"); }catch { return "既に同じ効果が付いています。"; } } }
            public static string NoEffectDowngradeEquippedShield_NotEquipped { get { try { return TermDefinition.Get("SkillCrystal.NoEffectDowngradeEquippedShield.NotEquipped"); }catch { return "盾を装備していません。"; } } }
            public static string NoEffectDowngradeEquippedShieldFormat { get { try { return TermDefinition.Get("SkillCrystal.NoEffectDowngradeEquippedShieldFormat"); }catch { return "{0}に\r\n{1}の効果が付与された。"; } } }
            public static string RedrawBonusAbility_GreatSuccess { get { try { return TermDefinition.Get("SkillCrystal.RedrawBonusAbility.GreatSuccess"); }catch { return "大成功！！"; } } }
            /// <summary>
            /// RedrawBonusAbilityFormat puts {0} and {1} side by side with no separator, so any
            /// spacing between them must come from the arguments. GreatSuccess is a separate fixed
            /// entry.
            /// </summary>
            public static string RedrawBonusAbilityFormat { get { try { return TermDefinition.Get("SkillCrystal.RedrawBonusAbilityFormat"); }catch { return "{0}{1}に{2}の効果が付いた。"; } } }
            /// <summary>
            /// The three StealItemAndWarp_ outcomes are: inventory full (no slot), target had
            /// nothing ({0}), and a successful steal from {0} of {1}.
            /// </summary>
            public static string StealItemAndWarp_ItemsFull { get { try { return TermDefinition.Get("SkillCrystal.StealItemAndWarp.ItemsFull"); }catch { return "アイテムがいっぱいで盗めなかった。"; } } }
            public static string StealItemAndWarp_NotHaveAnythingFormat { get { try { return TermDefinition.Get("SkillCrystal.StealItemAndWarp.NotHaveAnythingFormat"); }catch { return "{0}は\r\n何も持っていなかった。"; } } }
            public static string StealItemAndWarp_StoleFormat { get { try { return TermDefinition.Get("SkillCrystal.StealItemAndWarp.StoleFormat"); }catch { return "{0}から\r\n{1}を盗んだ！"; } } }
            
        }

        public static class SocialController
        {
            public static string FailedAuthenticate { get { try { return TermDefinition.Get("SocialController.FailedAuthenticate"); }catch { return "サインインに失敗しました"; } } }
            
        }

        /// <summary>
        /// The BGM, SE and Voice entries fall back to ASCII. "音量設定" is used as the fallback here
        /// and also by DungeonSettingDialog.SoundSetting and OptionMenuDialog.VolumeSettings, each
        /// under its own key.
        /// </summary>
        public static class SoundSettingDialog
        {
            public static string BackgroundMusic { get { try { return TermDefinition.Get("SoundSettingDialog.BackgroundMusic"); }catch { return "BGM"; } } }
            public static string SoundEffect { get { try { return TermDefinition.Get("SoundSettingDialog.SoundEffect"); }catch { return "SE"; } } }
            public static string Title { get { try { return TermDefinition.Get("SoundSettingDialog.Title"); }catch { return "音量設定"; } } }
            public static string Voice { get { try { return TermDefinition.Get("SoundSettingDialog.Voice"); }catch { return "Voice"; } } }
        }

        /// <summary>
        /// Title page notices. Start falls back to ASCII "START". Several messages report
        /// interruption data being deleted or discarded, and each has its own key.
        /// </summary>
        public static class StartupTitlePage
        {
            public static string Announce { get { try { return TermDefinition.Get("StartupTitlePage.Announce"); }catch { return "お知らせ"; } } }
            public static string ClearCache { get { try { return TermDefinition.Get("StartupTitlePage.ClearCache"); }catch { return "キャッシュクリア"; } } }
            public static string ClearCacheDescription { get { try { return TermDefinition.Get("StartupTitlePage.ClearCacheDescription"); }catch { return "キャッシュを削除しました。"; } } }
            public static string ConfirmContinueMessage { get { try { return TermDefinition.Get("StartupTitlePage.ConfirmContinueMessage"); }catch { return "中断データが存在します\r\nつづきからプレイしますか？"; } } }
            public static string DeletedSaveDataMessage { get { try { return TermDefinition.Get("StartupTitlePage.DeletedSaveDataMessage"); }catch { return "中断データを削除しました"; } } }
            public static string DeletedScoreRankingDataMessage { get { try { return TermDefinition.Get("StartupTitlePage.DeletedScoreRankingDataMessage"); }catch { return "スコアランキングを削除しました"; } } }
            public static string SaveDataWasDiscarded { get { try { return TermDefinition.Get("StartupTitlePage.SaveDataWasDiscarded"); }catch { return "中断データに不整合が生じたため\r\n中断データが破棄されました"; } } }
            public static string Start { get { try { return TermDefinition.Get("StartupTitlePage.Start"); }catch { return "START"; } } }
            public static string VersionOfDungeonInterruptionDataIsDifferent { get { try { return TermDefinition.Get("StartupTitlePage.VersionOfDungeonInterruptionDataIsDifferent"); }catch { return "アプリがバージョンアップしたため\r\n中断データが破棄されました\r\n\r\n手持ちアイテムを全て持ち帰ります"; } } }
            
        }

        /// <summary>
        /// Support menu. MailTemplate1 separates its two lines with a lone "\n", not the "\r\n"
        /// used elsewhere in this type. MailTemplate2 and MailTemplate3 have identical fallbacks
        /// under separate keys.
        /// </summary>
        public static class SupportMenuDialog
        {
            public static string Faq { get { try { return TermDefinition.Get("SupportMenuDialog.Faq"); }catch { return "よくある質問"; } } }
            public static string GameRelatedProblemButtonLabel { get { try { return TermDefinition.Get("SupportMenuDialog.GameRelatedProblemButtonLabel"); }catch { return "ゲームに関する不具合"; } } }
            public static string InGamePurchaseRelatedProblemButtonLabel { get { try { return TermDefinition.Get("SupportMenuDialog.InGamePurchaseRelatedProblemButtonLabel"); }catch { return "ゲーム内課金に関する不具合"; } } }
            public static string MailTemplate1 { get { try { return TermDefinition.Get("SupportMenuDialog.MailTemplate1"); }catch { return "■ご記入下さい\n →"; } } }
            public static string MailTemplate2 { get { try { return TermDefinition.Get("SupportMenuDialog.MailTemplate2"); }catch { return "■下記をご記入下さい。\r\n-------------------------\r\n・ダンジョン名・遠征名\r\n（必要に応じてご記入下さい）\r\n・問題の発生日時(・月・日 ・時・分頃 等)\r\n・発生した事象の詳細(リプレイが再生されない等)\r\n・使用したキャラクター名等\r\n・操作の手順\r\n・エラーメッセージが発生した場合のみご記入"; } } }
            public static string MailTemplate3 { get { try { return TermDefinition.Get("SupportMenuDialog.MailTemplate3"); }catch { return "■下記をご記入下さい。\r\n-------------------------\r\n・ダンジョン名・遠征名\r\n（必要に応じてご記入下さい）\r\n・問題の発生日時(・月・日 ・時・分頃 等)\r\n・発生した事象の詳細(リプレイが再生されない等)\r\n・使用したキャラクター名等\r\n・操作の手順\r\n・エラーメッセージが発生した場合のみご記入"; } } }
            public static string OpinionAndRequestButtonLabel { get { try { return TermDefinition.Get("SupportMenuDialog.OpinionAndRequestButtonLabel"); }catch { return "ご意見・ご要望"; } } }
            public static string Title { get { try { return TermDefinition.Get("SupportMenuDialog.Title"); }catch { return "お問い合わせ"; } } }
            /// <summary>
            /// UserInfoFormat needs five values, {0} to {4}, one for each bracketed line after the
            /// divider. Formatting it with only four arguments throws FormatException.
            /// </summary>
            public static string UserInfoFormat { get { try { return TermDefinition.Get("SupportMenuDialog.UserInfoFormat"); }catch { return "--------以下編集不要--------\r\nアプリ名【{0}】\r\nアプリVer【{1}】\r\nリソースver【{2}】\r\n機種【{3}】\r\nOS【{4}】"; } } }
            
        }

        public static class TicketShopDialog
        {
            public static string TicketPurchaseUpperLimit { get { try { return TermDefinition.Get("TicketShopDialog.TicketPurchaseUpperLimit"); }catch { return "チケットの所持上限に達しているので購入できません。"; } } }
            public static string Title { get { try { return TermDefinition.Get("TicketShopDialog.Title"); }catch { return "遠征チケットショップ"; } } }
            
        }

        /// <summary>
        /// Cloud save and restore results and errors on the title screen. ConfirmRestoreFromCloud
        /// embeds a color tag around its final warning line, as
        /// CloudSaveAndRestoreDialog.Description does.
        /// </summary>
        public static class TitleSettingDialog
        {
            public static string CloudDataNotFound { get { try { return TermDefinition.Get("TitleSettingDialog.CloudDataNotFound"); }catch { return "クラウドにデータがありません。"; } } }
            public static string ConfirmRestoreFromCloud { get { try { return TermDefinition.Get("TitleSettingDialog.ConfirmRestoreFromCloud"); }catch { return "端末上のプレイ時間のほうが長いですが、クラウドのデータで上書きしてよろしいですか？\r\n<color=#ff0040>※端末のデータは失われます。</color>"; } } }
            public static string RestoreFromCloud { get { try { return TermDefinition.Get("TitleSettingDialog.RestoreFromCloud"); }catch { return "クラウドから復帰する"; } } }
            public static string RestoreFromCloudIsDungeonSuspendedError { get { try { return TermDefinition.Get("TitleSettingDialog.RestoreFromCloudIsDungeonSuspendedError"); }catch { return "ダンジョン探索中のため復旧できません。"; } } }
            public static string RestoreFromCloudIsSuccessful { get { try { return TermDefinition.Get("TitleSettingDialog.RestoreFromCloudIsSuccessful"); }catch { return "クラウドのデータで上書きしました。"; } } }
            public static string SaveToCloud { get { try { return TermDefinition.Get("TitleSettingDialog.SaveToCloud"); }catch { return "クラウドに保存する"; } } }
            public static string SaveToCloudIsDungeonSuspendedError { get { try { return TermDefinition.Get("TitleSettingDialog.SaveToCloudIsDungeonSuspendedError"); }catch { return "ダンジョン探索中のためクラウド保存できません。"; } } }
            public static string SaveToCloudIsSuccessful { get { try { return TermDefinition.Get("TitleSettingDialog.SaveToCloudIsSuccessful"); }catch { return "クラウドに保存しました。"; } } }
            public static string SaveToCloudIsTutorialNotClearedError { get { try { return TermDefinition.Get("TitleSettingDialog.SaveToCloudIsTutorialNotClearedError"); }catch { return "チュートリアル中のためこの機能は使用できません。"; } } }
            
        }

        public static class WonStarDialog
        {
            public static string Title { get { try { return TermDefinition.Get("WonStarDialog.Title"); }catch { return "スターを獲得した！"; } } }
            
        }

    }


}
