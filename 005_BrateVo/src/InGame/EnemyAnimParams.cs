namespace InGame
{
    /// <summary>
    /// Frames of an enemy's attack animation at which its hits land: the first, and the second
    /// of a two-hit motion.
    /// </summary>
    public class EnemyAnimParams
    {
        public static readonly EnemyAnimParams Default = new EnemyAnimParams(6, 14);

        public EnemyAnimParams(int attackHitStartFrameNo, int additionalAttackHitStartFrameNo)
        {
            AttackHitStartFrameNo = attackHitStartFrameNo;
            AdditionalAttackHitStartFrameNo = additionalAttackHitStartFrameNo;
        }

        public int AttackHitStartFrameNo { get; private set; }
        public int AdditionalAttackHitStartFrameNo { get; private set; }
    }
}
