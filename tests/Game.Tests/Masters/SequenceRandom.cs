using System.Collections.Generic;
using WelneLio.Randoms;

namespace Game.Tests.Masters
{
    /// <summary>
    /// Gives the listed draws in turn, so Next(n) returns each value modulo n.
    /// </summary>
    class SequenceRandom : RandomBase
    {
        readonly Queue<uint> _draws;

        public SequenceRandom(params uint[] draws)
        {
            _draws = new Queue<uint>(draws);
        }

        public override uint NextUInt() => _draws.Dequeue();
    }
}
