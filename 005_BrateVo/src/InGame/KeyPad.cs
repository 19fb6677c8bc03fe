using System.Collections.Generic;
using BrateVo.DotRike;
using UnityEngine;
using UnityEngine.UI;

namespace InGame
{
    /// <summary>
    /// The on-screen pad: eight direction buttons and the command buttons, and the same from a
    /// game pad (stick for directions; A attack, X item, RS crystal, Start menu, LB shoot, LS step,
    /// Back foot, Y held to turn only, B held to dash). A click is kept until the next input is
    /// asked for; a held stick keeps giving its direction.
    /// </summary>
    public class KeyPad : MonoBehaviour
    {
        public enum Command
        {
            None,
            Attack,
            Item,
            Crystal,
            Menu,
            Foot,
            Shoot,
            Stepping,
        }

        [SerializeField] private Button _upButton;
        [SerializeField] private Button _upRightButton;
        [SerializeField] private Button _rightButton;
        [SerializeField] private Button _downRightButton;
        [SerializeField] private Button _downButton;
        [SerializeField] private Button _downLeftButton;
        [SerializeField] private Button _leftButton;
        [SerializeField] private Button _upLeftButton;
        [SerializeField] private Button _attackButton;
        [SerializeField] private Button _itemButton;
        [SerializeField] private Button _crystalButton;
        [SerializeField] private Button _menuButton;
        [SerializeField] private Button _footButton;
        [SerializeField] private Button _shootButton;
        [SerializeField] private Button _steppingButton;
        [SerializeField] private Toggle _turnToggle;
        [SerializeField] private GameObject _attackNavigation;
        [SerializeField] private Text _itemNavigationText;

        private static readonly KeyValuePair<GamePadController.ButtonType, Command>[] PadCommands =
        {
            new KeyValuePair<GamePadController.ButtonType, Command>(GamePadController.ButtonType.InGameAttack, Command.Attack),
            new KeyValuePair<GamePadController.ButtonType, Command>(GamePadController.ButtonType.InGameItem, Command.Item),
            new KeyValuePair<GamePadController.ButtonType, Command>(GamePadController.ButtonType.InGameCrystal, Command.Crystal),
            new KeyValuePair<GamePadController.ButtonType, Command>(GamePadController.ButtonType.InGameMenu, Command.Menu),
            new KeyValuePair<GamePadController.ButtonType, Command>(GamePadController.ButtonType.InGameMap, Command.Foot),
            new KeyValuePair<GamePadController.ButtonType, Command>(GamePadController.ButtonType.InGameShoot, Command.Shoot),
            new KeyValuePair<GamePadController.ButtonType, Command>(GamePadController.ButtonType.InGameStep, Command.Stepping),
        };

        private readonly Queue<Command> _commands = new Queue<Command>();
        private readonly Queue<Dir> _dirs = new Queue<Dir>();

        /// <summary> 向きだけ変える </summary>
        public bool IsTurn { get { return _turnToggle.isOn || GamePadController.ButtonPressed(GamePadController.ButtonType.InGameTurn); } }

        /// <summary> 走る </summary>
        public bool IsDash { get { return GamePadController.ButtonPressed(GamePadController.ButtonType.InGameDash); } }

        private void Start()
        {
            Bind(_upButton, Dir.N);
            Bind(_upRightButton, Dir.NE);
            Bind(_rightButton, Dir.E);
            Bind(_downRightButton, Dir.SE);
            Bind(_downButton, Dir.S);
            Bind(_downLeftButton, Dir.SW);
            Bind(_leftButton, Dir.W);
            Bind(_upLeftButton, Dir.NW);
            Bind(_attackButton, Command.Attack);
            Bind(_itemButton, Command.Item);
            Bind(_crystalButton, Command.Crystal);
            Bind(_menuButton, Command.Menu);
            Bind(_footButton, Command.Foot);
            Bind(_shootButton, Command.Shoot);
            Bind(_steppingButton, Command.Stepping);
            _attackNavigation.SetActive(false);
            _itemNavigationText.gameObject.SetActive(false);
        }

        private void Bind(Button button, Dir dir)
        {
            button.onClick.AddListener(() => _dirs.Enqueue(dir));
        }

        private void Bind(Button button, Command command)
        {
            button.onClick.AddListener(() => _commands.Enqueue(command));
        }

        private void Update()
        {
            foreach (var pair in PadCommands)
            {
                if (Input.GetButtonDown(GamePadController.GetButtonName(pair.Key)))
                    _commands.Enqueue(pair.Value);
            }
        }

        /// <summary>
        /// Forgets what was pressed while no input was asked for.
        /// </summary>
        public void Clear()
        {
            _commands.Clear();
            _dirs.Clear();
        }

        public Command TakeCommand()
        {
            var command = _commands.Count > 0 ? _commands.Dequeue() : Command.None;
            if (command == Command.Attack)
                _attackNavigation.SetActive(false);
            return command;
        }

        /// <summary>
        /// A direction button clicked, or else the stick held.
        /// </summary>
        public bool TryGetDirection(out Dir dir)
        {
            if (_dirs.Count > 0)
            {
                dir = _dirs.Dequeue();
                return true;
            }
            return GamePadController.TryGetAxis(null, out dir);
        }

        /// <summary> 攻撃ボタンを案内する（押すまで） </summary>
        public void StartNavigationAttackButton()
        {
            _attackNavigation.SetActive(true);
        }

        /// <summary>
        /// Points out the item button with a label beside it, on the left of it for a
        /// left-handed pad and on the right otherwise.
        /// </summary>
        public void StartNavigationItemButton(bool isLeftHanded)
        {
            _itemNavigationText.text = TermDefinition.KeyPad.NavigationItem;
            var position = _itemNavigationText.transform.localPosition;
            _itemNavigationText.transform.localPosition = new Vector3(Mathf.Abs(position.x) * (isLeftHanded ? -1f : 1f), position.y, position.z);
            _itemNavigationText.gameObject.SetActive(true);
        }

        public void CancelNavigationItemButton()
        {
            _itemNavigationText.gameObject.SetActive(false);
        }
    }
}
