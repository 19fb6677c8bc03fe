using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A saved replay of a dungeon run.
    /// </summary>
    public class DungeonReplayData : IRecordAccessor, IRecordNumberAccessor
    {
        public DungeonReplayData()
        {
        }

        static DungeonReplayData()
        {
            TypeRepository.Register(
                typeof(DungeonReplayData),
                new ComplexTypeInfo(
                    typeof(DungeonReplayData),
                    new RecordFieldInfo[0],
                    818231671,
                    () => new DungeonReplayData(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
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
