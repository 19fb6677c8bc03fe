/*
 * Carries a version string and a url string as a two-field record for index-based serialization.
 * Both fields are registered as non-numeric, so only Get and Set reach them. GetNumber returns
 * default(Number) for every index, and SetNumber changes nothing.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace BrateVo.DotRike
{
    public class ResourceInfo : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public string Version
        {
            get;
            set;
        }

        public string Url
        {
            get;
            set;
        }

        /// <summary>
        /// Both values default to null, matching the factory used by the registry.
        /// </summary>
        public ResourceInfo(string version = null, string url = null)
        {
            this.Version = version;
            this.Url = url;
        }

        static ResourceInfo()
        {
            TypeRepository.Register(typeof(ResourceInfo), new ComplexTypeInfo(typeof(ResourceInfo), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(string), "version", 0, false),
                new RecordFieldInfo(typeof(string), "url", 1, false),
            }, -1963539851, () => new ResourceInfo(null, null), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Version;
                case 1: return this.Url;
                // An index past 1 reads as null, which a caller cannot tell apart from a field
                // that is itself null.
                default: return null;
            }
        }

        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                default: return default(Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // The cast accepts null, so either field can be cleared through Set, but a
                // non-string value throws InvalidCastException.
                case 0: this.Version = (string)value; break;
                case 1: this.Url = (string)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }

    }

}
