/*
 * Controls how one down staircase appears on the map. It holds the stairs object and a floor-hole
 * object that stands in once the stairs are gone. On the bottom floor only, it also holds a
 * crystal created through FieldStairsFactory. SetVisibleState maps each StairsVisibleState to Show
 * or Hide, and Dispose releases the crystal if one was created.
 */
using System;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// ダンジョンの階段（下り）
    /// </summary>
    public class StairsView : IDisposable
    {
        /// <summary>
        /// Starts as IsShowing to match the constructor's layout, so calling
        /// SetVisibleState(IsShowing) right after construction does nothing.
        /// </summary>
        private MapModel.StairsVisibleState _state;
        private GameObject _stairsObject;
        private GameObject _floorObject;
        private FieldStairs _fieldStairsCrystal;

        /// <summary>
        /// 階段（下り）の生成
        /// </summary>
        /// <param name="stairsLoc">階段のロケーション</param>
        /// <param name="isBottomFloor">最下層かどうか</param>
        /// <param name="stairsObject">表示される下り階段オブジェクト</param>
        /// <param name="floorObject">表示される階段によって作成された穴のオブジェクト</param>
        public StairsView(Loc stairsLoc, bool isBottomFloor, GameObject stairsObject, GameObject floorObject)
        {
            _stairsObject = stairsObject;
            _floorObject = floorObject;
            // The hole starts hidden; the stairs object's active state is left as passed in.
            _floorObject.SetActive(false);
            if (isBottomFloor)
            {
                // Other floors get no crystal, which is why every later use checks for null.
                _fieldStairsCrystal = FieldStairsFactory.Create(stairsLoc);
            }
            _state = MapModel.StairsVisibleState.IsShowing;
        }

        public void Dispose()
        {
            if (_fieldStairsCrystal != null)
                _fieldStairsCrystal.Dispose();
        }

        /// <summary>
        /// 見えてる状態の取得・設定
        /// </summary>
        public void SetVisibleState(MapModel.StairsVisibleState value)
        {
            // Repeating the current state returns early, so objects are toggled only on a real
            // change.
            if (_state == value)
            {
                return;
            }
            _state = value;
            switch (value)
            {
                case MapModel.StairsVisibleState.IsShowing:
                    Show(true);
                    break;
                case MapModel.StairsVisibleState.IsHidden:
                    Hide();
                    break;
                // IsCrystalHidden keeps the stairs shown but hides the crystal, while IsShowing
                // shows both.
                case MapModel.StairsVisibleState.IsCrystalHidden:
                    Show(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 階段を表示
        /// </summary>
        private void Show(bool crystalVisible)
        {
            _stairsObject.SetActive(true);
            _floorObject.SetActive(false);
            if (_fieldStairsCrystal != null)
            {
                _fieldStairsCrystal.Visible = crystalVisible;
            }
        }

        /// <summary>
        /// 階段を消失（マップの穴で表現）
        /// </summary>
        private void Hide()
        {
            // The stairs object is swapped for the hole, and the crystal is hidden too.
            _stairsObject.SetActive(false);
            _floorObject.SetActive(true);
            if (_fieldStairsCrystal != null)
            {
                _fieldStairsCrystal.Visible = false;
            }
        }
    }
}
