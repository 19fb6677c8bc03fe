/*
 * Shows a character rendered to a texture through a RawImage, dressed in the equipment from a
 * RenderCharacterViewModel. StartInternal first looks up the parent transform, then subscribes to
 * model events, then assigns the render texture. Each binding rebuilds the character and starts
 * its initial animation state. Equipment changes arrive as property-change events and are applied
 * one frame later by coroutines. In the Move state a coroutine loops, choosing among walk, attack,
 * eat and sleep at random. The character is disposed on destroy, or when HideCharacter is called.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike
{
    [DataContextType(typeof(RenderCharacterViewModel))]
    public class RenderCharacterView : CommonView, IDataContextType
    {
        #region constant data

        /// <summary>
        /// Rolls are rnd.Next(RND_RANGE), which gives 0 to 99. The test "&lt; RND_ID" therefore
        /// succeeds about 20% of the time (attack), and "&lt; RND_ROT" about 40% of the time (flip
        /// walking direction).
        /// </summary>
        private const int RND_RANGE = 100;              // ランダム値の範囲
        private const int RND_ID = 20;                  // 戦闘の発生する閾値
        private const int RND_ROT = 40;                 // 回転する閾値
        /// <summary>
        /// These are compared against the loop counter in MovePlayerIterator. At 10 iterations the
        /// character eats, and at 20 it sleeps and the loop ends.
        /// </summary>
        private const int MAX_MOVE       = 10;          // 歩く回数
        private const int MAX_SLEEP      = 20;          // 寝る回数

        #endregion


        #region private fields

        [SerializeField]
        private RawImage _characterRenderRawImage;
        /// <summary>
        /// This transform is both the parent of the created character and the source of its
        /// position.
        /// </summary>
        private Transform _spriteStudioView;

        //HomePlayer
        private InGame.SSCharacter _character;
        #endregion

        #region ctor, Type, ViewModel

        public RenderCharacterView() { }  // コンストラクタ

        Type IDataContextType.DataContextType { get { return typeof(RenderCharacterViewModel); } }

        public RenderCharacterViewModel ViewModel
        {
            get { return (RenderCharacterViewModel)DataContext; }
        }

        #endregion

        #region Start, Dispose

        private void OnStart()
        {
            // A new context rebuilds the character and then applies all three equipment slots.
            DataContextChanged.Subscribe(dc =>
                {
                    if (ViewModel == null) return;

                    SetBindingThis(ViewModel);
                    SetEquipedWeapon(ViewModel == null ? null : ViewModel.EquipedWeapon);
                    SetEquipedShield(ViewModel == null ? null : ViewModel.EquipedShield);
                    SetEquipedHeadgear(ViewModel == null ? null : ViewModel.EquipedHeadgear);
                });
            // Only the three equipment names trigger updates. Their strings match the
            // PropertyChangedEventArgs names declared in RenderCharacterViewModel.
            SourcePropertyChangedEvent.Subscribe(value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        case "EquipedWeapon":
                            {
                                SetEquipedWeapon(ViewModel == null ? null : ViewModel.EquipedWeapon);
                            }
                            break;
                        case "EquipedShield":
                            {
                                SetEquipedShield(ViewModel == null ? null : ViewModel.EquipedShield);
                            }
                            break;
                        case "EquipedHeadgear":
                            {
                                SetEquipedHeadgear(ViewModel == null ? null : ViewModel.EquipedHeadgear);
                            }
                            break;
                        case "CharacterImageId":
                            {
                            }
                            break;
                        case "CharacterState":
                            {
                            }
                            break;
                    }
                });


            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetEquipedWeapon(ViewModel == null ? null : ViewModel.EquipedWeapon);
                SetEquipedShield(ViewModel == null ? null : ViewModel.EquipedShield);
                SetEquipedHeadgear(ViewModel == null ? null : ViewModel.EquipedHeadgear);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            // OnStart runs after _spriteStudioView is fetched, so a view model that is already set
            // binds with a valid parent.
            _spriteStudioView = this.GetDataBagValue<Transform>("SpriteStudioRenderTextureCameraView");
            OnStart();
            // This is assigned after OnStart returns. The delayed check in SetBindingThis runs
            // later, so on the first binding it already sees this texture.
            var tex = Resources.Load<Texture>("RenderTexture/SSCharacter");
            _characterRenderRawImage.texture = tex;
        }

        private void SetBindingThis(RenderCharacterViewModel value)
        {
            // A new character is created on each binding. The previous one is disposed first.
            if (_character != null)
            {
                _character.Visible = false;
                _character.Dispose();
            }
            // The character is created as the home player type, with the model's image id, under
            // _spriteStudioView.
            _character = InGame.SSCharacter.Create(InGame.CharacterType.HomePlayer, value.CharacterImageId, _spriteStudioView);
            _character.UpdatePosition(_spriteStudioView.position);
            _character.UpdateScale(Vector3.one);
            SetCharacterState(value);
#pragma warning disable 4014
            // After a 0.01 delay the RawImage is activated, but only if a texture has been
            // assigned.
            this.Delay(0.01f)
                .OnSuccess(()=>
                    {if (_characterRenderRawImage.texture != null) _characterRenderRawImage.gameObject.SetActive(true);});
#pragma warning restore 4014
        }

        private void SetCharacterState(RenderCharacterViewModel value)
        {
            // CharacterState is read once per binding. None leaves the default pose. Joy plays a
            // single animation. Die and Move start coroutines on this GameObject that are not
            // awaited.
            switch (value.CharacterState)
            {
                case RenderCharacterViewModel.InitialRenderCharacterState.None:
                    break;
                case RenderCharacterViewModel.InitialRenderCharacterState.Joy:
                    _character.PlayJoy1();
                    break;
                case RenderCharacterViewModel.InitialRenderCharacterState.Die:
                    // 死亡アニメ終了まで待つ
#pragma warning disable 4014
                    DieIterator()
                        .StartCoroutine(gameObject)
                        .FireAndForget();
#pragma warning restore 4014
                    break;
                case RenderCharacterViewModel.InitialRenderCharacterState.Move:
#pragma warning disable 4014
                    MovePlayerIterator()
                        .StartCoroutine(gameObject)
                        .FireAndForget();
#pragma warning restore 4014
                    break;
            }
        }

        private void SetEquipedWeapon(ItemMaster value)
        {
            // The coroutine runs on this GameObject, so it stops when the GameObject is destroyed.
            SetEquipedWeaponIterator(value)
                .StartCoroutine(gameObject)
                .FireAndForget();
        }

        private void SetEquipedShield(ItemMaster value)
        {
            SetEquipedShieldIterator(value)
                .StartCoroutine(gameObject)
                .FireAndForget();
        }

        private void SetEquipedHeadgear(ItemMaster value)
        {
            SetEquipedHeadgearIterator(value)
                .StartCoroutine(gameObject)
                .FireAndForget();
        }

        private IEnumerator SetEquipedWeaponIterator(ItemMaster value)
        {
            // レンダーテクスチャ裏で画像がスワップしてしまうのを避ける為に次のフレームに移管
            yield return null;

            // A null ItemMaster removes the weapon. Otherwise the weapon is equipped by the
            // master's ImageId.
            if (value == null)
            {
                _character.RemoveWeapon();
            }
            else
            {
                _character.EquipWeapon(value.ImageId);
            }
        }

        private IEnumerator SetEquipedShieldIterator(ItemMaster value)
        {
            // Waits one frame for the same reason as the weapon coroutine.
            yield return null;

            if (value == null)
            {
                _character.RemoveShield();
            }
            else
            {
                _character.EquipShield(value.ImageId);
            }
        }

        private IEnumerator SetEquipedHeadgearIterator(ItemMaster value)
        {
            // Waits one frame for the same reason as the weapon coroutine.
            yield return null;

            if (value == null)
            {
                _character.RemoveHeadgear();
            }
            else
            {
                _character.EquipHeadgear(value.ImageId);
            }
        }

        private IEnumerator MovePlayerIterator()
        {
            // Waits 3000 before the first step. The later waits use the same unit: rnd.Next(3)
            // gives 0 to 2, so each wait is 1000, 2000 or 3000.
            yield return this.Delay(3000);

            var rnd = new System.Random();

            // Starts with no direction. After an eat it is reset to this value.
            Dir dir = Dir.INVALID;

            // 向きを変える方向
            bool rot = rnd.Next(RND_RANGE) < 50 ? true : false;
            // ループ回数
            int loopCount = 0;

            // Each iteration ends with PlayWalk and loopCount++. The loop therefore runs until the
            // MAX_SLEEP branch, or until the component is destroyed.
            for (;;)
            {
                // 1~3秒待つ
                yield return this.Delay((rnd.Next(3) + 1) * 1000);

                // Unity's overloaded == makes a destroyed component compare equal to null, so this
                // check stops the loop after the view is torn down.
                if (this == null)
                {
                    // Worldが先にHideされた時用
                    yield break;
                }

                // The checks run in this order. Iteration 10 always eats, whatever the roll, and
                // iteration 20 sleeps and ends. Any other iteration attacks with about a 20%
                // chance and otherwise turns one step.
                if (loopCount == MAX_MOVE)
                {
                    // ループ回数がMAX_MOVEになったら
                    yield return PlayEatIterator().StartCoroutine(gameObject);
                    dir = Dir.INVALID; // 停止
                }
                else if (loopCount == MAX_SLEEP)
                {
                    // ループ回数がMAX_SLEEPになったら
                    _character.PlaySleep();
                    yield break;
                }
                else if (rnd.Next(RND_RANGE) < RND_ID)
                {
                    // 戦闘　IDをRND_IDで設定したのでその範囲
                    yield return PlayAttackIterator(dir).StartCoroutine(gameObject);
                }
                else
                {
                    int d = (int)dir;
                    // The turn direction is kept between iterations and flipped about 40% of the
                    // time. The first direction is chosen 50/50 before the loop.
                    if (rnd.Next(RND_RANGE) < RND_ROT)
                    {
                        rot = !rot; // 歩行方向を逆にする
                    }

                    // 向きを変える
                    d += (rot ? 1 : -1);
                    // Directions 0 to 7 wrap around. For example, d = 7 with rot true gives 8,
                    // which becomes DIR_0, and d = 0 with rot false gives -1, which becomes DIR_7.
                    if (d < 0)
                    {
                        dir = Dir.DIR_7;
                    }
                    else if (d > 7)
                    {
                        dir = Dir.DIR_0;
                    }
                    else
                    {
                        dir = (Dir)d;
                    }
                }

                // 再度Nullチェック
                if (this == null)
                {
                    // Worldが先にHideされた時用
                    yield break;
                }

                // 歩く
                _character.PlayWalk(dir);

                // ループ回数加算
                loopCount++;
            }
        }

        private IEnumerator PlayEatIterator()
        {
            _character.PlayEat();
            // Control returns to the walk loop once the eat animation has finished.
            yield return _character.WaitAnimation();
        }

        private IEnumerator PlayAttackIterator(Dir dir)
        {
            _character.PlayAttack(dir);
            yield return _character.WaitAnimation();
        }

        private IEnumerator DieIterator()
        {
            _character.PlayDie0();
            // Polls once per frame until the first death animation stops, then plays the second
            // one.
            while (_character.IsAnimarionRunning)
                yield return null;
            _character.PlayDie1();
        }

        #endregion


        #region Dispose
        protected override void OnDestroyInternal()
        {
            // The character is disposed before the base teardown runs.
            HideCharacter();
            base.OnDestroyInternal();
        }
        #endregion

        public void HideCharacter()
        {
            // Hides and disposes the character and deactivates the RawImage. This only happens
            // when a character was ever created.
            if (_character != null)
            {
                _character.Visible = false;
                _character.Dispose();
                _characterRenderRawImage.gameObject.SetActive(false);
            }
        }
    }
}
