/*
 * Fills the ranch page with wandering enemy sprites, one per tamed gallery entry, and gives each
 * sprite a UI button that follows it. Each character spawns on a random cell of a fixed grid. A
 * coroutine then loops until the character's token is cancelled, and on each pass it randomly
 * walks to a neighbouring cell, idles or plays an attack. Clicking a character cuts its current
 * action short, plays a damage animation and awaits the dialog callback with the enemy id before
 * it resumes. The constructor moves the sprite renderer to the Background sorting layer; Dispose
 * restores the saved layer and disposes every character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Data;
using GeneratedCommon.Tasks;
using BrateVo.Drama.Views.Unity;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.UI;
using WelneLio.Support.Unity;
using WelneLio.Timeline;
using WelneLio.Timeline.Unity;
using WelneLio;
using UniRx;
using UnityEngine;
using NodePosition = BrateVo.DotRike.Pages.Home.NodePosition;

namespace BrateVo.DotRike.Pages.Ranch
{
    public class RanchPageCharacter : IDisposable
    {
        /// <summary>
        /// This offset is passed to NodePosition.ToVector to turn grid cells into unscaled
        /// positions, which are multiplied by _scale before they reach the sprite.
        /// </summary>
        private static readonly Vector2 StartPosition = new Vector2(40, 130.25f);
        /// <summary>
        /// These are the cells characters may stand on. Spawning picks one at random, and
        /// GetNextPositions only moves to adjacent cells found in this table.
        /// </summary>
        private static readonly NodePosition[] nodes = new[]
        {
            new NodePosition(-2, 4, 0),
            new NodePosition(-4, 3, 0),
            new NodePosition(-2, 3, 0),
            new NodePosition(-1, 3, 0),
            new NodePosition(0, 3, 0),
            new NodePosition(-4, 2, 0),
            new NodePosition(-3, 2, 0),
            new NodePosition(-2, 2, 0),
            new NodePosition(-1, 2, 0),
            new NodePosition(0, 2, 0),
            new NodePosition(1, 2, 0),
            new NodePosition(-4, 1, 0),
            new NodePosition(-3, 1, 0),
            new NodePosition(-2, 1, 0),
            new NodePosition(-1, 1, 0),
            new NodePosition(0, 1, 0),
            new NodePosition(1, 1, 0),
            new NodePosition(2, 1, 0),
            new NodePosition(-3, 0, 0),
            new NodePosition(-2, 0, 0),
            new NodePosition(-1, 0, 0),
            new NodePosition(0, 0, 0),
            new NodePosition(1, 0, 0),
            new NodePosition(2, 0, 0),
            new NodePosition(3, 0, 0),
            new NodePosition(-3, -1, 0),
            new NodePosition(-2, -1, 0),
            new NodePosition(-1, -1, 0),
            new NodePosition(0, -1, 0),
            new NodePosition(1, -1, 0),
            new NodePosition(2, -1, 0),
            new NodePosition(3, -1, 0),
            new NodePosition(4, -1, 0),
            new NodePosition(-2, -2, 0),
            new NodePosition(-1, -2, 0),
            new NodePosition(0, -2, 0),
            new NodePosition(1, -2, 0),
            new NodePosition(2, -2, 0),
            new NodePosition(3, -2, 0),
            new NodePosition(4, -2, 0),
            new NodePosition(-1, -3, 0),
            new NodePosition(0, -3, 0),
            new NodePosition(1, -3, 0),
            new NodePosition(2, -3, 0),
            new NodePosition(3, -3, 0),
            new NodePosition(4, -3, 0),
            new NodePosition(1, -4, 0),
            new NodePosition(2, -4, 0),
            new NodePosition(3, -4, 0),
            new NodePosition(4, -4, 0),
            new NodePosition(2, -5, 0),
            new NodePosition(3, -5, 0),
            new NodePosition(2, -6, 0),
            new NodePosition(3, -6, 0),
        };

        /// <summary>
        /// One wandering enemy, holding its sprite, its click button and the token source that
        /// stops its movement coroutine.
        /// </summary>
        private class Character : IDisposable
        {
            private Action _onClick;
            private CancellationTokenSource _cts;
            private EnemyMaster _master;
            private GameObject _uiParent;
            private float _uiScale;

            public InGame.SSCharacter SsCharacter { get; private set; }
            public CommonButton Button { get; private set; }
            public Dir Dir { get; set; }
            public int EnemyId => _master.Id;
            public CancellationToken Ct => _cts.Token;

            private System.Reactive.Disposables.CompositeDisposable _disposables =
                new System.Reactive.Disposables.CompositeDisposable();

            public Character(EnemyMaster master, Transform spriteStudioView, GameObject uiParent, float uiScale, CancellationToken ct)
            {
                _master = master;
                _uiParent = uiParent;
                _uiScale = uiScale;
                // Dispose cancels this source, and Ct is the token MoveCharacterIterator loops on,
                // so disposing a character ends its wandering.
                _cts = ct.ToCancellationTokenSourceOneWay();
                SsCharacter = InGame.SSCharacter.Create(InGame.CharacterType.HomeEnemy, _master.ImageId, spriteStudioView);
                CreateButton();
            }

            public void UpdatePosition(Vector3 pos)
            {
                // z is set from y plus 1000, so depth follows vertical position: a character lower
                // on screen gets a smaller z than one above it.
                pos.z = pos.y + 1000;
                SsCharacter.UpdatePosition(pos);
                if (Button != null)
                {
                    // _uiScale is 1/_scale, so the sprite position is scaled back by the same
                    // factor the caller applied to pos before the button is placed in the UI
                    // parent.
                    Button.transform.localPosition = new Vector2(SsCharacter.Position.x, SsCharacter.Position.y) * _uiScale;
                }
            }

            public void SetClickFunc(Action onClick)
            {
                // Each call replaces the previous handler; a click before any handler is set does
                // nothing, because of the null check in CreateButton.
                _onClick = onClick;
            }

            private void CreateButton()
            {
                var buttonPrefab = AssetBundleAssetLoader.Load<GameObject>(string.Format("Prefabs/Ranch/EnemyButton"));
                Button = buttonPrefab.Create<CommonButton>(_uiParent);
                // Example: enemy id 7 gives "Button (Enemy_07)".
                Button.name = $"Button (Enemy_{_master.Id:D2})";
                _disposables.Add(Button.Click.Subscribe(_ =>
                {
                    if (_onClick != null)
                        _onClick();
                }));
            }

            public void Dispose()
            {
                // The subscriptions are disposed first, so no click reaches the handler while the
                // button and the sprite are torn down.
                _disposables.Dispose();
                if (Button != null)
                    UnityEngine.Object.Destroy(Button.gameObject);
                SsCharacter.Visible = false;
                SsCharacter.Dispose();
                SsCharacter = null;
                _cts.Cancel();
            }
        }

        private Transform _spriteStudioView;
        private MeshRenderer _characterRenderer;
        private string _sortingLayer;
        private float _scale;
        private Behaviour _root;
        private List<Character> _characters = new List<Character>();

        public RanchPageCharacter(IEnumerable<GalleryMasterEnemy> tameEnemies,
            Behaviour root,
            GameObject enemyContainer,
            ScreenSetting screenSetting,
            Transform spriteStudioView,
            Func<int, Task> dialogAsync,
            CancellationToken ct)
        {
            _root = root;
            InGame.Config.ViewSetting(screenSetting);
            // The viewport height is the world scale factor: grid positions are multiplied by it,
            // and 1/_scale converts them back for the buttons.
            _scale = screenSetting.ViewPortSize.y;
            _spriteStudioView = spriteStudioView;
            _characterRenderer = spriteStudioView.GetComponent<MeshRenderer>();
            // The original sorting layer is saved here and restored in Dispose.
            _sortingLayer = _characterRenderer.sortingLayerName;
            _characterRenderer.sortingLayerName = "Background";
            _characterRenderer.sortingOrder = 1;

            _characters.Clear();
            foreach (var master in tameEnemies)
            {
                // Only the first EnemyMaster of each gallery entry is used, and First throws if an
                // entry has none.
                _characters.Add(CreateCharacter(master.EnemyMaster.First(), enemyContainer, dialogAsync, ct));
            }
        }

        private Task WaitMoveAsync(Character character, Vector3 from, Vector3 to, float speed, CancellationToken ct)
        {
            var move = CreateMoveAnimation(from, to, speed);
            // from and to are unscaled. Each animation step scales the current value by _scale
            // before moving the character, and the continuation calls ThrowIfException on the
            // finished task.
            return move
                .StartAsync(() => character.UpdatePosition(move.Value * _scale), ct)
                .Then(t => t.ThrowIfException());
        }

        private static Vector3Animation CreateMoveAnimation(Vector3 from, Vector3 to, float speed = 90f)
        {
            // The duration is distance divided by speed, in milliseconds, with the fraction
            // truncated: a distance of 50 at speed 100 gives 500 ms. MoveCharacterIterator passes
            // a speed of 100.
            var distance = Vector3.Distance(from, to);
            return new Vector3Animation()
            {
                Duration = new Duration((int)((distance / speed) * 1000)),
                From = from,
                To = to,
                AutoReverse = false,
                RepeatBehavior = RepeatBehavior.Once,
            };
        }

        private Character CreateCharacter(EnemyMaster master, GameObject enemyContainer, Func<int, Task> dialogAsync, CancellationToken ct)
        {
            // The button scale is the inverse of _scale, so buttons line up with the scaled sprite
            // positions.
            var character = new Character(master, _spriteStudioView, enemyContainer, 1 / _scale, ct);
            var node = nodes[UnityEngine.Random.Range(0, nodes.Length)];
            var pos = node.ToVector(StartPosition);
            character.UpdatePosition(pos * _scale);
            // The movement coroutine runs detached and stops through character.Ct, which
            // Character.Dispose cancels.
            TaskHelper.StartCoroutine(MoveCharacterIterator(character, node, dialogAsync, character.Ct)).FireAndForget();
            return character;
        }

        private IEnumerable<NodePosition> GetNextPositions(NodePosition currentPos)
        {
            var roundIndices = new[]
            {
                new NodePosition(0, -1, 0), // 上
                new NodePosition(0, 1, 0),  // 下
                new NodePosition(-1, 0, 0), // 左
                new NodePosition(1, 0, 0),  // 右
            };
            foreach (var idx in roundIndices)
            {
                var pos = currentPos + idx;
                // FirstOrDefault gives default(NodePosition) when no cell matches, and the check
                // below treats that default as not found.
                var node = nodes.FirstOrDefault(x => x == pos);
                if (node != default(NodePosition))
                {
                    yield return node;
                }
            }
        }

        private IEnumerator MoveCharacterIterator(Character character, NodePosition node, Func<int, Task> dialogAsync, CancellationToken ct)
        {
            var prevPos = default(NodePosition);
            var pos = node;
            var cts = ct.ToCancellationTokenSourceOneWay();
            // The lambda captures the variable cts, so after cts is replaced below, later clicks
            // cancel the new source.
            character.SetClickFunc(() => cts.Cancel());
            const int normalSpeed = 100;
            // Each pass first handles a pending click and then picks one random action. The action
            // is awaited with the click token, so a click cuts it short.
            while (!ct.IsCancellationRequested)
            {
                // クリックされました
                if (cts.Token.IsCancellationRequested)
                {
                    // The damage animation waits on ct rather than on the click token, because the
                    // click token is already cancelled at this point.
                    character.SsCharacter.PlayDamage(Dir.Down);
                    yield return WaitAnimationAsync(character.SsCharacter, ct);
                    if (ct.IsCancellationRequested)
                        break;

                    // The coroutine pauses until the dialog task for this enemy completes. It then
                    // gets a fresh click source and resumes walking in its last direction.
                    yield return dialogAsync(character.EnemyId);
                    cts = ct.ToCancellationTokenSourceOneWay();
                    character.SsCharacter.PlayWalk(character.Dir);
                }
                var waitingClickCt = cts.Token;

                // rnd runs from 0 to 99. Below 30 (30%) the character walks one cell; from 30 to
                // 94 (65%) it idles; at 95 and above (5%) it waits, attacks and waits again.
                var rnd = UnityEngine.Random.Range(0, 100);
                if (rnd < 30)
                {
                    var nextPositions = GetNextPositions(pos).ToArray();
                    NodePosition nextPos;
                    // At a dead end with only one neighbour, the character walks back. Otherwise
                    // the previous cell is removed from the choices, so a character at a cell with
                    // neighbours A and B that arrived from A moves to B.
                    if (nextPositions.Length == 1)
                    {
                        nextPos = nextPositions.First();
                    }
                    else
                    {
                        nextPositions = nextPositions.Where(x => x != prevPos).ToArray();
                        nextPos = nextPositions[UnityEngine.Random.Range(0, nextPositions.Length)];
                    }

                    var from = pos.ToVector(StartPosition);
                    var to = nextPos.ToVector(StartPosition);
                    // The direction is taken from the unscaled grid positions before the walk
                    // animation starts.
                    character.Dir = GetDirection(from, to);
                    character.SsCharacter.PlayWalk(character.Dir);

                    yield return WaitMoveAsync(character, from, to, normalSpeed, waitingClickCt);
                    // prevPos keeps the cell just left, for the reverse check above.
                    prevPos = pos;
                    pos = nextPos;
                }
                else if (rnd < 95)
                {
                    // With int arguments Random.Range excludes the maximum, so rndSec is 1 and the
                    // idle lasts 1 second.
                    var rndSec = UnityEngine.Random.Range(1, 2);
                    yield return Delay(rndSec, waitingClickCt);
                }
                else
                {
                    yield return Delay(2f, waitingClickCt);
                    // The ct checks after each wait end the loop once the character is disposed,
                    // before another animation is started.
                    if (ct.IsCancellationRequested)
                        break;

                    character.SsCharacter.PlayAttack(character.Dir);
                    yield return WaitAnimationAsync(character.SsCharacter, waitingClickCt);
                    if (ct.IsCancellationRequested)
                        break;

                    character.SsCharacter.PlayWalk(character.Dir);
                    yield return Delay(1f, waitingClickCt);
                }
            }
        }

        /// <summary>
        /// Waits the given number of seconds through TaskHelper.Delay, passing _root, then calls
        /// ThrowIfException on the finished task.
        /// </summary>
        private Task Delay(float second, CancellationToken ct)
        {
            return TaskHelper.Delay(second, _root, ct)
                .Then(t => t.ThrowIfException());
        }

        private Task WaitAnimationAsync(InGame.SSCharacter character, CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(WaitAnimationIterator(character), ct)
                .Then(t => t.ThrowIfException());
        }

        /// <summary>
        /// Wraps the sprite's animation wait so that TaskHelper.StartCoroutine can run it with a
        /// token.
        /// </summary>
        private IEnumerator WaitAnimationIterator(InGame.SSCharacter character)
        {
            return character.WaitAnimation();
        }

        private Dir GetDirection(Vector3 start, Vector3 end)
        {
            // diff points from end to start, so diff.x > 0 means moving left and diff.y > 0 means
            // moving down. Example: from (2,2) to (1,1) gives diff (1,1) and DownLeft. A zero x
            // difference counts as right, and a zero y difference counts as up.
            var diff = start - end;
            if (diff.x > 0)
            {
                if (diff.y > 0)
                {
                    return Dir.DownLeft;
                }
                else
                {
                    return Dir.UpLeft;
                }
            }
            else
            {
                if (diff.y > 0)
                {
                    return Dir.DownRight;
                }
                else
                {
                    return Dir.UpRight;
                }
            }

        }

        public void Dispose()
        {
            // Restores the layer saved in the constructor before the characters are disposed.
            _characterRenderer.sortingLayerName = _sortingLayer;
            foreach (var character in _characters)
            {
                character.Dispose();
            }
        }
    }
}
