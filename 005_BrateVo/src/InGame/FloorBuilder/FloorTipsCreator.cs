using BrateVo.DotRike;
using UnityEngine;

namespace InGame.FloorBuilder
{
    /// <summary>
    /// Tipsデータを生成する
    /// </summary>
    public class FloorTipsCreator
    {
        /// <summary>
        /// マスター参照
        /// </summary>
        private MasterGetter _masterGetter;

        public FloorTipsCreator(MasterGetter masterGetter)
        {
            _masterGetter = masterGetter;
        }

        /// <summary>
        /// Tileのid（0~）に該当するTipsを返します
        /// </summary>
        public FieldTips CreateOrNull(int tipsIdInTiled, Loc loc)
        {
            // Tilemap 上の ID を Master の ID へ変換
            var masterId = HelpIdGetter.ToFixedMapTipsId(tipsIdInTiled);

            // マスター検索
            var tipsMaster = _masterGetter.FindTipsMaster(masterId);

            // An id with no matching master gives null, so the caller must skip placing a tip.
            if (tipsMaster != null)
            {
                return new FieldTips(tipsMaster, loc);
            }

            // 見つからなければnull返す
            return null;
        }
    }
}
