/*
 * Three product kinds from 0, so default(ProductType) is Consumable.
 */
namespace BrateVo.DotRike
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2,
    }
}
