using System.Linq;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// One character of the character selection, at its place (Index) in the listed characters.
	/// Whether it is unlocked is read from the character model on each read.
	/// </summary>
	public class CharacterSelectionContentModel
	{
		readonly CharacterModel _characterModel;

		public CharacterSelectionContentModel(int index, CharacterMaster master, CharacterModel characterModel, GameSettingMasterDrama drama)
		{
			Index = index;
			Master = master;
			_characterModel = characterModel;
		}

		public int Index { get; private set; }

		public CharacterMaster Master { get; private set; }

		public string CharacterName => Master.Name;

		public string Description => Master.Description;

		public bool IsUnLockd => _characterModel.IsUnlocked(Master.Id);

		/// <summary>
		/// The product that unlocks the character; null when it is not unlocked by buying.
		/// </summary>
		public UnlockConditionPaid Paid => Master.GetUnlockConditionPaid();

		/// <summary>
		/// The character's own ability; null when it has none.
		/// </summary>
		public Ability Ability => Master.Abilities?.FirstOrDefault();

		/// <summary>
		/// The character's drama portrait prefab.
		/// </summary>
		public string ActorPath => "Drama/" + Master.Actor.PortraitPath;
	}
}
