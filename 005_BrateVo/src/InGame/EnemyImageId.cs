namespace InGame
{
    /// <summary>
    /// Enemy image numbers; the gaps are deliberate, so each value must stay as it is rather than
    /// being renumbered. Several names differ from their Japanese summaries, and the number is what
    /// counts.
    /// </summary>
    public static class EnemyImageId
    {
        /// <summary>
        /// スライム
        /// </summary>
        public const int Slime = 1;

        /// <summary>
        ///サキュバス
        /// </summary>
        public const int Succubus = 2;

        /// <summary>
        /// フェアリー
        /// </summary>
        public const int Fairy = 3;

        /// <summary>
        /// ポイズンスライム
        /// </summary>
        public const int PoisonSlime = 5;

        /// <summary>
        /// レッドスライム
        /// </summary>
        public const int RedSlime = 10;

        /// <summary>
        /// メタルスライム
        /// </summary>
        public const int MetalSlime = 11;

        /// <summary>
        /// ボマー
        /// </summary>
        public const int Bomber = 15;

        /// <summary>
        /// デビル
        /// </summary>
        public const int Devil = 18;

        /// <summary>
        /// デビルドラゴン
        /// </summary>
        public const int DevilDragon = 19;

        /// <summary>
        /// クイーンスライム
        /// </summary>
        public const int QueenSlime = 26;

        /// <summary>
        /// ダークドラゴン
        /// </summary>
        public const int DarkDragon = 28;

        /// <summary>
        /// フェアリープリンセス
        /// </summary>
        public const int FairyPrincess = 31;

        /// <summary>
        /// ロードベア
        /// </summary>
        public const int RoadBear = 32;

        /// <summary>
        /// ボマー２
        /// </summary>
        public const int Bomber2 = 34;

        /// <summary>
        /// サキュバスクイーン
        /// </summary>
        public const int SuccubusQueen = 35;

        /// <summary>
        /// メタルキングスライム
        /// </summary>
        public const int MetalKingSlime = 40;

        /// <summary>
        /// ゴースト
        /// </summary>
        public const int Ghost = 42;

        /// <summary>
        /// ゴースト２
        /// </summary>
        public const int Ghost2 = 43;

        /// <summary>
        /// ガーディアン
        /// </summary>
        public const int Guardian = 46;

        /// <summary>
        /// ヒーラー
        /// </summary>
        public const int Healer = 47;

        /// <summary>
        /// ヒーラー２
        /// </summary>
        public const int Healer2 = 48;

        /// <summary>
        /// ブロッカー
        /// </summary>
        public const int Blocker = 51;

        /// <summary>
        /// 魔女見習い
        /// </summary>
        public const int QueenChild = 57;

        /// <summary>
        /// 生まれたての死神
        /// </summary>
        public const int GeneralKnight = 58;

        /// <summary>
        /// キングスライム
        /// </summary>
        public const int KingSlime = 69;

        /// <summary>
        /// マザースライム
        /// </summary>
        public const int MotherSlime = 71;

        /// <summary>
        /// ピンクスライム
        /// </summary>
        public const int PinkSlime = 72;

        /// <summary>
        /// ラスボスのタヌキ
        /// </summary>
        public const int RaccoonLastBoss = 73;

        /// <summary>
        /// ラスボスのタヌキ（別の姿）
        /// </summary>
        public const int RaccoonLastBossAnother = 74;
    }
}
