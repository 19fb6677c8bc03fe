/*
 * Shared list-item button for shop entries, with protected setters for the thumbnail, name and new
 * icon used by its subclasses.
 */
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ShopContentBase を表します。
	/// </summary>
	public class ShopContentBase : CommonButton
	{
		[SerializeField]
		private Image _thumbnaiImage;
		[SerializeField]
		private Text _nameText;
		[SerializeField]
		private Image _newIconImage;

		public ShopContentBase()
		{
		}

		protected void SetThumbnail(ItemMaster value)
		{
			// Hands the item master to SetItemIcon to show its icon.
			this._thumbnaiImage.SetItemIcon(value);
		}

		protected void SetDisplayName(string value)
		{
			this._nameText.text = value;
		}

		protected void SetIsNew(bool value)
		{
			// Shows or hides the whole new icon object.
			this._newIconImage.gameObject.SetActive(value);
		}
	}
}
