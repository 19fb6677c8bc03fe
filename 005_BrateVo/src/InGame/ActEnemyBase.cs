namespace InGame
{
	/// <summary>
	/// 敵のアクション
	/// </summary>
	public abstract class ActEnemyBase : Act
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="enemy">行動するキャラクター</param>
		public ActEnemyBase(
			Enemy enemy)
			: base(enemy)
		{
			// Enemy holds the same object passed to the base as the actor.
			Enemy = enemy;
		}

		/// <summary> 敵 </summary>
		public Enemy Enemy { get; private set; }

		/// <summary> 中断時にこのインスタンスを保存するかどうか </summary>
		public override bool ShouldSaveInterruptionData
		{
			// Every enemy action is saved when the game is interrupted.
			get { return true; }
		}
	}
}
