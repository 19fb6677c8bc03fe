/*
 * Turns game events into formatted messages and paces them onto a three-line text window. Callers
 * queue strings through Add or the event helpers, which fill TermDefinition formats with names and
 * with numbers coloured by MessageManager. Nothing appears until Update, which each frame shows at
 * most one queued message, once the interval since the previous one has passed. Update also
 * empties the window once the queue is dry and the display time is over; Clear drops queue, window
 * and history at once.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using UnityEngine;
using UnityEngine.UI;

namespace InGame
{
    /// <summary>
    /// The dungeon's message window. Messages are queued and come onto the window one after
    /// another, keeping its last three lines; the window empties a while after the last one. Every
    /// message shown joins the history, as its lines.
    /// </summary>
    public class MessageLog : MonoBehaviour
    {
        /// <summary>
        /// At most this many lines stay on the window; older lines scroll off the top.
        /// </summary>
        private const int VisibleLines = 3;
        private const float Interval = 0.15f;
        /// <summary>
        /// Seconds of game time after the latest shown message before the window empties.
        /// </summary>
        private const float DisplaySeconds = 4f;

        [SerializeField] private Text _text;

        private readonly Queue<string> _queue = new Queue<string>();
        /// <summary>
        /// The lines now on the window, oldest first; after each Update never more than
        /// VisibleLines.
        /// </summary>
        private readonly List<string> _lines = new List<string>();
        /// <summary>
        /// One array per shown message; emptying the window leaves it untouched, only Clear empties
        /// it.
        /// </summary>
        private readonly List<string[]> _history = new List<string[]>();
        /// <summary>
        /// Earliest Time.time for the next queued message; 0 at first, so the first message shows
        /// on the next frame.
        /// </summary>
        private float _nextTime;
        private float _hideTime;

        /// <summary> 満腹度の上限を見るプレイヤー </summary>
        internal Player Player { get; set; }

        public bool HasNextMessage { get { return _queue.Count > 0; } }

        /// <summary>
        /// Hands out the live list itself, so it grows as more messages are shown.
        /// </summary>
        public IEnumerable<string[]> History { get { return _history; } }

        public void Add(string message)
        {
            // Only queues; the window and history change on a later Update.
            _queue.Enqueue(message);
        }

        public void Clear()
        {
            _queue.Clear();
            _lines.Clear();
            _history.Clear();
            _text.text = string.Empty;
        }

        /// <summary>
        /// Shows or hides the window; messages keep coming while it is hidden.
        /// </summary>
        public void SetVisible(bool isVisible)
        {
            _text.gameObject.SetActive(isVisible);
        }

        private void Update()
        {
            if (_queue.Count > 0 && Time.time >= _nextTime)
            {
                // CRLF becomes LF first so no stray carriage return stays on a line. Example:
                // "a\r\nb" gives the lines a and b.
                var lines = _queue.Dequeue().Replace("\r\n", "\n").Split('\n');
                _history.Add(lines);
                _lines.AddRange(lines);
                // Drops the oldest lines past three; Mathf.Max keeps the count at zero when fewer
                // are held. Example: two lines held plus a two-line message make four, so one is
                // removed.
                _lines.RemoveRange(0, Mathf.Max(0, _lines.Count - VisibleLines));
                _text.text = string.Join("\n", _lines);
                _nextTime = Time.time + Interval;
                _hideTime = Time.time + DisplaySeconds;
            }
            else if (_lines.Count > 0 && _queue.Count == 0 && Time.time >= _hideTime)
            {
                // Reached only with the queue empty, so a waiting message keeps the window from
                // emptying even after its hide time.
                _lines.Clear();
                _text.text = string.Empty;
            }
        }

        /// <summary> ダメージを受けた </summary>
        public void Damage(CharacterBase target, int damage)
        {
            Add(string.Format(TermDefinition.DungeonPage.TakeDamegeMessageFormat, target.Name, MessageManager.MessageDamage(damage)));
        }

        /// <summary>
        /// The player is told it was hit by whom; a hit by the player or another is told from the
        /// attacker's side, a critical one with its own words.
        /// </summary>
        public void Damage(CharacterBase attacker, CharacterBase target, int damage, bool isCritical = false)
        {
            var value = MessageManager.MessageDamage(damage);
            // Critical is checked first, so it keeps the attacker-and-target wording even when the
            // player is hit.
            if (isCritical)
                Add(string.Format(TermDefinition.DungeonPage.DealCriticalDamegeToMessageFormat, attacker.Name, target.Name, value));
            else if (target is Player)
                Add(string.Format(TermDefinition.DungeonPage.TakeDamegeFromMessageFormat, attacker.Name, value));
            else
                Add(string.Format(TermDefinition.DungeonPage.DealDamegeToMessageFormat, attacker.Name, target.Name, value));
        }

        public void Miss(Enemy enemy)
        {
            Add(string.Format(TermDefinition.DungeonPage.MissAttackFormat, enemy.Name));
        }

        /// <summary> 敵を倒した（経験値0なら経験値は言わない） </summary>
        public void DieEnemy(CharacterBase target, int exp)
        {
            Add(exp > 0
                ? string.Format(TermDefinition.DungeonPage.DefeatMonsterMessageFormat, target.Name, exp)
                : string.Format(TermDefinition.DungeonPage.DefeatMonsterNoExpMessageFormat, target.Name));
        }

        /// <summary> 食べて満腹度がsatietyになった </summary>
        public void EatFood(int satiety)
        {
            // With no Player set the "filled" wording is never chosen.
            Add(Player != null && satiety >= Player.MaxSatiety ? TermDefinition.DungeonPage.SatietyFilled : TermDefinition.DungeonPage.SatietyUp);
        }

        public void HalveHp(CharacterBase target)
        {
            Add(string.Format(TermDefinition.DungeonPage.HalveHpMessageFormat, target.Name));
        }

        public void PersistentPoison(CharacterBase target, int damage)
        {
            var format = target is Player ? TermDefinition.DungeonPage.PersistentPoisonMessageFormatForPlayer : TermDefinition.DungeonPage.PersistentPoisonMessageFormat;
            Add(string.Format(format, target.Name, MessageManager.MessageDamage(damage)));
        }

        public void RecoverStatus(StatusType statusType)
        {
            Add(string.Format(TermDefinition.DungeonPage.RecoverStatusMessageFormat, MessageManager.MessageStatus(statusType)));
        }

        public void RemoveCurse(string itemName)
        {
            Add(string.Format(TermDefinition.DungeonPage.RemoveCurseMessageFormat, itemName));
        }

        public void Steal(CharacterBase target, DungeonItem item)
        {
            Add(string.Format(TermDefinition.DungeonPage.SkillStealItemFormat, target.Name, MessageManager.MessageItemName(item)));
        }

        public void SwapHp(CharacterBase a, CharacterBase b)
        {
            Add(string.Format(TermDefinition.DungeonPage.SwapHpMessageFormat, a.Name, b.Name));
        }

        public void ThrowItem(DungeonItem item)
        {
            Add(string.Format(TermDefinition.DungeonPage.PlayerThrowItemFormat, MessageManager.MessageItemName(item)));
        }

        /// <summary> 飲んだ・読んだ・振った・食べた・使った </summary>
        public void UseItem(DungeonItem item)
        {
            string format;
            // The first matching kind wins; an item of no listed kind, not only gold, falls to the
            // gold format.
            if (item.IsPotion)
                format = TermDefinition.DungeonPage.UsePotionFormat;
            else if (item.IsWand)
                format = TermDefinition.DungeonPage.UseWandFormat;
            else if (item.IsFood)
                format = TermDefinition.DungeonPage.UseFoodFormat;
            else if (item.Type == ItemCategoryType.Magic)
                format = TermDefinition.DungeonPage.UseMagicFormat;
            else
                format = TermDefinition.DungeonPage.UseGoldFormat;
            Add(string.Format(format, MessageManager.MessageItemName(item)));
        }

        public void CursedEquipmentItemAction()
        {
            Add(TermDefinition.DungeonPage.CanNotRemoveEquipmentBecauseCursed);
        }
    }
}
