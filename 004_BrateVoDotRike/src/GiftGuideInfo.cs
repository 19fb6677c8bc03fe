/*
 * Holds the message and the actor of a gift's guide as properties and as fields 0 and 1 through
 * the record accessors. The static constructor registers both fields with TypeRepository. Neither
 * field is numeric, so the number accessors only return default(Number) or do nothing. A
 * repository handed in through IDependent is kept and passed on to the actor.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Who presents a gift (Actor) and what they say (Message).
    /// </summary>
    public class GiftGuideInfo : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public string Message { get; set; }

        public DramaActorDisplay Actor { get; set; }

        public GiftGuideInfo(string message = null, DramaActorDisplay actor = null)
        {
            this.Message = message;
            this.Actor = actor;
        }

        static GiftGuideInfo()
        {
            // The indexes given here, message 0 and actor 1, are the same ones that Get and Set
            // switch on.
            TypeRepository.Register(
                typeof(GiftGuideInfo),
                new ComplexTypeInfo(
                    typeof(GiftGuideInfo),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "message", 0, false),
                        new RecordFieldInfo(typeof(DramaActorDisplay), "actor", 1, false),
                    },
                    -748378573,
                    () => new GiftGuideInfo(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Message;
                case 1: return this.Actor;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Message = (string)value; break;
                // Unknown indexes are ignored. A null value clears the field, and a value of the
                // wrong type throws InvalidCastException.
                case 1: this.Actor = (DramaActorDisplay)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Only an Actor already set when this runs receives the repository. One assigned
        /// afterwards, through the property or through Set(1, …), does not, so this call belongs
        /// after the fields are filled.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.Actor != null) this.Actor.SetRepository(repository);
        }
    }
}
