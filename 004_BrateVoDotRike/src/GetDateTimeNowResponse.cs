/*
 * Carries a single time value, now, for the index-based serializer. The static constructor
 * registers now as the only field, at index 0, with a type code and a factory whose instance holds
 * default(DateTimeOffset) until Set assigns a value.
 */
using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The server's current time.
    /// </summary>
    public class GetDateTimeNowResponse : IRecordAccessor, IRecordNumberAccessor
    {
        public DateTimeOffset Now { get; set; }

        public GetDateTimeNowResponse(DateTimeOffset now = default(DateTimeOffset))
        {
            this.Now = now;
        }

        static GetDateTimeNowResponse()
        {
            TypeRepository.Register(
                typeof(GetDateTimeNowResponse),
                new ComplexTypeInfo(
                    typeof(GetDateTimeNowResponse),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(DateTimeOffset), "now", 0, false),
                    },
                    1762719242,
                    () => new GetDateTimeNowResponse(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // Boxes the DateTimeOffset, so the caller receives a copy and changing it does not
                // affect Now.
                case 0: return this.Now;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // The time is not offered as a Number, so every index yields default(Number).
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing a null value throws NullReferenceException, and any other type throws
                // InvalidCastException; indexes other than 0 are ignored.
                case 0: this.Now = (DateTimeOffset)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }
}
