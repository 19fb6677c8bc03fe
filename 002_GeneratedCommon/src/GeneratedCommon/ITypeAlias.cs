/*
 * Declares a value holder, untyped and as a generic version that hides it.
 */
namespace GeneratedCommon
{
    /// <summary>
    /// 継承クラスになんでも保持させる、ジェネリックスを使用しない型エイリアス
    /// </summary>
    public interface ITypeAlias
    {
        object Value { get; }
    }

    public interface ITypeAlias<T> : ITypeAlias
    {
        new T Value { get; }
    }
}
