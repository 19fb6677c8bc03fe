/*
 * Holds a single DateTimeOffset and exposes it to generic record code. The static constructor
 * registers one field, watched_date_time, at index 0, and the accessors switch on that index. A
 * DateTimeOffset has no Number form, so only Get and Set carry it. GetNumber returns a default and
 * SetNumber ignores writes.
 */
using System;
using WelneLio.Inventories;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class AdWatchedDateTime : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public DateTimeOffset WatchedDateTime { get; set; }

        public AdWatchedDateTime(DateTimeOffset watchedDateTime = default(DateTimeOffset)){
            WatchedDateTime = watchedDateTime;
        }
        static AdWatchedDateTime()
        {
            
            TypeRepository.Register(typeof(AdWatchedDateTime), new ComplexTypeInfo(typeof(AdWatchedDateTime), new RecordFieldInfo[] {new RecordFieldInfo(typeof(DateTimeOffset), "watched_date_time", 0), }, -729911227, () => new AdWatchedDateTime(), null)); 
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://WatchedDateTime
            return WatchedDateTime;
            
            }
            return null;
        }
    
        /// <summary>
        /// Even index 0 returns default(Number), so the timestamp cannot be read through this
        /// interface.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://WatchedDateTime
            return default(Number);
            
            }
            return default(Number);
        }
    
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://WatchedDateTime
            // This is an unboxing cast, so value must be a boxed DateTimeOffset. A boxed DateTime
            // throws InvalidCastException.
            WatchedDateTime = (DateTimeOffset)value;
            break;
            
            }
        }
    
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://WatchedDateTime
            break;
            
            }
        }
            
    }
}
