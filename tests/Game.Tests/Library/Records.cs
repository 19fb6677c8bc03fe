/*
 * Defines small record types and registers their field layouts with TypeRepository. Each static
 * constructor registers its type the first time the type is used. Every field gets a type, a
 * serialized name and an index, and Get and Set read and write fields by those same indexes. Shape
 * is a merged base that lists Circle and Square as its children; each child repeats the base field
 * at index 0 and adds its own at index 1.
 */
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Data;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace Game.Tests.Library
{
    // Small records registered with TypeRepository the way the generated records are.

    public enum Kind { None, Fire = 2, Ice = 5 }

    /// <summary>
    /// Get and Set must use the indexes given in the registration. An unknown index gives null from
    /// Get and is ignored by Set.
    /// </summary>
    public class Sample : IRecordAccessor, IRecordNumberAccessor
    {
        public int Id; public string Name; public int? Count; public Kind Kind; public Id<Sample> Ref;
        public Percentage Rate; public int[] Values; public Sample Child; public Shape Shape; public string[] Tags;

        static Sample() => TypeRepository.Register(typeof(Sample), new ComplexTypeInfo(typeof(Sample), new[]
        {
            new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(string), "name", 1),
            new RecordFieldInfo(typeof(int?), "count", 2, true), new RecordFieldInfo(typeof(Kind), "kind", 3, true),
            new RecordFieldInfo(typeof(Id<Sample>), "ref", 4, true), new RecordFieldInfo(typeof(Percentage), "rate", 5),
            new RecordFieldInfo(typeof(int[]), "values", 6), new RecordFieldInfo(typeof(Sample), "child", 7),
            new RecordFieldInfo(typeof(Shape), "shape", 8), new RecordFieldInfo(typeof(string[]), "tags", 9),
        }, 1, () => new Sample()));

        public object Get(int i) => i switch
        {
            0 => Id, 1 => Name, 2 => Count, 3 => Kind, 4 => Ref, 5 => Rate, 6 => Values, 7 => Child, 8 => Shape, 9 => Tags, _ => null,
        };

        public void Set(int i, object v)
        {
            switch (i)
            {
                case 0: Id = (int)v; break;
                case 1: Name = (string)v; break;
                case 2: Count = (int?)v; break;
                case 3: Kind = (Kind)v; break;
                case 4: Ref = (Id<Sample>)v; break;
                case 5: Rate = (Percentage)v; break;
                case 6: Values = (int[])v; break;
                case 7: Child = (Sample)v; break;
                case 8: Shape = (Shape)v; break;
                case 9: Tags = (string[])v; break;
            }
        }

        /// <summary>
        /// Only the integer-like fields (0 id, 2 count, 3 kind, 4 ref) are exposed as Number. Kind
        /// and Ref pass through int, and any other index gives default.
        /// </summary>
        public Number GetNumber(int i) => i switch { 0 => Id, 2 => Count, 3 => (int)Kind, 4 => (int)Ref, _ => default };

        /// <summary>
        /// The reverse of GetNumber: it converts back through int for Kind and Ref and ignores
        /// other indexes.
        /// </summary>
        public void SetNumber(int i, Number v)
        {
            switch (i)
            {
                case 0: Id = (int)v; break;
                case 2: Count = (int?)v; break;
                case 3: Kind = (Kind)(int)v; break;
                case 4: Ref = (Id<Sample>)(int)v; break;
            }
        }
    }

    /// <summary>A base record; its child is picked by the discriminator.</summary>
    public abstract class Shape : IRecordAccessor
    {
        public string Label;

        static Shape() => TypeRepository.Register(typeof(Shape), new MergedBaseTypeInfo(typeof(Shape),
            new[] { new RecordFieldInfo(typeof(string), "label", 0) }, 2, new[] { typeof(Circle), typeof(Square) }));

        /// <summary>
        /// Virtual, so Circle and Square can add index 1 and pass index 0 back to the base.
        /// </summary>
        public virtual object Get(int i) => i == 0 ? Label : null;
        public virtual void Set(int i, object v) { if (i == 0) Label = (string)v; }
    }

    public class Circle : Shape
    {
        public double Radius;

        static Circle() => TypeRepository.Register(typeof(Circle), new MergedChildTypeInfo(typeof(Circle), new[]
        {
            new RecordFieldInfo(typeof(string), "label", 0), new RecordFieldInfo(typeof(double), "radius", 1),
        }, 3, () => new Circle(), 1));

        /// <summary>
        /// Index 1 is Radius. Any other index goes to Shape, which handles label at 0.
        /// </summary>
        public override object Get(int i) => i == 1 ? Radius : base.Get(i);
        public override void Set(int i, object v) { if (i == 1) Radius = (double)v; else base.Set(i, v); }
    }

    public class Square : Shape
    {
        public int Side;

        static Square() => TypeRepository.Register(typeof(Square), new MergedChildTypeInfo(typeof(Square), new[]
        {
            new RecordFieldInfo(typeof(string), "label", 0), new RecordFieldInfo(typeof(int), "side", 1),
        }, 4, () => new Square(), 2));

        public override object Get(int i) => i == 1 ? Side : base.Get(i);
        public override void Set(int i, object v) { if (i == 1) Side = (int)v; else base.Set(i, v); }
    }

    /// <summary>An inventory item that is also a record and raises PropertyChanged.</summary>
    public class Entry : BindableBase, IIdentifiable, IRecordAccessor
    {
        public int Key;
        string _name;

        public Entry() { }
        public Entry(int key, string name) { Key = key; _name = name; }

        public string Name { get => _name; set => SetProperty(ref _name, value); }
        /// <summary>
        /// Id comes from Key, so inventory lookups by int key or by Identity find the same entry.
        /// </summary>
        public Identity Id => Key.ToIdentity();
        public override string ToString() => $"{Key}:{Name}";

        static Entry() => TypeRepository.Register(typeof(Entry), new ComplexTypeInfo(typeof(Entry), new[]
        {
            new RecordFieldInfo(typeof(int), "id", 0), new RecordFieldInfo(typeof(string), "name", 1),
        }, 5, () => new Entry()));

        /// <summary>
        /// Set writes Name through the property, so a loaded name goes through SetProperty like any
        /// other change.
        /// </summary>
        public object Get(int i) => i == 0 ? Key : i == 1 ? (object)Name : null;
        public void Set(int i, object v) { if (i == 0) Key = (int)v; else if (i == 1) Name = (string)v; }
    }

    /// <summary>The answer DummyJsonApiClient finds by the name "PingResponse".</summary>
    public class PingResponse : IRecordAccessor
    {
        public string Value;

        static PingResponse() => TypeRepository.Register(typeof(PingResponse), new ComplexTypeInfo(typeof(PingResponse),
            new[] { new RecordFieldInfo(typeof(string), "value", 0) }, 6, () => new PingResponse()));

        public object Get(int i) => i == 0 ? Value : null;
        public void Set(int i, object v) { if (i == 0) Value = (string)v; }
    }
}
