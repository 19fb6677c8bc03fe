/*
 * Defines data records that are read and written by field index: each class registers its field
 * names, indexes and a numeric flag with TypeRepository in a static constructor. It then exposes
 * the same indexes through IRecordAccessor, which boxes values as objects, and
 * IRecordNumberAccessor, which handles only the numeric fields. Two abstract bases,
 * CharacterInterruptionData and DocumentItem, carry a virtual Discriminator and a New factory that
 * turns a discriminator value into a concrete subclass. Classes implementing
 * IDependent<MasterRepository> store a repository handed to them and, where they hold nested
 * dependent records, pass it on to those.
 */
using WelneLio.Inventories;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Collections.Concurrent;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Record with two string fields and no numeric fields. It accepts a MasterRepository through
    /// IDependent but only stores it and never passes it anywhere else.
    /// </summary>
    public class BranchItem : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
    {
        public System.String Description { get; set; }

        public System.String SectionIdentifier { get; set; }

        /// <summary>
        /// Both parameters default to null. The factory lambda registered below calls this with no
        /// arguments, so a record built that way starts with both strings null.
        /// </summary>
        public BranchItem(System.String description = null, System.String sectionIdentifier = null)
        {
            this.Description = description;
            this.SectionIdentifier = sectionIdentifier;
        }

        /// <summary>
        /// Under C# rules a static constructor runs once, before the first instance is created or a
        /// static member is used. TypeRepository therefore has no entry for this type until
        /// something touches BranchItem.
        /// </summary>
        static BranchItem()
        {
            // Each RecordFieldInfo pairs a snake_case name with the index that the Get/Set
            // switches below use: "description" is 0 and "section_identifier" is 1. The boolean is
            // false for both, matching the absence of any case in GetNumber/SetNumber. Renumbering
            // a field here means changing the matching switch cases too.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(BranchItem), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(BranchItem), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "description", 0, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "section_identifier", 1, false) }, 617257705, () => new BranchItem(), null));
        }

        /// <summary>
        /// Any index other than 0 or 1, including a negative one, returns null instead of throwing.
        /// A caller cannot tell a null Description from an unknown index.
        /// </summary>
        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (System.Object)this.Description; 
                case 1:
                    return (System.Object)this.SectionIdentifier; 
                default:
                    return default(System.Object);
            }
        }

        /// <summary>
        /// Only the default branch exists, so every index returns default(Number); neither field is
        /// numeric.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// The cast accepts null, but a non-string value throws InvalidCastException. Indexes other
        /// than 0 and 1 are ignored without any error.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
                case 0:
                    this.Description = (System.String)value; 
                    break; 
                case 1:
                    this.SectionIdentifier = (System.String)value; 
                    break; 
            }
        }

        /// <summary>
        /// Empty switch: this is a no-op for every index, because there are no numeric fields to
        /// set.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Null until SetRepository is called; nothing else in this class assigns it.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// Explicit implementation, so it is reachable only through an
        /// IDependent&lt;MasterRepository&gt; reference. A second call overwrites the earlier
        /// repository.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository) => this._masters = repository;
    }

    /// <summary>
    /// Abstract base for polymorphic records sharing five fields: position, facing, hit points,
    /// maximum hit points and a status array. The registration below lists PlayerInterruptionData
    /// and EnemyInterruptionData as its subtypes, and New chooses between them by discriminator.
    /// </summary>
    public abstract class CharacterInterruptionData : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
    {
        /// <summary>
        /// The base returns the Invalid value; each concrete subclass is expected to override it
        /// with its own tag.
        /// </summary>
        public virtual CharacterInterruptionDataType Discriminator => CharacterInterruptionDataType.InvalidCharacterInterruptionData;

        public System.Int32 Loc { get; set; }

        public Dir Dir { get; set; }

        public System.Int32 Hp { get; set; }

        public System.Int32 MaxHp { get; set; }

        /// <summary>
        /// The array is stored by reference, so a caller that keeps the array it passed in shares
        /// it with the record. It may be null; the constructor default and New both leave it null.
        /// </summary>
        public System.Int32[] StatusData { get; set; }

        /// <summary>
        /// Although public, this constructor belongs to an abstract class and can only run as part
        /// of a subclass constructor.
        /// </summary>
        public CharacterInterruptionData(System.Int32 loc = 0, Dir dir = Dir.N, System.Int32 hp = 0, System.Int32 maxHp = 0, System.Int32[] statusData = null)
        {
            this.Loc = loc;
            this.Dir = dir;
            this.Hp = hp;
            this.MaxHp = maxHp;
            this.StatusData = statusData;
        }

        /// <summary>
        /// Only EnemyInterruptionData is matched explicitly. Every other value, including
        /// InvalidCharacterInterruptionData and any undefined enum value, yields a
        /// PlayerInterruptionData. For example, New((CharacterInterruptionDataType)999) returns a
        /// PlayerInterruptionData.
        /// </summary>
        public static CharacterInterruptionData New(CharacterInterruptionDataType disc)
        {
            switch (disc)
            {
                case CharacterInterruptionDataType.EnemyInterruptionData:
                    // All twelve arguments are passed positionally as defaults. If the
                    // EnemyInterruptionData constructor's parameter list changes, this call has to
                    // change with it.
                    return new EnemyInterruptionData(default(System.Int32), default(Dir), default(System.Int32), default(System.Int32), default(System.Int32[]), default(System.Int32), default(System.Int32), default(System.Int32), default(StrategyType), default(System.String), default(System.Boolean), default(System.Int32));
                default:
                    // Default branch: all arguments are default values, so the returned record has
                    // zero numbers, null arrays and null nullable fields until
                    // deserialization fills them in.
                    return new PlayerInterruptionData(default(System.Int32), default(Dir), default(System.Int32), default(System.Int32), default(System.Int32[]), default(System.Int32), default(System.Int32), default(System.Int32), default(System.Int32), default(System.Int32), default(System.Int32), default(System.Int32), default(System.Boolean), default(ItemInterruptionData[]), default(System.Int32[]), default(System.Int32[]), default(System.Int32), default(System.Nullable<System.Int32>), default(System.Boolean), default(System.Nullable<System.Boolean>), default(System.Nullable<System.Int32>), default(System.Nullable<SealType>));
            }
        }

        /// <summary>
        /// Registered as a MergedBaseTypeInfo with a subtype array instead of a factory lambda,
        /// since an abstract class cannot be constructed. The four fields flagged true (indexes 0
        /// to 3) are exactly the ones GetNumber and SetNumber handle; status_data at index 4 is
        /// false.
        /// </summary>
        static CharacterInterruptionData()
        {
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(CharacterInterruptionData), new GeneratedCommon.Reflection.MergedBaseTypeInfo(typeof(CharacterInterruptionData), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Int32), "loc", 0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Dir), "dir", 1, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Int32), "hp", 2, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Int32), "max_hp", 3, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Int32[]), "status_data", 4, false) }, 1045694934, new System.Type[] { typeof(PlayerInterruptionData), typeof(EnemyInterruptionData) }, null));
        }

        /// <summary>
        /// Loc, Hp and MaxHp are boxed as Int32. Dir is boxed as the enum type itself, not as its
        /// integer value.
        /// </summary>
        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (System.Object)this.Loc; 
                case 1:
                    return (System.Object)this.Dir; 
                case 2:
                    return (System.Object)this.Hp; 
                case 3:
                    return (System.Object)this.MaxHp; 
                case 4:
                    return (System.Object)this.StatusData; 
                default:
                    return default(System.Object);
            }
        }

        /// <summary>
        /// Dir goes through an Int32 cast, so the Number carries the enum's integer value. Index 4
        /// falls to the default, so StatusData is reachable only through Get.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (GeneratedCommon.Serialization.Number)this.Loc; 
                case 1:
                    return (GeneratedCommon.Serialization.Number)(System.Int32)this.Dir; 
                case 2:
                    return (GeneratedCommon.Serialization.Number)this.Hp; 
                case 3:
                    return (GeneratedCommon.Serialization.Number)this.MaxHp; 
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// These casts unbox, so a null value or a boxed value of another type, such as a boxed
        /// long for Loc, throws. Only index 4 accepts null, which it stores as a null array.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
                case 0:
                    this.Loc = (System.Int32)value; 
                    break; 
                case 1:
                    this.Dir = (Dir)value; 
                    break; 
                case 2:
                    this.Hp = (System.Int32)value; 
                    break; 
                case 3:
                    this.MaxHp = (System.Int32)value; 
                    break; 
                case 4:
                    this.StatusData = (System.Int32[])value; 
                    break; 
            }
        }

        /// <summary>
        /// Dir is rebuilt from the integer with no check that the value is a defined Dir member.
        /// Index 4 has no case, so the array cannot be set through this interface.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0:
                    this.Loc = (System.Int32)value; 
                    break; 
                case 1:
                    this.Dir = (Dir)(System.Int32)value; 
                    break; 
                case 2:
                    this.Hp = (System.Int32)value; 
                    break; 
                case 3:
                    this.MaxHp = (System.Int32)value; 
                    break; 
            }
        }

        /// <summary>
        /// Protected here, unlike the private counterparts in the other classes, so subclasses can
        /// read the repository.
        /// </summary>
        protected MasterRepository MasterRepository => this._masters;

        protected MasterRepository _masters;

        /// <summary>
        /// Only stores the repository; nothing in this base pushes it into nested records.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository) => this._masters = repository;
    }

    /// <summary>
    /// Plain record with two integer fields. It does not implement IDependent, so a SetRepository
    /// walk never reaches it.
    /// </summary>
    public class Checkpoint : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public System.Int32 FloorNumber { get; set; }

        public System.Int32 StartPlayerLevel { get; set; }

        public Checkpoint(System.Int32 floorNumber = 0, System.Int32 startPlayerLevel = 0)
        {
            this.FloorNumber = floorNumber;
            this.StartPlayerLevel = startPlayerLevel;
        }

        /// <summary>
        /// Both fields are flagged true, and both have cases in GetNumber and SetNumber below.
        /// </summary>
        static Checkpoint()
        {
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(Checkpoint), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(Checkpoint), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Int32), "floor_number", 0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Int32), "start_player_level", 1, true) }, 1818062196, () => new Checkpoint(), null));
        }

        /// <summary>
        /// Both values are boxed Int32; any index other than 0 or 1 yields null.
        /// </summary>
        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (System.Object)this.FloorNumber; 
                case 1:
                    return (System.Object)this.StartPlayerLevel; 
                default:
                    return default(System.Object);
            }
        }

        /// <summary>
        /// Both fields are numeric, so the numeric and object accessors cover the same indexes.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (GeneratedCommon.Serialization.Number)this.FloorNumber; 
                case 1:
                    return (GeneratedCommon.Serialization.Number)this.StartPlayerLevel; 
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// Unboxing to Int32 throws on null or on a boxed value of a different type. Unknown
        /// indexes are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
                case 0:
                    this.FloorNumber = (System.Int32)value; 
                    break; 
                case 1:
                    this.StartPlayerLevel = (System.Int32)value; 
                    break; 
            }
        }

        /// <summary>
        /// The conversion from Number to Int32 is the Number type's explicit operator, so
        /// out-of-range values behave however that operator handles them.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0:
                    this.FloorNumber = (System.Int32)value; 
                    break; 
                case 1:
                    this.StartPlayerLevel = (System.Int32)value; 
                    break; 
            }
        }
    }

    /// <summary>
    /// Pairs a DebugInfo with a DungeonInterruptionData. Only the latter receives the repository
    /// when one is set.
    /// </summary>
    public class DebugDungeonInterruptionData : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
    {
        public DebugInfo DebugInfo { get; set; }

        public DungeonInterruptionData Data { get; set; }

        public DebugDungeonInterruptionData(DebugInfo debugInfo = null, DungeonInterruptionData data = null)
        {
            this.DebugInfo = debugInfo;
            this.Data = data;
        }

        static DebugDungeonInterruptionData()
        {
            // Neither field is numeric, so both flags are false and the numeric accessors below
            // are empty.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DebugDungeonInterruptionData), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(DebugDungeonInterruptionData), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DebugInfo), "debug_info", 0, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonInterruptionData), "data", 1, false) }, -773953931, () => new DebugDungeonInterruptionData(), null));
        }

        /// <summary>
        /// Returns the nested record objects themselves, not copies. Unknown indexes give null.
        /// </summary>
        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (System.Object)this.DebugInfo; 
                case 1:
                    return (System.Object)this.Data; 
                default:
                    return default(System.Object);
            }
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// A value of the wrong record type throws InvalidCastException; null is accepted for
        /// either field.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
                case 0:
                    this.DebugInfo = (DebugInfo)value; 
                    break; 
                case 1:
                    this.Data = (DungeonInterruptionData)value; 
                    break; 
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }

        private MasterRepository MasterRepository => this._masters;

        protected MasterRepository _masters;

        /// <summary>
        /// Stores the repository and then forwards it to Data through DependentExtensions when Data
        /// is not null. DebugInfo is not forwarded to; it does not implement IDependent. If Data is
        /// assigned after this call, it only gets the repository when SetRepository is called
        /// again.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if ((this.Data != null)) GeneratedCommon.Dependency.DependentExtensions.SetRepository<MasterRepository>(this.Data, repository);
        }
    }

    /// <summary>
    /// Five reference-type fields: four strings and a MasterVersion. It has no numeric fields and
    /// no repository dependency.
    /// </summary>
    public class DebugInfo : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public System.String ClientVersion { get; set; }

        public System.String BuildNumber { get; set; }

        public System.String DeviceName { get; set; }

        public System.String OsVersion { get; set; }

        public MasterVersion MasterVersion { get; set; }

        public DebugInfo(System.String clientVersion = null, System.String buildNumber = null, System.String deviceName = null, System.String osVersion = null, MasterVersion masterVersion = null)
        {
            this.ClientVersion = clientVersion;
            this.BuildNumber = buildNumber;
            this.DeviceName = deviceName;
            this.OsVersion = osVersion;
            this.MasterVersion = masterVersion;
        }

        static DebugInfo()
        {
            // All five flags are false, matching the empty GetNumber and SetNumber. The field
            // indexes run 0 to 4 in the same order as the switch cases.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DebugInfo), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(DebugInfo), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "client_version", 0, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "build_number", 1, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "device_name", 2, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "os_version", 3, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(MasterVersion), "master_version", 4, false) }, 1347915850, () => new DebugInfo(), null));
        }

        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (System.Object)this.ClientVersion; 
                case 1:
                    return (System.Object)this.BuildNumber; 
                case 2:
                    return (System.Object)this.DeviceName; 
                case 3:
                    return (System.Object)this.OsVersion; 
                case 4:
                    return (System.Object)this.MasterVersion; 
                default:
                    return default(System.Object);
            }
        }

        /// <summary>
        /// Every index returns default(Number).
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// A wrong-typed value throws InvalidCastException, while null is stored as is. Indexes
        /// outside 0 to 4 are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
                case 0:
                    this.ClientVersion = (System.String)value; 
                    break; 
                case 1:
                    this.BuildNumber = (System.String)value; 
                    break; 
                case 2:
                    this.DeviceName = (System.String)value; 
                    break; 
                case 3:
                    this.OsVersion = (System.String)value; 
                    break; 
                case 4:
                    this.MasterVersion = (MasterVersion)value; 
                    break; 
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }

    /// <summary>
    /// Abstract base with no fields of its own, used for polymorphic document entries. Its subtypes
    /// are text, header and open-URL button items.
    /// </summary>
    public abstract class DocumentItem : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public virtual DocumentItemType Discriminator => DocumentItemType.InvalidDocumentItem;

        /// <summary>
        /// Header and OpenUrlButton are matched explicitly. Every other value, including Text,
        /// InvalidDocumentItem and any undefined enum value, yields a DocumentItemText with null
        /// text.
        /// </summary>
        public static DocumentItem New(DocumentItemType disc)
        {
            switch (disc)
            {
                case DocumentItemType.Header:
                    return new DocumentItemHeader(default(System.String));
                case DocumentItemType.OpenUrlButton:
                    return new DocumentItemOpenUrlButton(default(System.String), default(System.String));
                default:
                    return new DocumentItemText(default(System.String));
            }
        }

        static DocumentItem()
        {
            // The field array is empty. The subtype order is Text, Header, OpenUrlButton, and the
            // child registrations pass 1, 2 and 3 respectively: one more than each child's
            // position in this array. Reordering this list without the child registrations breaks
            // that correspondence.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DocumentItem), new GeneratedCommon.Reflection.MergedBaseTypeInfo(typeof(DocumentItem), new GeneratedCommon.Reflection.RecordFieldInfo[0], -627231648, new System.Type[] { typeof(DocumentItemText), typeof(DocumentItemHeader), typeof(DocumentItemOpenUrlButton) }, null));
        }

        /// <summary>
        /// Protected, so only subclasses can construct a DocumentItem.
        /// </summary>
        protected DocumentItem()
        {
        }

        /// <summary>
        /// The base has no fields, so Get returns null for every index and the setters below ignore
        /// every index.
        /// </summary>
        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                default:
                    return default(System.Object);
            }
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }

    /// <summary>
    /// Re-lists both accessor interfaces so that, under C# interface re-implementation, calls on a
    /// DocumentItemHeader through those interfaces reach the explicit methods here, not the base's
    /// empty ones.
    /// </summary>
    public class DocumentItemHeader : DocumentItem, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public override DocumentItemType Discriminator => DocumentItemType.Header;

        public System.String Text { get; set; }

        public DocumentItemHeader(System.String text = null)
        {
            this.Text = text;
        }

        static DocumentItemHeader()
        {
            // The child's field indexes start at 0 because the base contributes no fields. The
            // trailing 2 follows the base-list correspondence noted on DocumentItem.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DocumentItemHeader), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DocumentItemHeader), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "text", 0, false) }, -916939827, () => new DocumentItemHeader(), 2, null));
        }

        /// <summary>
        /// Index 0 returns Text; any other index returns null.
        /// </summary>
        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (System.Object)this.Text; 
                default:
                    return default(System.Object);
            }
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// Non-string values throw InvalidCastException, and indexes other than 0 are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
                case 0:
                    this.Text = (System.String)value; 
                    break; 
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }

    /// <summary>
    /// Holds two strings, both null by default. Nothing here checks that Url is well formed or
    /// non-empty.
    /// </summary>
    public class DocumentItemOpenUrlButton : DocumentItem, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public override DocumentItemType Discriminator => DocumentItemType.OpenUrlButton;

        public System.String Url { get; set; }

        public System.String Label { get; set; }

        public DocumentItemOpenUrlButton(System.String url = null, System.String label = null)
        {
            this.Url = url;
            this.Label = label;
        }

        static DocumentItemOpenUrlButton()
        {
            // "url" is index 0 and "label" is index 1, matching the switches below. The trailing 3
            // is this subtype's one-based position in DocumentItem's list.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DocumentItemOpenUrlButton), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DocumentItemOpenUrlButton), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "url", 0, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "label", 1, false) }, -1067888282, () => new DocumentItemOpenUrlButton(), 3, null));
        }

        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (System.Object)this.Url; 
                case 1:
                    return (System.Object)this.Label; 
                default:
                    return default(System.Object);
            }
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// Both cases cast to string; a wrong-typed value throws and null is accepted.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
                case 0:
                    this.Url = (System.String)value; 
                    break; 
                case 1:
                    this.Label = (System.String)value; 
                    break; 
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }

    /// <summary>
    /// Same shape as DocumentItemHeader, differing only in discriminator and registration. It is
    /// also the type New falls back to for unmatched discriminators.
    /// </summary>
    public class DocumentItemText : DocumentItem, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public override DocumentItemType Discriminator => DocumentItemType.Text;

        public System.String Text { get; set; }

        public DocumentItemText(System.String text = null)
        {
            this.Text = text;
        }

        static DocumentItemText()
        {
            // The trailing 1 corresponds to Text being first in DocumentItem's subtype array.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DocumentItemText), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DocumentItemText), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "text", 0, false) }, 753849539, () => new DocumentItemText(), 1, null));
        }

        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (System.Object)this.Text; 
                default:
                    return default(System.Object);
            }
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// As in the other document items, non-strings throw and unknown indexes are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
                case 0:
                    this.Text = (System.String)value; 
                    break; 
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }

    /// <summary>
    /// Record with an integer id, a title and an array of librettos. It is identifiable through
    /// IIdentifiable and forwards a received repository to its librettos.
    /// </summary>
    public class Drama : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable, GeneratedCommon.IDependent<MasterRepository>
    {
        public System.Int32 Id { get; set; }

        public System.String Title { get; set; }

        public DramaLibretto[] Librettos { get; set; }

        public Drama(System.Int32 id = 0, System.String title = null, DramaLibretto[] librettos = null)
        {
            this.Id = id;
            this.Title = title;
            this.Librettos = librettos;
        }

        static Drama()
        {
            // Only "id" is flagged true, matching the single case in GetNumber and SetNumber.
            // Title and librettos are reachable only through Get/Set.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(Drama), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(Drama), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Int32), "id", 0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.String), "title", 1, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DramaLibretto[]), "librettos", 2, false) }, 973625787, () => new Drama(), null));
        }

        System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (System.Object)this.Id; 
                case 1:
                    return (System.Object)this.Title; 
                case 2:
                    return (System.Object)this.Librettos; 
                default:
                    return default(System.Object);
            }
        }

        /// <summary>
        /// Index 0 converts Id to a Number; every other index, including the librettos array, gives
        /// default(Number).
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(System.Int32 index)
        {
            switch (index)
            {
                case 0:
                    return (GeneratedCommon.Serialization.Number)this.Id; 
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// Index 0 unboxes and throws on null. Index 2 stores the given array by reference, so the
        /// caller and the record share it.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(System.Int32 index, System.Object value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (System.Int32)value; 
                    break; 
                case 1:
                    this.Title = (System.String)value; 
                    break; 
                case 2:
                    this.Librettos = (DramaLibretto[])value; 
                    break; 
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (System.Int32)value; 
                    break; 
            }
        }

        /// <summary>
        /// Explicit implementation: accessing Id through an IIdentifiable reference converts the
        /// integer on each read with ToIdentity. Accessing Id through a Drama reference still gives
        /// the plain int.
        /// </summary>
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id => WelneLio.Inventories.IdentityExtensions.ToIdentity(this.Id);

        private MasterRepository MasterRepository => this._masters;

        protected MasterRepository _masters;

        /// <summary>
        /// Stores the repository and, when Librettos is not null, passes it to the array through
        /// the collection overload of SetRepository. An array assigned later does not receive it
        /// unless this is called again.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if ((this.Librettos != null)) GeneratedCommon.Dependency.DependentExtensions.SetRepository<DramaLibretto, MasterRepository>(this.Librettos, repository);
        }
    }
}
