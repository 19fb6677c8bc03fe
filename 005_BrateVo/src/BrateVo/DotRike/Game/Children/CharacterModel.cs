/*
 * Tracks which characters can be chosen, based on the saved game. On each SyncResultLoaded the
 * observable inventory is refilled from the saved unlocked ids, or emptied when there is no saved
 * game. Unlock adds an id to both the saved list and the inventory. IsUnlocked also accepts
 * characters with no condition or a met one, which the inventory does not list.
 */
using System;
using System.Linq;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The characters the player can choose (those unlocked, or whose unlock condition is met)
	/// and the one last chosen.
	/// </summary>
	public class CharacterModel
	{
		readonly GameModel _game;
		readonly DictionaryInventory<Identifiable> _unlockedCharacterIds = new DictionaryInventory<Identifiable>(false);

		public CharacterModel(GameModel game)
		{
			_game = game;
			game.SyncResultLoaded.Subscribe(_ => _unlockedCharacterIds.Reset(Sync?.UnlockedCharacterIds.Values().Select(x => new Identifiable(x.ToIdentity())).ToArray() ?? new Identifiable[0]));
		}

		SyncResult Sync => _game.SyncResult;

		public INotifyItemChangedInventory<Identifiable> UnlockedCharacterIds => _unlockedCharacterIds;

		/// <summary>
		/// Reads Sync without a null check, so a saved game must be loaded.
		/// </summary>
		public int? LatestSelectedCharacterId => Sync.LatestSelectedCharacterId;

		public void SetLatestSelectedCharacterId(int characterMasterId)
		{
			Sync.LatestSelectedCharacterId = characterMasterId;
			_game.SaveSyncResult();
		}

		public bool IsUnlocked(int characterMasterId)
		{
			var master = _game.Masters.GetCharacter(characterMasterId);
			// A character missing from the masters is never unlocked, even when its id is saved.
			return master != null && (Sync.UnlockedCharacterIds.Has(characterMasterId) || master.UnlockCondition == null || _game.DungeonModel.IsConditionMet(master.UnlockCondition));
		}

		/// <summary>
		/// Unlocks a character (a bought one).
		/// </summary>
		public void Unlock(int characterMasterId)
		{
			// An id already saved returns early, so neither the save nor the inventory add is
			// repeated.
			if (Sync.UnlockedCharacterIds.Has(characterMasterId)) return;
			Sync.UnlockedCharacterIds = Sync.UnlockedCharacterIds.With(characterMasterId);
			_game.SaveSyncResult();
			// The inventory is updated after the save, so listeners are notified only once the
			// unlock has been written.
			_unlockedCharacterIds.Add(new Identifiable(characterMasterId.ToIdentity()));
		}
	}
}
