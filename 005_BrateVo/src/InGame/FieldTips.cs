/*
 * Holds a tips entry placed on the field: its master record and map location. It is built by the
 * floor tips creator and written out as resume data.
 */
using InGame.FloorBuilder;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// フィールドに配置されたTips
    /// </summary>
    public class FieldTips
    {
        /// <summary>
        /// Tipsのマスターデータ
        /// </summary>
        public TipsMaster TipsMaster { get; private set; }

        /// <summary>
        /// 配置座標
        /// </summary>
        public Loc Loc { get; private set; }

        /// <summary>
        /// 復帰データにTips情報を出力します
        /// </summary>
        public TipsInterruptionData ToInterruptionData()
        {
            // Stores only the master Id and the converted location, so the master object itself is
            // not part of the resume data.
            return new TipsInterruptionData(0,0)
            {
                TipsId = this.TipsMaster.Id,
                Loc = this.Loc.ToInterruptionData(),
            };
        }

        public FieldTips(TipsMaster tipsMaster, Loc loc)
        {
            this.TipsMaster = tipsMaster;
            this.Loc = loc;
        }
    }
}
