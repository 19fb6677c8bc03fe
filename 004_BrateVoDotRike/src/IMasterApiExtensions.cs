/*
 * Adds shorthand overloads to IMasterApi so callers can fetch each kind of master data by passing
 * only an optional GetMastersOption and a cancellation token. Each overload wraps the option in
 * the request type that matches its master kind, then hands that request straight to the
 * IMasterApi method of the same name. Nothing is cached or shared between calls, and no call order
 * is required; each call builds a new request object.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Every member follows the same pattern, and only the request and response types change. A new
    /// master kind needs its own request type that takes a GetMastersOption, a response type, and
    /// an IMasterApi method accepting that request, and then one more wrapper here.
    /// </summary>
    public static class IMasterApiExtensions
    {
        /// <summary>
        /// The argument passed on is a GetAliasMastersRequest, not a GetMastersOption, so the call
        /// binds to the IMasterApi member that takes the request object and does not loop back into
        /// this extension.
        /// </summary>
        public static Task<GetAliasMastersResponse> GetAliasMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetAliasMastersAsync(new GetAliasMastersRequest(option), ct);

        /// <summary>
        /// When option is left out, null goes into the request constructor unchanged, and whatever
        /// null means is decided by the request type and the API, not here.
        /// </summary>
        public static Task<GetBonusAbilityLotteryMastersResponse> GetBonusAbilityLotteryMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetBonusAbilityLotteryMastersAsync(new GetBonusAbilityLotteryMastersRequest(option), ct);

        /// <summary>
        /// The method is not marked async and does not await, so the caller gets the exact Task
        /// that the interface returns, and any fault or cancellation on it reaches the caller
        /// unchanged.
        /// </summary>
        public static Task<GetCharacterMastersResponse> GetCharacterMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetCharacterMastersAsync(new GetCharacterMastersRequest(option), ct);

        public static Task<GetDramaMastersResponse> GetDramaMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetDramaMastersAsync(new GetDramaMastersRequest(option), ct);

        /// <summary>
        /// If api is null, the call on it throws NullReferenceException right away at the call
        /// site, before any task exists, because there is no async state machine to turn the error
        /// into a faulted task.
        /// </summary>
        public static Task<GetDungeonMastersResponse> GetDungeonMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetDungeonMastersAsync(new GetDungeonMastersRequest(option), ct);

        public static Task<GetEnemyDropItemMastersResponse> GetEnemyDropItemMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetEnemyDropItemMastersAsync(new GetEnemyDropItemMastersRequest(option), ct);

        public static Task<GetEnemyMastersResponse> GetEnemyMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetEnemyMastersAsync(new GetEnemyMastersRequest(option), ct);

        public static Task<GetExpeditionMastersResponse> GetExpeditionMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetExpeditionMastersAsync(new GetExpeditionMastersRequest(option), ct);

        /// <summary>
        /// A default CancellationToken is the same as CancellationToken.None and can never be
        /// cancelled, so leaving ct out means the request runs until the API finishes it.
        /// </summary>
        public static Task<GetFixedFloorMastersResponse> GetFixedFloorMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetFixedFloorMastersAsync(new GetFixedFloorMastersRequest(option), ct);

        public static Task<GetFloorEnemyMastersResponse> GetFloorEnemyMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetFloorEnemyMastersAsync(new GetFloorEnemyMastersRequest(option), ct);

        public static Task<GetFloorItemMastersResponse> GetFloorItemMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetFloorItemMastersAsync(new GetFloorItemMastersRequest(option), ct);

        public static Task<GetFloorMastersResponse> GetFloorMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetFloorMastersAsync(new GetFloorMastersRequest(option), ct);

        public static Task<GetFloorSettingMastersResponse> GetFloorSettingMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetFloorSettingMastersAsync(new GetFloorSettingMastersRequest(option), ct);

        public static Task<GetFloorTrapMastersResponse> GetFloorTrapMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetFloorTrapMastersAsync(new GetFloorTrapMastersRequest(option), ct);

        /// <summary>
        /// The option is passed by reference into the new request. If a caller changes the same
        /// GetMastersOption instance while calls are running, the result depends on when the
        /// request type reads it.
        /// </summary>
        public static Task<GetGameSettingMastersResponse> GetGameSettingMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetGameSettingMastersAsync(new GetGameSettingMastersRequest(option), ct);

        public static Task<GetGiftMastersResponse> GetGiftMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetGiftMastersAsync(new GetGiftMastersRequest(option), ct);

        public static Task<GetHelpMastersResponse> GetHelpMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetHelpMastersAsync(new GetHelpMastersRequest(option), ct);

        public static Task<GetItemGuideMastersResponse> GetItemGuideMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetItemGuideMastersAsync(new GetItemGuideMastersRequest(option), ct);

        public static Task<GetItemMastersResponse> GetItemMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetItemMastersAsync(new GetItemMastersRequest(option), ct);

        /// <summary>
        /// Two calls with the same option are two separate requests, with no deduplication or
        /// shared result between them.
        /// </summary>
        public static Task<GetLanguageMastersResponse> GetLanguageMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetLanguageMastersAsync(new GetLanguageMastersRequest(option), ct);

        public static Task<GetPlayerExpMastersResponse> GetPlayerExpMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetPlayerExpMastersAsync(new GetPlayerExpMastersRequest(option), ct);

        public static Task<GetProductMastersResponse> GetProductMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetProductMastersAsync(new GetProductMastersRequest(option), ct);

        public static Task<GetTermDefinitionMastersResponse> GetTermDefinitionMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetTermDefinitionMastersAsync(new GetTermDefinitionMastersRequest(option), ct);

        public static Task<GetTipsMastersResponse> GetTipsMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetTipsMastersAsync(new GetTipsMastersRequest(option), ct);

        public static Task<GetTrapMastersResponse> GetTrapMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetTrapMastersAsync(new GetTrapMastersRequest(option), ct);

        /// <summary>
        /// These two wrappers follow the Trap entry instead of keeping alphabetical order. They
        /// work like all the others, so the order of members has no effect.
        /// </summary>
        public static Task<GetGalleryMastersResponse> GetGalleryMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetGalleryMastersAsync(new GetGalleryMastersRequest(option), ct);

        /// <summary>
        /// Like every wrapper here, this adds no validation, retry or error handling.
        /// </summary>
        public static Task<GetShopMastersResponse> GetShopMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default)
            => api.GetShopMastersAsync(new GetShopMastersRequest(option), ct);
    }
}
