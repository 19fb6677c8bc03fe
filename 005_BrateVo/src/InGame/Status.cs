using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using UniRx;

namespace InGame
{
    /// <summary>
    /// The statuses a character has, each with its values and elapsed turns. Adding, replacing
    /// and removing a status is published through ObserveAdd/ObserveRemove.
    /// </summary>
    public class Status
    {
        static readonly StatusType[] NegativeStatusTypes =
        {
            StatusType.LightSleep, StatusType.DeepSleep, StatusType.Sleep, StatusType.Blindness,
            StatusType.Confusion, StatusType.HalfSpeed, StatusType.Seal, StatusType.PersistentPoison,
            StatusType.Shadowbind, StatusType.TimeBomb, StatusType.Paralysis,
        };

        readonly ReactiveDictionary<StatusType, StatusOne> _statuses = new ReactiveDictionary<StatusType, StatusOne>();

        /// <summary>
        /// The statuses that harm their holder (the ones an elixir cures).
        /// </summary>
        public static IEnumerable<StatusType> GetNegativeStatusTypes()
        {
            return NegativeStatusTypes;
        }

        public IObservable<DictionaryAddEvent<StatusType, StatusOne>> ObserveAdd()
        {
            return _statuses.ObserveAdd();
        }

        public IObservable<DictionaryRemoveEvent<StatusType, StatusOne>> ObserveRemove()
        {
            return _statuses.ObserveRemove();
        }

        /// <summary>
        /// Slot 1 of ExpBonus: the percentage of extra experience (0 without the status).
        /// </summary>
        public int ExpBonus { get { return GetValueOrDefault(StatusType.ExpBonus, 1, 0); } }

        /// <summary>
        /// Slot 1 of ItemDropProbabilityBonus: the points added to item drop chances.
        /// </summary>
        public int ItemDropProbabilityBonus { get { return GetValueOrDefault(StatusType.ItemDropProbabilityBonus, 1, 0); } }

        /// <summary>
        /// Slot 1 of DirectAttackReflection: the percentage of direct damage sent back (100 when
        /// not given); null without the status.
        /// </summary>
        public int? DirectAttackReflectionValue
        {
            get
            {
                var one = TryGetStatusOne(StatusType.DirectAttackReflection);
                return one != null ? (int?)one.SafeGetValue(1, 100) : null;
            }
        }

        public AwakeningStatusBonus AwakeningStatusBonus
        {
            get
            {
                var one = TryGetStatusOne(StatusType.Awakening);
                return one != null ? new AwakeningStatusBonus(one.SafeGetValue(1, 0), one.SafeGetValue(2, 0)) : AwakeningStatusBonus.None;
            }
        }

        public bool Contains(StatusType statusType)
        {
            return _statuses.ContainsKey(statusType);
        }

        /// <summary>
        /// Gives the status for statusParams.Turns turns, replacing one already there; false
        /// (nothing applied) when the turns are not positive.
        /// </summary>
        public bool Apply(StatusType statusType, StatusParams statusParams)
        {
            if (statusParams.Turns <= 0)
            {
                return false;
            }
            _statuses[statusType] = new StatusOne(statusType, statusParams.Values);
            return true;
        }

        public bool Remove(StatusType statusType)
        {
            return _statuses.Remove(statusType);
        }

        public void RemoveAll()
        {
            RemoveAll(new StatusType[0]);
        }

        public void RemoveAll(StatusType[] exclusions)
        {
            foreach (var statusType in _statuses.Keys.Where(e => !exclusions.Contains(e)).ToArray())
            {
                _statuses.Remove(statusType);
            }
        }

        public void Clear()
        {
            _statuses.Clear();
        }

        /// <summary>
        /// Removes the statuses given without a length (ushort.MaxValue turns).
        /// </summary>
        public void ClearPermanentFlags()
        {
            foreach (var statusType in _statuses.Values.Where(e => e.IsPermanent).Select(e => e.StatusType).ToArray())
            {
                _statuses.Remove(statusType);
            }
        }

        /// <summary>
        /// Counts one turn on every status and removes those that run out.
        /// </summary>
        public void ElapseTurn()
        {
            foreach (var one in _statuses.Values.ToArray())
            {
                if (one.ElapseTurn())
                {
                    _statuses.Remove(one.StatusType);
                }
            }
        }

        public StatusOne TryGetStatusOne(StatusType statusType)
        {
            StatusOne one;
            return _statuses.TryGetValue(statusType, out one) ? one : null;
        }

        public int? TryGetStatusElapsedTurns(StatusType statusType)
        {
            var one = TryGetStatusOne(statusType);
            return one != null ? (int?)one.ElapsedTurns : null;
        }

        public int? TryGetStatusRemainingTurns(StatusType statusType)
        {
            var one = TryGetStatusOne(statusType);
            return one != null ? (int?)one.RemainingTurns : null;
        }

        /// <summary>
        /// The poison damage of this turn: slot 1 of PersistentPoison is a percentage of maxHp
        /// (at least 1), 1 when not given; null without poison.
        /// </summary>
        public int? CalcPoisonDamage(int maxHp)
        {
            var one = TryGetStatusOne(StatusType.PersistentPoison);
            if (one == null)
            {
                return null;
            }
            var percent = one.SafeGetValue(1, 0);
            return percent > 0 ? Math.Max(1, maxHp * percent / 100) : 1;
        }

        /// <summary>
        /// Each status as: type, elapsed turns, number of values, the values.
        /// </summary>
        public int[] ToInterruptionData()
        {
            var data = new List<int>();
            foreach (var one in _statuses.Values)
            {
                data.Add((int)one.StatusType);
                data.Add(one.ElapsedTurns);
                data.Add(one.Values.Length);
                data.AddRange(one.Values);
            }
            return data.ToArray();
        }

        /// <summary>
        /// Replaces the statuses with the ones saved by ToInterruptionData.
        /// </summary>
        public void Restore(int[] interruptionData)
        {
            Clear();
            var data = interruptionData ?? new int[0];
            var i = 0;
            while (i + 2 < data.Length)
            {
                var statusType = (StatusType)data[i];
                var elapsedTurns = data[i + 1];
                var values = data.Skip(i + 3).Take(data[i + 2]).ToArray();
                i += 3 + values.Length;
                _statuses[statusType] = new StatusOne(statusType, values, elapsedTurns);
            }
        }

        int GetValueOrDefault(StatusType statusType, int index, int defaultValue)
        {
            var one = TryGetStatusOne(statusType);
            return one != null ? one.SafeGetValue(index, defaultValue) : defaultValue;
        }
    }
}
