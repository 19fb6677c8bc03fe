/*
 * Declares an object that keeps its serialized bytes in memory, with a flag showing whether they
 * are cached.
 */
namespace GeneratedCommon.Serialization
{
    /// <summary>
    /// シリアライズ済みデータをメモリ上にキャッシュしておくインタフェース
    /// </summary>
    public interface ICachedSerializable
    {
        byte[] SerializedData { get; set; }
        bool IsCached { get; set; }
    }
}
