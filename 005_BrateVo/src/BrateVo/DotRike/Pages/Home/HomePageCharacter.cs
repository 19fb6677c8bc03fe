using System.Collections;
using System.Threading;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// The selected character standing on the home page in its equipment, over its button (a
	/// tap on it opens the character selection).
	/// </summary>
	public class HomePageCharacter : MonoBehaviour
	{
		[SerializeField]
		private CommonButton _characterButton = null;

		private InGame.SSCharacter _character;

		public CommonButton CharacterButton => _characterButton;

		public void CreateCharacter(HomePageModel model)
		{
			CreateCharacter(model, model.LatestSelectedCharacterMaster);
		}

		/// <summary>
		/// Keeps the character over its button.
		/// </summary>
		public void UpdateCharacter()
		{
			if (_character != null)
			{
				_character.UpdatePosition(_characterButton.transform.position);
			}
		}

		public void HideCharacter()
		{
			if (_character == null) return;
			_character.Visible = false;
			_character.Dispose();
			_character = null;
		}

		/// <summary>
		/// The character (or its headgear) changed: the one standing walks off, and the new one
		/// comes, rejoicing.
		/// </summary>
		public IEnumerator ChangeCharacterIterator(HomePageModel model, CharacterMaster master, CancellationToken ct)
		{
			if (_character != null)
			{
				_character.PlayWalk(Dir.Right);
				yield return _character.WaitAnimation();
			}
			if (ct.IsCancellationRequested) yield break;
			CreateCharacter(model, master);
			_character.PlayJoy1();
			yield return _character.WaitAnimation();
			_character.PlayWalk(Dir.Down);
		}

		private void CreateCharacter(HomePageModel model, CharacterMaster master)
		{
			HideCharacter();
			var view = GetComponentInParent<IComposite>().GetDataBagValue<Transform>("SpriteStudioCameraView");
			_character = InGame.SSCharacter.Create(InGame.CharacterType.HomePlayer, master.ImageId, view);
			Equip(model.ItemModel.EquippedWeapon?.ItemMaster);
			Equip(model.ItemModel.EquippedShield?.ItemMaster);
			Equip(model.ItemModel.GetEquippedHeadgear(master.Id));
			_character.PlayWalk(Dir.Down);
			UpdateCharacter();
		}

		private void Equip(ItemMaster itemMaster)
		{
			if (itemMaster != null)
			{
				_character.Equip(itemMaster);
			}
		}
	}
}
