/*
 * Tests the generated serialization library by writing records, scalars and a subclass held in a
 * base-typed field through the JSON and MessagePack factories and reading them back. Most cases
 * serialize the restored object to JSON again and compare that with the expected text, so one
 * string checks every field. The last two theories call MessagePackPacker and MessagePackUnpacker
 * directly over a WriteBuffer and a ReadBuffer to pin the size of each encoded form. Other tests
 * cover how the JSON reader handles unknown keys and check that DeepClone copies nested parts
 * rather than sharing them.
 */
using System;
using System.Text;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Binary;
using GeneratedCommon.Serialization.Json;
using Xunit;

namespace Game.Tests.Library
{
    public class SerializationTests
    {
        /// <summary>
        /// Round-trip tests loop over both factories, so each case runs once through JSON and once
        /// through MessagePack.
        /// </summary>
        static readonly ISerializerFactory[] Factories = { JsonSerializerFactory.Instance, MessagePackSerializerFactory.Instance };

        /// <summary>
        /// A new instance on each call keeps a round trip or clone from sharing state with the
        /// expected value; the child leaves most fields at their defaults and Shape holds a Square
        /// so the discriminator is written.
        /// </summary>
        static Sample NewSample() => new Sample
        {
            Id = 1, Name = "a\"b", Kind = Kind.Ice, Ref = (Id<Sample>)12, Rate = new Percentage(37.5), Values = new[] { 3, -4 },
            Child = new Sample { Id = 2, Name = "kid" }, Shape = new Square { Label = "sq", Side = 4 }, Tags = new[] { "x", "y" },
        };

        [Fact]
        public void RecordRoundTripsThroughJsonAndMessagePack()
        {
            var color = new Color(null, 1, 200, 3);

            var json = JsonSerializerFactory.Serialize(color);
            // Only the three numeric components appear in the JSON; the null first constructor
            // argument writes nothing.
            Assert.Equal("{\"r\":1,\"g\":200,\"b\":3}", json);
            Assert.Equal(color, JsonSerializerFactory.Deserialize<Color>(json));

            var bytes = MessagePackSerializerFactory.Instance.SerializeToBytes(color);
            Assert.Equal(color, MessagePackSerializerFactory.Instance.DeserializeFromBytes<Color>(bytes));
        }

        [Fact]
        public void NestedRecordWithArraysEnumAliasAndBaseFieldRoundTrips()
        {
            var json = JsonSerializerFactory.Serialize(NewSample());
            // Null fields are left out; a child record leads with its discriminator.
            Assert.Equal("{\"id\":1,\"name\":\"a\\\"b\",\"kind\":5,\"ref\":12,\"rate\":37.5,\"values\":[3,-4]," +
                "\"child\":{\"id\":2,\"name\":\"kid\",\"kind\":0,\"ref\":0,\"rate\":0}," +
                "\"shape\":{\"discriminator\":2,\"label\":\"sq\",\"side\":4},\"tags\":[\"x\",\"y\"]}", json);

            foreach (var factory in Factories)
            {
                // The sample goes through bytes for both factories; the restored Shape must still
                // be a Square, and its JSON must equal the text above.
                var back = factory.DeserializeFromBytes<Sample>(factory.SerializeToBytes(NewSample()));
                Assert.IsType<Square>(back.Shape);
                Assert.Equal(json, JsonSerializerFactory.Serialize(back));
            }
        }

        [Fact]
        public void ScalarsRoundTripThroughBothSerializers()
        {
            // Values cover the extremes of each integer width, a tiny negative double, a float,
            // control characters, a non-ASCII letter, an emoji made of a surrogate pair, a
            // negative TimeSpan and a time with a +2 hour offset.
            object[] values =
            {
                int.MinValue, long.MaxValue, long.MinValue, ulong.MaxValue, (byte)200, -1.5e-7, 3.25f, true,
                "a\"b\\c/d\n\t\r\u0001é😀", TimeSpan.FromTicks(-123456789),
                new DateTimeOffset(2020, 1, 2, 3, 4, 5, TimeSpan.FromHours(2)),
            };
            foreach (var factory in Factories)
                foreach (var value in values)
                    Assert.Equal(value, factory.DeserializeFromBytes(factory.SerializeToBytes(value), value.GetType()));

            // Quote, backslash, slash, newline, tab, return and U+0001 are escaped; é and the
            // emoji are written as they are.
            Assert.Equal("\"a\\\"b\\\\c\\/d\\n\\t\\r\\u0001é😀\"", JsonSerializerFactory.Serialize(values[8]));
            // Times go out as the clock time in Japan, without the offset.
            Assert.Equal("\"2020/01/02 10:04:05\"", JsonSerializerFactory.Serialize(values[10]));
        }

        [Fact]
        public void SampleSerializerKeepsItsLinesInStepOverNulls()
        {
            var factory = new SampleSerializerFactory();
            // The null in the middle must come back as null, and the third entry must still read
            // as 3 and "c".
            var back = factory.DeserializeFromBytes<Entry[]>(factory.SerializeToBytes(new[] { new Entry(1, null), null, new Entry(3, "c") }));
            // The first entry's null text shows as nothing after the colon.
            Assert.Equal(("1:", null, "3:c"), (back[0].ToString(), back[1], back[2].ToString()));
        }

        [Fact]
        public void JsonReaderSkipsUnknownKeysAndReadsEscapesNullsAndDiscriminatorAnywhere()
        {
            // Unknown keys hold nested objects, arrays and a string with brackets and an escaped
            // quote; the discriminator comes last inside shape.
            var json = """
                { "unknown": {"a": [1, {"b": "x\"}]"}], "c": null},
                  "id" : 7, "extra": [true, false, null, -2.5e3],
                  "name": "caf\u00e9 \/ \"q\"", "count": null, "kind": 2, "ref": 12, "rate": 37.5,
                  "values": [ 1 , -2 ,3 ], "child": {"name": "kid", "values": []},
                  "shape": {"label": "s", "side": 4, "discriminator": 2},
                  "tags": ["a", null, "b"], "more": "tail" }
                """;
            var s = JsonSerializerFactory.Deserialize<Sample>(json);

            // A JSON null leaves Count null, and 2 reads as Kind.Fire.
            Assert.Equal((7, "café / \"q\"", null, Kind.Fire, 12, 37.5), (s.Id, s.Name, s.Count, s.Kind, s.Ref.Value, s.Rate.Value));
            Assert.Equal(new[] { 1, -2, 3 }, s.Values);
            // An empty JSON array gives a zero-length array, not null.
            Assert.Equal(("kid", 0), (s.Child.Name, s.Child.Values.Length));
            Assert.Equal(("s", 4), (s.Shape.Label, ((Square)s.Shape).Side));
            Assert.Equal(new[] { "a", null, "b" }, s.Tags);
        }

        [Fact]
        public void DeepCloneCopiesNestedRecordsAndArraysAndKeepsTheChildType()
        {
            var source = NewSample();
            var clone = source.DeepClone();

            Assert.Equal(JsonSerializerFactory.Serialize(source), JsonSerializerFactory.Serialize(clone));
            Assert.IsType<Square>(clone.Shape);
            // Each reference-typed part of the clone is changed: nested record, int array, string
            // array and the subclass; the source must keep its old values.
            clone.Child.Name = "changed"; clone.Values[0] = 99; clone.Tags[0] = "z"; clone.Shape.Label = "other";
            Assert.Equal(("kid", 3, "x", "sq"), (source.Child.Name, source.Values[0], source.Tags[0], source.Shape.Label));
        }

        /// <summary>
        /// Each value sits at the edge of an encoded form: 127 fits one byte while 128 takes two,
        /// and -32 fits one byte while -33 takes two.
        /// </summary>
        [Theory]
        [InlineData(127, 1)]
        [InlineData(128, 2)]
        [InlineData(256, 3)]
        [InlineData(65536, 5)]
        [InlineData(4294967296, 9)]
        [InlineData(-32, 1)]
        [InlineData(-33, 2)]
        [InlineData(-129, 3)]
        [InlineData(-32769, 5)]
        [InlineData(long.MinValue, 9)]
        public void PackerWritesEachIntegerInItsSmallestForm(long value, int length)
        {
            var buffer = new WriteBuffer(16);
            MessagePackPacker.Pack(ref buffer, value);
            Assert.Equal(length, buffer.Full.Count);

            var read = new ReadBuffer(buffer.Full);
            Assert.Equal(value, MessagePackUnpacker.UnpackNumber(ref read).Long);
            // The unpacker must consume exactly the bytes the packer wrote.
            Assert.True(read.IsEmpty);
        }

        [Theory]
        [InlineData(31, 1)]
        [InlineData(32, 2)]
        [InlineData(256, 3)]
        [InlineData(65536, 5)]
        public void PackerWritesStringLengthsInTheirSmallestForm(int length, int header)
        {
            // Each é takes two UTF-8 bytes, so the text is exactly length bytes: 31 gives 15 é
            // plus one a.
            var text = new string('é', length / 2) + new string('a', length % 2);
            var buffer = new WriteBuffer(16);
            MessagePackPacker.Pack(ref buffer, text);
            // The header is sized by UTF-8 byte count, not character count.
            Assert.Equal(header + Encoding.UTF8.GetByteCount(text), buffer.Full.Count);

            var read = new ReadBuffer(buffer.Full);
            Assert.Equal(text, MessagePackUnpacker.Unpack(ref read));
        }
    }
}
