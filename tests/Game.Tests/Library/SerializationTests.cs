using GeneratedCommon.CommonTypes;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Binary;
using GeneratedCommon.Serialization.Json;
using Xunit;

namespace Game.Tests.Library
{
    public class SerializationTests
    {
        [Fact]
        public void RecordRoundTripsThroughJsonAndMessagePack()
        {
            var color = new Color(null, 1, 200, 3);

            var json = JsonSerializerFactory.Serialize(color);
            Assert.Equal("{\"r\":1,\"g\":200,\"b\":3}", json);
            Assert.Equal(color, JsonSerializerFactory.Deserialize<Color>(json));

            var bytes = MessagePackSerializerFactory.Instance.SerializeToBytes(color);
            Assert.Equal(color, MessagePackSerializerFactory.Instance.DeserializeFromBytes<Color>(bytes));
        }
    }
}
