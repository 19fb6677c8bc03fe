/*
 * Enemy behaviour strategies numbered 0 to 18, then alias names equal to those values, then four
 * more strategies starting at 100.
 */
namespace BrateVo.DotRike
{
    public enum StrategyType
    {
        Normal = 0,
        ArrowAttack = 1,
        Runaway = 2,
        MoveRandom = 3,
        RunawayDoubleSpeed = 4,
        Sleep = 5,
        Blast = 6,
        Division = 7,
        DevilOrDevilDragon = 8,
        Npc = 9,
        DivisionByPhysicalDamage = 10,
        Blocker = 11,
        BossKnight = 12,
        SwordSlimeOriginal = 13,
        SwordSlimeClone = 14,
        NaiveRunaway = 15,
        NormalButCannotDirectAttack = 16,
        BreadPursuer = 17,
        DivisionByPhysicalDamageCrown = 18,

        // Names the dungeon's enemy logic uses for the strategies above.
        ShootArrowAttacker = ArrowAttack,
        Escape = Runaway,
        RandomMove = MoveRandom,
        RunawaySkillMove = RunawayDoubleSpeed,
        Bakuhatu = Blast,
        EnemyBlastBomb = Blast,
        EnemyMitosisTeleport = Division,
        Boss = DevilOrDevilDragon,
        MoveNeighborOnly = Npc,
        EnemyQuaDivision = DivisionByPhysicalDamage,
        BossMove2 = DivisionByPhysicalDamageCrown,
        /// <summary>
        /// BossMove2 and CrownSlime both equal DivisionByPhysicalDamageCrown (18), and Bakuhatu and
        /// EnemyBlastBomb both equal Blast (6), so each pair is one strategy.
        /// </summary>
        CrownSlime = DivisionByPhysicalDamageCrown,

        // Strategies that only the dungeon's logic names.
        QueenSlime = 100,
        KeepAttackerPositionForever = 101,
        BullMitosisTeleport = 102,
        BullMitosisTeleport2 = 103,
    }
}
