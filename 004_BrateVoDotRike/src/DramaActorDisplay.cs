/*
 * Holds which actor, portrait and face a drama shows, and lets the record serializer read and
 * write those three ints by index. The static constructor registers the fields at indices 0 to 2,
 * and Get, GetNumber, Set and SetNumber each switch on those same indices. PortraitPath builds a
 * prefab path from ActorId and PortraitId, and the repository is stored when IDependent
 * SetRepository is called.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// How a character appears in dramas and on gift screens.
    /// </summary>
    public class DramaActorDisplay : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository is called; only the private MasterRepository property reads it.
        /// </summary>
        protected MasterRepository _masters;

        public int ActorId { get; set; }

        /// <summary>
        /// PortraitPath pads this to at least three digits and pads ActorId to at least five, so
        /// ActorId 42 and PortraitId 7 give "Actor/00042/007". Longer values are not cut, so a
        /// PortraitId of 1234 stays "1234".
        /// </summary>
        public int PortraitId { get; set; }

        /// <summary>
        /// The face the actor shows when it appears (a DramaActorExtensions.FaceType).
        /// </summary>
        public int FaceType { get; set; }

        /// <summary>
        /// The actor's portrait prefab below the "Drama/" folder, e.g. "Actor/00001/001".
        /// </summary>
        public string PortraitPath => "Actor/" + ActorId.ToString("00000") + "/" + PortraitId.ToString("000");

        /// <summary>
        /// Every parameter defaults to 0, so the parameterless call in the registered factory
        /// yields actor 0, portrait 0 and face 0.
        /// </summary>
        public DramaActorDisplay(int actorId = default(int), int portraitId = default(int), int faceType = default(int))
        {
            this.ActorId = actorId;
            this.PortraitId = portraitId;
            this.FaceType = faceType;
        }

        /// <summary>
        /// Runs once, before the type is first used, so the field table exists before any instance
        /// is read or written.
        /// </summary>
        static DramaActorDisplay()
        {
            TypeRepository.Register(
                typeof(DramaActorDisplay),
                new ComplexTypeInfo(
                    typeof(DramaActorDisplay),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "actor_id", 0, true),
                        new RecordFieldInfo(typeof(int), "portrait_id", 1, true),
                        new RecordFieldInfo(typeof(int), "face_type", 2, true),
                    },
                    1657755570,
                    () => new DramaActorDisplay(),
                    null));
        }

        /// <summary>
        /// Returns the chosen field boxed; an index outside 0 to 2 yields null rather than
        /// throwing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.ActorId;
                case 1: return this.PortraitId;
                case 2: return this.FaceType;
                default: return null;
            }
        }

        /// <summary>
        /// Each int converts to Number explicitly; an unknown index gives default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.ActorId;
                case 1: return (Number)this.PortraitId;
                case 2: return (Number)this.FaceType;
                default: return default(Number);
            }
        }

        /// <summary>
        /// value must be a boxed int, or the unboxing cast fails; an unknown index is ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.ActorId = (int)value; break;
                case 1: this.PortraitId = (int)value; break;
                case 2: this.FaceType = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.ActorId = (int)value; break;
                case 1: this.PortraitId = (int)value; break;
                case 2: this.FaceType = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }
    }
}
