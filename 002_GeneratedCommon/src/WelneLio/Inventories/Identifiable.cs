/*
 * Plain holder of an Identity, set through the constructor or afterwards.
 */
namespace WelneLio.Inventories
{
  public class Identifiable : IIdentifiable
  {
    /// <summary>アイテム固有のIDを取得もしくは設定します。</summary>
    public Identity Id { get; set; }

    public Identifiable() { }
    public Identifiable(Identity id) { Id = id; }
  }
}
