/*
 * View model that holds one seal type, given to it at construction and read-only afterward.
 */
using WelneLio;
using WelneLio.ComponentModel;
using BrateVo;

namespace BrateVo.DotRike.Pages.Home
{
	public class SealedDetailDialogModel : DisposeOnDetachingBindableBase
	{
		/// <summary>
		/// ビュー モデルを初期化します。
		/// </summary>
		public SealedDetailDialogModel(SealType sealType)
		{
			Sealed = sealType;
		}

		/// <summary>
		/// 封印を取得します。
		/// </summary>
		public SealType Sealed { get; private set; }
	}
}
