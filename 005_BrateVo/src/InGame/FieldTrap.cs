/*
 * Wraps a trap's rules object together with its map location, discovery flag and on-screen SSTrap
 * animation. The type flags and text simply forward to Trap, while discovery drives visibility.
 * OnDiscovered marks the trap found and reveals it unless the player is blind, ResetVisible
 * re-syncs the display to the discovery flag, and ResetDiscovered hides it again. Only the master
 * Id, location and discovery flag go out as resume data, and FieldTrapFactory rebuilds the object
 * from them. The instance owns the SSTrap given to it and releases it in Dispose.
 */
using System;
using BrateVo.DotRike;
using UnityEngine;
using InGame.FloorBuilder;

namespace InGame
{
    /// <summary>
    /// フィールド上のトラップ
    /// </summary>
    public class FieldTrap : IDisposable, ILocatable
    {
        /// <summary>
        /// 配置座標
        /// </summary>
        public Loc Loc { get; private set; }

        /// <summary>
        /// Deploy されてるトラップ本体
        /// </summary>
        public Trap Trap { get; private set; }

        /// <summary>
        /// トラップ名
        /// </summary>
        public string Name { get { return Trap.Name; } }

        /// <summary>
        /// トラップ説明文
        /// </summary>
        public string Desc { get { return Trap.Desc; } }

        /// <summary>
        /// とげ？
        /// </summary>
        public bool IsSpike { get { return Trap.IsSpike; } }

        /// <summary>
        /// 地雷？
        /// </summary>
        public bool IsMine { get { return Trap.IsMine; } }

        /// <summary>
        /// 落とし穴？
        /// </summary>
        public bool IsPit { get { return Trap.IsPit; } }

        /// <summary>
        /// 警報？
        /// </summary>
        public bool IsAlerm { get { return Trap.IsAlerm; } }

        /// <summary>
        /// 睡眠？
        /// </summary>
        public bool IsDeepSleep { get { return Trap.IsDeepSleep; } }

        /// <summary>
        /// 空腹？
        /// </summary>
        public bool IsHunger { get { return Trap.IsHunger; } }

        /// <summary>
        /// 錆？
        /// </summary>
        public bool IsRust { get { return Trap.IsRust; } }

        /// <summary>
        /// カビ？
        /// </summary>
        public bool IsMold { get { return Trap.IsMold; } }

        /// <summary>
        /// 盲目？
        /// </summary>
        public bool IsBlindness { get { return Trap.IsBlindness; } }

        /// <summary>
        /// 影縛り？
        /// </summary>
        public bool IsShadowbind { get { return Trap.IsShadowbind; } }

        /// <summary>
        /// 未使用
        /// </summary>
        public bool IsQuad { get { return false; } }

        /// <summary>
        /// 発見したかどうか
        /// </summary>
        public bool IsDiscovered { get; private set; }

        /// <summary>
        /// 最後に発動したターン
        /// </summary>
        public int? LastFiredTurn { get; set; }

        /// <summary>
        /// SSTrap
        /// </summary>
        private SSTrap _ssTrap;

        /// <summary>
        /// 見えるかどうか
        /// </summary>
        public bool Visible
        {
            get { return _ssTrap.Visible; }
            set
            {
                // Returns early when the value is unchanged, so setting the same visibility twice
                // never restarts or stops the animation.
                if (_ssTrap.Visible != value)
                {
                    _ssTrap.Visible = value;

                    if (_ssTrap.Visible)
                    {
                        // 見えるように変更
                        if (IsSpike || IsPit)
                        {
                            // Spike and pit traps are shown in their Off animation; every other
                            // trap type is shown playing its On animation.
                            _ssTrap.PlayOff();
                        }
                        else
                        {
                            _ssTrap.PlayOn();
                        }
                    }
                    else
                    {
                        // 見えないように変更
                        _ssTrap.Stop();
                    }
                }
            }
        }

        public FieldTrap(Trap trap, Loc loc, SSTrap ssTrap)
        {
            Trap = trap;
            Loc = loc;
            _ssTrap = ssTrap;
        }

        /// <summary>
        /// 復帰データにトラップ情報を出力します
        /// </summary>
        public TrapInterruptionData ToInterruptionData()
        {
            // Records whether the trap was discovered, so a trap rebuilt from this data can be
            // revealed again.
            return new TrapInterruptionData(0,0, false)
            {
                TrapId = Trap.MasterId,
                Loc = Loc.ToInterruptionData(),
                IsDiscovered = IsDiscovered,
            };
        }

        public void Dispose()
        {
            // Releases the SSTrap given to the constructor, which this object owns.
            _ssTrap.Dispose();
        }

        /// <summary>
        /// 探知したとき
        /// </summary>
        public void OnDiscovered(bool isPlayerBlind)
        {
            IsDiscovered = true;
            // Discovery is recorded even for a blind player, so a later ResetVisible call will
            // still show the trap.
            if (isPlayerBlind == false)
            {
                Visible = true;
            }
        }

        /// <summary>
        /// DisCover状態をリセットする
        /// </summary>
        public void ResetDiscovered()
        {
            IsDiscovered = false;
            // Goes through the Visible setter, so a trap that is currently shown has its animation
            // stopped.
            Visible = false;
        }

        /// <summary>
        /// Visible状態をリセットする
        /// </summary>
        public void ResetVisible()
        {
            // Example: a trap discovered while the player was blind stays hidden; calling this
            // sets Visible to true and starts its animation.
            Visible = IsDiscovered;
        }

        /// <summary>
        /// Drives the SSTrap animation directly, without changing Visible or the discovery flag.
        /// </summary>
        public void PlayOn()
        {
            _ssTrap.PlayOn();
        }

        public void PlayOff()
        {
            _ssTrap.PlayOff();
        }
    }
}
