/*
 * Turns gamepad buttons and the stick into Rx streams and wires them to uGUI buttons and toggles,
 * so a pad press acts like a tap. Each frame Update raises down and up events on one subject per
 * Unity button name and feeds the stick axes into four Cursor objects that emit with key repeat.
 * The binding methods subscribe callbacks, gate them through IsButtonClickable, and add the
 * subscriptions to a caller-owned CompositeDisposable. Start creates the subjects, so it must run
 * before anything subscribes to ButtonDowns or ButtonUps.
 */
using WelneLio;
using WelneLio.UI.Controls;

using BrateVo.DotRike.UI;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using UniRx;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Object = UnityEngine.Object;

namespace BrateVo.DotRike {
    public class GamePadController : MonoBehaviour {
        /// <summary>
        /// Values 0 to 9 index _buttonNames and the subject arrays; the cursor keys start at 100
        /// and are served by the Cursor fields instead. The action names are aliases sharing a
        /// value, so for example InGameAttack and Ok are both A and map to Fire1.
        /// </summary>
        public enum ButtonType : int {
            A = 0,
            B,
            X,
            Y,
            LB,
            RB,
            Back,
            Start,
            LS,
            RS,

            // カーソルキー
            Up = 100,
            Right,
            Down,
            Left,

            InGameItem = X,
            InGameStep = LS,
            InGameMap = Back,
            InGameAttack = A,
            InGameCrystal = RS,
            InGameMenu = Start,
            InGameShoot = LB,
            InGameDash = B,
            InGameSkew = RB,
            InGameTurn = Y,
            Cancel = B,
            Ok = A,

            DramaAllSkip = Start,
            Sort = X,
        }

        /// <summary>
        /// Sampled once in Start; Update uses it to choose between pad polling and touch handling,
        /// while ShowIcon checks IsConnected live.
        /// </summary>
        private bool _isConnected;

        static readonly string[] _buttonNames = new[] {
            "Fire1", // A
            "Fire2", // B
            "Fire3", // X
            "Fire4", // Y
            "Fire5", // Left Bumper
            "Fire6", // Right Bumper
            "Fire7", // Back
            "Fire8", // Start
            "Fire9", // Left Stick
            "Fire10", // Right Stick
            "Fire11",
            "Fire12",
        };

        /// <summary>
        /// One subject per entry in _buttonNames, filled in Start; ButtonDowns and ButtonUps expose
        /// these arrays as observables.
        /// </summary>
        Subject<Null>[] _buttonDowns = new Subject<Null>[_buttonNames.Length];
        Subject<Null>[] _buttonUps = new Subject<Null>[_buttonNames.Length];
        public static string GetButtonName(ButtonType btnNo) {
            return _buttonNames[(int)btnNo];
        }

        public Cursor Up = new Cursor();
        public Cursor Right = new Cursor();
        public Cursor Down = new Cursor();
        public Cursor Left = new Cursor();

        public IObservable<Null>[] ButtonDowns { get { return _buttonDowns; } }
        public IObservable<Null>[] ButtonUps { get { return _buttonUps; } }

        /// <summary> 仮想のゲームパッドサポートで実際にゲームパッドが接続されているなら true を返す。 </summary>
        public static bool IsConnected {
            get {
                var names = Input.GetJoystickNames();

                // Only the first reported name is checked; an empty list or an empty first name
                // counts as not connected.
                return names.Length > 0 && !string.IsNullOrEmpty(names[0]);
            }
        }

        void Start() {
            for (int i = 0; i < _buttonDowns.Length; ++i) {
                _buttonDowns[i] = new Subject<Null>();
                _buttonUps[i] = new Subject<Null>();
            }

            _isConnected = IsConnected;
        }

        /// <summary>
        /// Stick deflection needed before a direction counts, applied per axis in Update and to the
        /// stick magnitude in TryGetAxis.
        /// </summary>
        static readonly float _threshold = 0.3f;

        void Update() {
            if (_isConnected) {
                for (int i = 0; i < _buttonNames.Length; ++i) {
                    if (Input.GetButtonDown(_buttonNames[i])) {
                        _buttonDowns[i].OnNext(null);
                    }
                    if (Input.GetButtonUp(_buttonNames[i])) {
                        _buttonUps[i].OnNext(null);
                    }
                }

                // Raw axis values give each Cursor a held or not-held flag per frame; e.g. v =
                // -0.5 holds Down and releases Up, while |v| below 0.3 releases both.
                float v = Input.GetAxisRaw("Vertical");
                Down.Update(v <= -_threshold);
                Up.Update(v >= _threshold);
                float h = Input.GetAxisRaw("Horizontal");
                Left.Update(h <= -_threshold);
                Right.Update(h >= _threshold);
            }
            else {
                // Without a pad, lifting the first touch clears the EventSystem selection so a
                // tapped control does not stay selected.
                if (Input.touchCount > 0) {
                    var touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Ended) {
                        EventSystem.current.SetSelectedGameObject(null);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the stick as one of eight directions when btn is clickable and the stick is past
        /// the threshold. Atan2 gives -180 to 180 degrees, and adding 180 + 22.5 shifts this to
        /// 22.5–382.5 so each 45-degree sector starts on a boundary. Example: stick right gives 0 +
        /// 202.5, below 225, so E; stick up gives 292.5, so N; stick left gives about 22.5 or
        /// 382.5, W either way.
        /// </summary>
        public static bool TryGetAxis(Button btn, out Dir dir) {
            dir = default(Dir);
            if (!IsButtonClickable(btn)) {
                return false;
            }
            float v = Input.GetAxis("Vertical");
            float h = Input.GetAxis("Horizontal");
            float m = new Vector2(h, v).magnitude;
            if (m > _threshold) {
                float d = Mathf.Atan2(v, h) * Mathf.Rad2Deg + 180 + 22.5f; // 45度のスイッチを正面から
                if (d < 45) {
                    dir = Dir.W;
                }
                else if (d < 90) {
                    dir = Dir.SW;
                }
                else if (d < 135) {
                    dir = Dir.S;
                }
                else if (d < 180) {
                    dir = Dir.SE;
                }
                else if (d < 225) {
                    dir = Dir.E;
                }
                else if (d < 270) {
                    dir = Dir.NE;
                }
                else if (d < 315) {
                    dir = Dir.N;
                }
                else if (d < 360) {
                    dir = Dir.NW;
                }
                else {
                    dir = Dir.W;
                }

                // While RB is held only diagonals succeed; a straight direction then returns false
                // with dir still set.
                if (Input.GetButton(GetButtonName(ButtonType.RB))) {
                    if (dir == Dir.SW || dir == Dir.SE || dir == Dir.NE || dir == Dir.NW) {
                        return true;
                    }
                }
                else {
                    return true;
                }
            }
            return false;
        }

        public void ClickButtonDown(ButtonType btnNo, CommonButton btn, CompositeDisposable disposable, Action onNext, bool ignoreLayout = true) {
            ClickButtonDown(btnNo, btn, disposable, onNext, true, ignoreLayout);
        }

        public void ClickButtonDown(ButtonType btnNo, CommonButton btn, CompositeDisposable disposable, Action onNext, bool isShowButtonIcon, bool ignoreLayout = true) {
            // Both a UI click and the pad button call onNext, so the action fires from either
            // input; only the pad path is gated by IsButtonClickable.
            disposable.Add(btn.Click.Subscribe(_ => onNext()));
            disposable.Add(ButtonDownInternal(btnNo, () => btn.UIButton, onNext));
            if (isShowButtonIcon && btn != null) {
                ShowIcon(btnNo, btn.gameObject, ignoreLayout);
            }
        }

        public void ClickButtonDown(ButtonType btnNo, Button btn, CompositeDisposable disposable, Action onNext) {
            ClickButtonDown(btnNo, btn, disposable, onNext, true);
        }

        public void ClickButtonDown(ButtonType btnNo, Button btn, CompositeDisposable disposable, Action onNext, bool isShowButtonIcon) {
            disposable.Add(btn.OnClickAsObservable().Subscribe(_ => onNext()));
            disposable.Add(ButtonDownInternal(btnNo, () => btn, onNext));
            if (isShowButtonIcon && btn != null) {
                ShowIcon(btnNo, btn.gameObject, true);
            }
        }

        public void ClickButtonUp(ButtonType btnNo, Button btn, CompositeDisposable disposable, Action<bool> onNext) {
            // A UI click reports true and a pad release over a clickable button reports false,
            // letting the caller tell the two sources apart.
            disposable.Add(btn.OnClickAsObservable().Subscribe(_ => onNext(true)));
            disposable.Add(ButtonUps[(int)btnNo].Subscribe(_ => {
                if (IsButtonClickable(btn)) {
                    onNext(false);
                }
            }));
        }

        public void ButtonDown(ButtonType btnNo, CommonButton btn, CompositeDisposable disposable, Action onNext, bool isShowButtonIcon) {
            disposable.Add(ButtonDown(btnNo, btn.UIButton, onNext));
            if (isShowButtonIcon) {
                ShowIcon(btnNo, btn.gameObject, true);
            }
        }

        public IDisposable ButtonDown(ButtonType btnNo, Button btn, Action onNext) {
            return ButtonDownInternal(btnNo, () => btn, onNext);
        }

        public IDisposable ButtonDown(ButtonType btnNo, Func<Selectable> getBtn, Action onNext) {
            return ButtonDownInternal(btnNo, getBtn, onNext);
        }

        /// <summary>
        /// Cursor directions subscribe to the matching Cursor.On stream, which repeats while held,
        /// and every other value indexes ButtonDowns. The control is fetched through getBtn on each
        /// press, so it can change after subscribing; a null control always passes.
        /// </summary>
        IDisposable ButtonDownInternal(ButtonType btnNo, Func<Selectable> getBtn, Action onNext) {
            var onButtonDown = new Action(() => {
                if (IsButtonClickable(getBtn())) {
                    onNext();
                }
            });
            switch (btnNo) {
                case ButtonType.Up: return Up.On.Subscribe(_ => onButtonDown());
                case ButtonType.Right: return Right.On.Subscribe(_ => onButtonDown());
                case ButtonType.Down: return Down.On.Subscribe(_ => onButtonDown());
                case ButtonType.Left: return Left.On.Subscribe(_ => onButtonDown());
            }
            return ButtonDowns[(int)btnNo].Subscribe(_ => onButtonDown());
        }

        public IDisposable ButtonUp(ButtonType btnNo, CommonButton btn, Action onNext) {
            return ButtonUp(btnNo, btn.UIButton, onNext);
        }

        public IDisposable ButtonUp(ButtonType btnNo, Button btn, Action onNext) {
            return ButtonUps[(int)btnNo].Subscribe(_ => {
                if (IsButtonClickable(btn)) {
                    onNext();
                }
            });
        }

        /// <summary>
        /// onPress gets true on a UI press or a clickable pad press, and false on UI release or any
        /// pad release; the pad release is not gated by clickability.
        /// </summary>
        public void PressButtonPress(ButtonType btnNo, Button btn, CompositeDisposable disposable, Action<bool> onPress) {
            disposable.Add(btn.OnPressAsObservable().Subscribe(val => onPress(val)));
            disposable.Add(ButtonDownInternal(btnNo, () => btn, () => onPress(true)));
            disposable.Add(ButtonUps[(int)btnNo].Subscribe(_ => onPress(false)));
        }

        public void ButtonPress(ButtonType btnNo, CompositeDisposable disposable, Action<bool> onPress) {
            // Returning null makes IsButtonClickable pass, so this press is never blocked by the
            // UI.
            disposable.Add(ButtonDownInternal(btnNo, () => null, () => onPress(true)));
            disposable.Add(ButtonUps[(int)btnNo].Subscribe(_ => onPress(false)));
        }

        /// <summary>
        /// Polls the held state instead of subscribing; when held over a clickable button, the
        /// button is also selected so the EventSystem highlights it.
        /// </summary>
        public static bool ButtonPressed(ButtonType btnNo, Button btn) {
            var result = Input.GetButton(GetButtonName(btnNo)) && IsButtonClickable(btn);
            if (result && btn != null) {
                btn.Select();
            }
            return result;
        }

        public static bool ButtonPressed(ButtonType btnNo) {
            return Input.GetButton(GetButtonName(btnNo));
        }

        public void ToggleChangedButtonDown(ButtonType btnNo, CommonToggle toggle, CompositeDisposable disposable, Action<bool> onNext) {
            disposable.Add(toggle.IsOnChanged.Subscribe(onNext));
            // The pad only turns the toggle on, never off; the change reaches onNext through
            // IsOnChanged just as a tap would.
            disposable.Add(ButtonDownInternal(btnNo, () => toggle.UIToggle, () => toggle.IsOn = true));
            ShowIcon(btnNo, toggle.gameObject, true);
        }

        /// <summary>
        /// Does nothing without a connected pad; otherwise instantiates the guide prefab as a child
        /// of parent, shows the image for btnNo and offsets it by (-2, 6) from its anchor.
        /// </summary>
        public void ShowIcon(ButtonType btnNo, GameObject parent, bool ignoreLayout = true) {
            if (!IsConnected) {
                return;
            }

            var guide = InGame.UnityUtils.CreateUIView("Prefabs/UI/GamePadGuide", parent);
            var view = guide.GetComponent<GamePadGuideView>();
            view.SetButtonImage(btnNo, ignoreLayout);
            view.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2, 6);
        }

        /// <summary>
        /// ボタンの場所にタッチイベントが発生した場合にtrue
        /// </summary>
        static bool IsButtonClickable(Selectable btn) {
            if (btn == null) {
                return true;
            }

            // Centre of the control in world space: corners[0] is bottom-left and corners[2]
            // top-right, so py is minus the height and corners[0].y - py * 0.5 is the vertical
            // middle.
            var rect = btn.gameObject.GetComponent<RectTransform>();
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            var px = corners[2].x - corners[0].x;
            var py = corners[0].y - corners[2].y;
            var center = new Vector2(corners[0].x + px * 0.5f, corners[0].y - py * 0.5f);
            // The centre is projected through the main camera and raycast against the UI; only the
            // topmost hit counts, so a control covered by another element fails.
            var screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, center);

            var e = new PointerEventData(EventSystem.current);
            e.position = screenPoint;
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(e, hits);
            if (hits.Count == 0) {
                return false;
            }
            var hitGo = hits[0].gameObject;

            if (hitGo == btn.gameObject) {
                return true;
            }
            else if (btn.GetComponentsInChildren<Transform>().Any(x => x.gameObject == hitGo)) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Turns a per-frame held flag into press events with key repeat. It fires on the first held
    /// frame, again once held longer than 0.5 s, then each time more than 0.1 s passes; releasing
    /// resets it. At a steady 60 fps the second event comes about 0.52 s after the first, and later
    /// ones every six or seven frames.
    /// </summary>
    public class Cursor {
        Subject<Null> _on = new Subject<Null>();
        /// <summary>
        /// Seconds since the last event while held; null means released, so the next press fires at
        /// once.
        /// </summary>
        float? _onSec;
        float _repeatSec = DefaultFirstRepeatSec;
        const float DefaultFirstRepeatSec = 0.5F;
        const float DefaultRepeatSec = .1f;

        public IObservable<Null> On { get { return _on; } }

        public void Update(bool pressed) {
            if (pressed) {
                if (_onSec == null) {
                    _on.OnNext(null);
                    _onSec = 0;
                    _repeatSec = DefaultFirstRepeatSec;
                }
                else if (_onSec.Value > _repeatSec) {
                    _on.OnNext(null);
                    _onSec = 0;
                    _repeatSec = DefaultRepeatSec;
                }
                // Elapsed time is added after the checks, so the frame that fires also counts its
                // delta toward the next repeat.
                _onSec = _onSec + Time.deltaTime;
            }
            else {
                _onSec = null;
            }
        }
    }
}
