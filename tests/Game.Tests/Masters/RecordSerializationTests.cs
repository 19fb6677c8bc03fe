/*
 * Serializes a dungeon master and reads it back through each serializer factory in turn, JSON and
 * then MessagePack. It checks every field, including a base-typed unlock condition, a nullable id
 * left unset and an array of rewards.
 */
using BrateVo.DotRike;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Binary;
using GeneratedCommon.Serialization.Json;
using Xunit;

namespace Game.Tests.Masters
{
    public class RecordSerializationTests
    {
        /// <summary>
        /// Each read of this property builds a new TheoryData, and each factory in it runs the
        /// round trip as its own case.
        /// </summary>
        public static TheoryData<ISerializerFactory> Factories => new TheoryData<ISerializerFactory>
        {
            JsonSerializerFactory.Instance,
            MessagePackSerializerFactory.Instance,
        };

        /// <summary>
        /// A master with a base-typed field (the unlock condition comes back as its child type by
        /// its discriminator), an enum inside an array, and nullable numbers.
        /// </summary>
        [Theory]
        [MemberData(nameof(Factories))]
        public void MasterRoundTripsThroughTheRegistry(ISerializerFactory factory)
        {
            var master = new DungeonMaster(id: 3, dungeonName: "洞窟", dungeonType: DungeonType.Puzzle,
                unlockCondition: new UnlockConditionPaid(7), dungeonEnteredHelpId: 5,
                dungeonRewards: new[] { new DungeonReward(DungeonAchievementType.TargetTimeClear, 9) });

            var back = factory.DeserializeFromBytes<DungeonMaster>(factory.SerializeToBytes(master));

            Assert.Equal(3, back.Id);
            Assert.Equal("洞窟", back.DungeonName);
            // IsPuzzle is checked in place of the type, and it holds because DungeonType.Puzzle
            // came back.
            Assert.True(back.IsPuzzle);
            Assert.Equal(7, Assert.IsType<UnlockConditionPaid>(back.UnlockCondition).ProductMasterId);
            Assert.Equal(5, back.DungeonEnteredHelpId);
            // DungeonClearedHelpId was never given, so it must come back null rather than zero.
            Assert.Null(back.DungeonClearedHelpId);
            var reward = Assert.Single(back.DungeonRewards);
            Assert.Equal(DungeonAchievementType.TargetTimeClear, reward.AchievementType);
            Assert.Equal(9, reward.GiftMasterId);
        }
    }
}
