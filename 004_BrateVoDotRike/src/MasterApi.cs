/*
 * Implements IMasterApi by forwarding each call to one shared ApiCore. Every method posts its
 * request object and returns the core's task for the typed response. The methods differ only in
 * request type, response type and name. The two flags after the argument are false in every call,
 * and the cancellation token is passed through unchanged. MasterRepository's API LoadAsync asks
 * for the master kinds in the same order these methods are declared.
 */
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;

namespace BrateVo.DotRike
{
    /// <summary>
    /// IMasterApi over the project's API core: each call posts its request under the method's name
    /// ("GetItemMasters") to "Master/" plus that name and reads the response type of the same name
    /// (GetItemMastersResponse), as DummyJsonApiClient expects.
    /// </summary>
    public class MasterApi : IMasterApi
    {
        /// <summary>
        /// Set once in the constructor and used by every request. This class keeps no other state,
        /// so calling several methods at once depends only on how ApiCore handles it.
        /// </summary>
        readonly ApiCore _core;

        /// <summary>
        /// The core is stored as given and not checked. A null core shows up only when the first
        /// request calls Post on it.
        /// </summary>
        public MasterApi(ApiCore core)
        {
            _core = core;
        }

        /// <summary>
        /// The task from Post is returned without await, so nothing in this class runs after the
        /// request. If Post throws before producing a task, the exception leaves this method
        /// directly instead of inside a task.
        /// </summary>
        public Task<GetAliasMastersResponse> GetAliasMastersAsync(GetAliasMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetAliasMastersRequest, GetAliasMastersResponse>("GetAliasMasters", "Master/GetAliasMasters", arg, false, false, ct);

        public Task<GetBonusAbilityLotteryMastersResponse> GetBonusAbilityLotteryMastersAsync(GetBonusAbilityLotteryMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetBonusAbilityLotteryMastersRequest, GetBonusAbilityLotteryMastersResponse>("GetBonusAbilityLotteryMasters", "Master/GetBonusAbilityLotteryMasters", arg, false, false, ct);

        /// <summary>
        /// MasterRepository.Connect later writes each character with a paid unlock onto that
        /// unlock's product.
        /// </summary>
        public Task<GetCharacterMastersResponse> GetCharacterMastersAsync(GetCharacterMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetCharacterMastersRequest, GetCharacterMastersResponse>("GetCharacterMasters", "Master/GetCharacterMasters", arg, false, false, ct);

        public Task<GetDramaMastersResponse> GetDramaMastersAsync(GetDramaMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetDramaMastersRequest, GetDramaMastersResponse>("GetDramaMasters", "Master/GetDramaMasters", arg, false, false, ct);

        /// <summary>
        /// Dungeons take part in the same product back-linking as characters and expeditions once
        /// the repository connects them.
        /// </summary>
        public Task<GetDungeonMastersResponse> GetDungeonMastersAsync(GetDungeonMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetDungeonMastersRequest, GetDungeonMastersResponse>("GetDungeonMasters", "Master/GetDungeonMasters", arg, false, false, ct);

        public Task<GetEnemyDropItemMastersResponse> GetEnemyDropItemMastersAsync(GetEnemyDropItemMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetEnemyDropItemMastersRequest, GetEnemyDropItemMastersResponse>("GetEnemyDropItemMasters", "Master/GetEnemyDropItemMasters", arg, false, false, ct);

        public Task<GetEnemyMastersResponse> GetEnemyMastersAsync(GetEnemyMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetEnemyMastersRequest, GetEnemyMastersResponse>("GetEnemyMasters", "Master/GetEnemyMasters", arg, false, false, ct);

        /// <summary>
        /// Expeditions with a paid unlock are linked to their product in Connect, and expedition
        /// tickets are linked separately through the expedition game setting.
        /// </summary>
        public Task<GetExpeditionMastersResponse> GetExpeditionMastersAsync(GetExpeditionMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetExpeditionMastersRequest, GetExpeditionMastersResponse>("GetExpeditionMasters", "Master/GetExpeditionMasters", arg, false, false, ct);

        public Task<GetFixedFloorMastersResponse> GetFixedFloorMastersAsync(GetFixedFloorMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetFixedFloorMastersRequest, GetFixedFloorMastersResponse>("GetFixedFloorMasters", "Master/GetFixedFloorMasters", arg, false, false, ct);

        public Task<GetFloorEnemyMastersResponse> GetFloorEnemyMastersAsync(GetFloorEnemyMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetFloorEnemyMastersRequest, GetFloorEnemyMastersResponse>("GetFloorEnemyMasters", "Master/GetFloorEnemyMasters", arg, false, false, ct);

        public Task<GetFloorItemMastersResponse> GetFloorItemMastersAsync(GetFloorItemMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetFloorItemMastersRequest, GetFloorItemMastersResponse>("GetFloorItemMasters", "Master/GetFloorItemMasters", arg, false, false, ct);

        public Task<GetFloorMastersResponse> GetFloorMastersAsync(GetFloorMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetFloorMastersRequest, GetFloorMastersResponse>("GetFloorMasters", "Master/GetFloorMasters", arg, false, false, ct);

        public Task<GetFloorSettingMastersResponse> GetFloorSettingMastersAsync(GetFloorSettingMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetFloorSettingMastersRequest, GetFloorSettingMastersResponse>("GetFloorSettingMasters", "Master/GetFloorSettingMasters", arg, false, false, ct);

        public Task<GetFloorTrapMastersResponse> GetFloorTrapMastersAsync(GetFloorTrapMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetFloorTrapMastersRequest, GetFloorTrapMastersResponse>("GetFloorTrapMasters", "Master/GetFloorTrapMasters", arg, false, false, ct);

        public Task<GetGalleryMastersResponse> GetGalleryMastersAsync(GetGalleryMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetGalleryMastersRequest, GetGalleryMastersResponse>("GetGalleryMasters", "Master/GetGalleryMasters", arg, false, false, ct);

        /// <summary>
        /// Game settings arrive as one list of mixed subtypes. Connect separates them with OfType,
        /// so a subtype missing from this response leaves the matching setting property of the
        /// repository null.
        /// </summary>
        public Task<GetGameSettingMastersResponse> GetGameSettingMastersAsync(GetGameSettingMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetGameSettingMastersRequest, GetGameSettingMastersResponse>("GetGameSettingMasters", "Master/GetGameSettingMasters", arg, false, false, ct);

        public Task<GetGiftMastersResponse> GetGiftMastersAsync(GetGiftMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetGiftMastersRequest, GetGiftMastersResponse>("GetGiftMasters", "Master/GetGiftMasters", arg, false, false, ct);

        public Task<GetHelpMastersResponse> GetHelpMastersAsync(GetHelpMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetHelpMastersRequest, GetHelpMastersResponse>("GetHelpMasters", "Master/GetHelpMasters", arg, false, false, ct);

        /// <summary>
        /// Item guides come in their own call and fill a table separate from the item masters
        /// requested next.
        /// </summary>
        public Task<GetItemGuideMastersResponse> GetItemGuideMastersAsync(GetItemGuideMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetItemGuideMastersRequest, GetItemGuideMastersResponse>("GetItemGuideMasters", "Master/GetItemGuideMasters", arg, false, false, ct);

        public Task<GetItemMastersResponse> GetItemMastersAsync(GetItemMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetItemMastersRequest, GetItemMastersResponse>("GetItemMasters", "Master/GetItemMasters", arg, false, false, ct);

        /// <summary>
        /// These language records back MasterRepository.Languages.
        /// </summary>
        public Task<GetLanguageMastersResponse> GetLanguageMastersAsync(GetLanguageMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetLanguageMastersRequest, GetLanguageMastersResponse>("GetLanguageMasters", "Master/GetLanguageMasters", arg, false, false, ct);

        public Task<GetPlayerExpMastersResponse> GetPlayerExpMastersAsync(GetPlayerExpMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetPlayerExpMastersRequest, GetPlayerExpMastersResponse>("GetPlayerExpMasters", "Master/GetPlayerExpMasters", arg, false, false, ct);

        /// <summary>
        /// Products arrive without back-links. Connect fills CharacterMaster, DungeonMaster,
        /// ExpeditionMaster, ShopMaster and the setting links only after every kind has been
        /// loaded.
        /// </summary>
        public Task<GetProductMastersResponse> GetProductMastersAsync(GetProductMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetProductMastersRequest, GetProductMastersResponse>("GetProductMasters", "Master/GetProductMasters", arg, false, false, ct);

        /// <summary>
        /// Shops may be of several subtypes. Connect links products only for the charge and medal
        /// kinds.
        /// </summary>
        public Task<GetShopMastersResponse> GetShopMastersAsync(GetShopMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetShopMastersRequest, GetShopMastersResponse>("GetShopMasters", "Master/GetShopMasters", arg, false, false, ct);

        /// <summary>
        /// These terms form the base table that MasterRepository.SetLanguageTerms later merges a
        /// language's terms into.
        /// </summary>
        public Task<GetTermDefinitionMastersResponse> GetTermDefinitionMastersAsync(GetTermDefinitionMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetTermDefinitionMastersRequest, GetTermDefinitionMastersResponse>("GetTermDefinitionMasters", "Master/GetTermDefinitionMasters", arg, false, false, ct);

        public Task<GetTipsMastersResponse> GetTipsMastersAsync(GetTipsMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetTipsMastersRequest, GetTipsMastersResponse>("GetTipsMasters", "Master/GetTipsMasters", arg, false, false, ct);

        /// <summary>
        /// This is the last kind both here and in the repository's load order. A new kind needs a
        /// method here, a table field and a Reset line in each LoadAsync, and a SetRepository line
        /// in Connect.
        /// </summary>
        public Task<GetTrapMastersResponse> GetTrapMastersAsync(GetTrapMastersRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetTrapMastersRequest, GetTrapMastersResponse>("GetTrapMasters", "Master/GetTrapMasters", arg, false, false, ct);
    }
}
