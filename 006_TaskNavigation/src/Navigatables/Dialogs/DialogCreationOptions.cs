using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
	/// <summary>
	/// Dialogの生成オプションを格納する構造体
	/// </summary>
    public struct DialogCreationOptions
    {
		/// <summary>
		/// デフォルトのOption
		/// </summary>
        public static readonly DialogCreationOptions MainModal = new DialogCreationOptions(null, true, true);

		/// <summary>
		/// デフォルトのOption。ユーザ操作による閉じる操作は無効になり、プログラムまたは
		/// ダイアログ内部からの終了の呼び出しでのみ閉じる動作をおこないます。
		/// </summary>
		public static readonly DialogCreationOptions MainModalWithCanNotClose = new DialogCreationOptions(null, true, false);

		/// <summary>
		/// デフォルトのOption
		/// </summary>
		public static readonly DialogCreationOptions PageModal = new DialogCreationOptions(null, false, true);

		/// <summary>
		/// デフォルトのOption。ユーザ操作による閉じる操作は無効になり、プログラムまたは
		/// ダイアログ内部からの終了の呼び出しでのみ閉じる動作をおこないます。
		/// </summary>
		public static readonly DialogCreationOptions PageModalWithCanNotClose = new DialogCreationOptions(null, false, false);

		/// <summary>
		/// Dialogの親となるGameObject
		/// </summary>
		public GameObject Parent { get; }

		/// <summary>
		/// Dialog表示中のモーダルスコープを切り替えるかを保持，指定する。
		/// </summary>
		public bool IsMainModal { get; }

		/// <summary>
		/// Dialogの表示時アニメーションのパターンID
		/// </summary>
		public int AnimationPatternId { get; }

		/// <summary>
		/// Dialogを閉じる動作の実施の可否
		/// </summary>
		public bool CanCloseExternally { get; }

		/// <summary>
		/// Dialogの名前
		/// </summary>
		public string DialogName { get; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parent">Dialogの親となるGameObject</param>
		/// <param name="isMainModal">AsyncNavigator.MainModal状態の制御に用いられる．</param>
		/// <param name="canCloseExternally">Dialog表示中に外部からの閉じる動作が可能か(CloseAsyncの実施の可否)</param>
		/// <param name="dialogName">Dialogの名前</param>
		/// <param name="patternId">Dialogの表示時アニメーションのパターンID</param>
		public DialogCreationOptions(
			GameObject parent = null,
			bool isMainModal = false,
			bool canCloseExternally = true,
			string dialogName = null,
			int patternId = 0)
		{
			// All parameters default, so new DialogCreationOptions() is a page-level modal with no
			// parent or name that can be closed externally and uses pattern 0.
			this.IsMainModal = isMainModal;
			this.Parent = parent;
			this.CanCloseExternally = canCloseExternally;
			this.DialogName = dialogName;
			this.AnimationPatternId = patternId;
		}
    }
}
