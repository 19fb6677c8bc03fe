/*
 * Declares 27 asynchronous calls for fetching master data, one per kind, each taking that kind's
 * request object and returning a task of its response. Every method has the same shape. Each ends
 * with a CancellationToken that defaults to default(CancellationToken), which is
 * CancellationToken.None and never signals, so a call made without a token cannot be cancelled
 * through it. The interface fixes only these signatures and says nothing of how a call reaches the
 * server.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The server's master-data calls: one per master kind, each answering every master of that kind.
    /// IMasterApiExtensions builds the requests from an option.
    /// </summary>
    public interface IMasterApi
    {
        Task<GetAliasMastersResponse> GetAliasMastersAsync(GetAliasMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetBonusAbilityLotteryMastersResponse> GetBonusAbilityLotteryMastersAsync(GetBonusAbilityLotteryMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetCharacterMastersResponse> GetCharacterMastersAsync(GetCharacterMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetDramaMastersResponse> GetDramaMastersAsync(GetDramaMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetDungeonMastersResponse> GetDungeonMastersAsync(GetDungeonMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetEnemyDropItemMastersResponse> GetEnemyDropItemMastersAsync(GetEnemyDropItemMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetEnemyMastersResponse> GetEnemyMastersAsync(GetEnemyMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetExpeditionMastersResponse> GetExpeditionMastersAsync(GetExpeditionMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetFixedFloorMastersResponse> GetFixedFloorMastersAsync(GetFixedFloorMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetFloorEnemyMastersResponse> GetFloorEnemyMastersAsync(GetFloorEnemyMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetFloorItemMastersResponse> GetFloorItemMastersAsync(GetFloorItemMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetFloorMastersResponse> GetFloorMastersAsync(GetFloorMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetFloorSettingMastersResponse> GetFloorSettingMastersAsync(GetFloorSettingMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetFloorTrapMastersResponse> GetFloorTrapMastersAsync(GetFloorTrapMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetGalleryMastersResponse> GetGalleryMastersAsync(GetGalleryMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetGameSettingMastersResponse> GetGameSettingMastersAsync(GetGameSettingMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetGiftMastersResponse> GetGiftMastersAsync(GetGiftMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetHelpMastersResponse> GetHelpMastersAsync(GetHelpMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetItemGuideMastersResponse> GetItemGuideMastersAsync(GetItemGuideMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetItemMastersResponse> GetItemMastersAsync(GetItemMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetLanguageMastersResponse> GetLanguageMastersAsync(GetLanguageMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetPlayerExpMastersResponse> GetPlayerExpMastersAsync(GetPlayerExpMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetProductMastersResponse> GetProductMastersAsync(GetProductMastersRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetShopMastersResponse> GetShopMastersAsync(GetShopMastersRequest arg, CancellationToken ct = default(CancellationToken));
        /// <summary>
        /// The response holds its result in a single Masters array that may be null, so a caller
        /// should check it before iterating.
        /// </summary>
        Task<GetTermDefinitionMastersResponse> GetTermDefinitionMastersAsync(GetTermDefinitionMastersRequest arg, CancellationToken ct = default(CancellationToken));
        /// <summary>
        /// The request carries only a GetMastersOption, which may be null since the request's
        /// constructor defaults it to null. The response is a single, possibly null, TipsMaster
        /// array.
        /// </summary>
        Task<GetTipsMastersResponse> GetTipsMastersAsync(GetTipsMastersRequest arg, CancellationToken ct = default(CancellationToken));
        /// <summary>
        /// As with the tips call, the request's only field is a GetMastersOption that may be null.
        /// The answer is a TrapMaster array that may also be null.
        /// </summary>
        Task<GetTrapMastersResponse> GetTrapMastersAsync(GetTrapMastersRequest arg, CancellationToken ct = default(CancellationToken));
    }
}
