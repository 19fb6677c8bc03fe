/*
 * Holds a delay that starts at a minimum, grows by a fixed step on each Increment up to a cap, and
 * goes back to the minimum on Reset.
 */
using System;

namespace GeneratedCommon {
    public class AdaptiveInterval {
        public TimeSpan Minimum { get; }
        public TimeSpan Additive { get; }
        public TimeSpan Maximum { get; }

        public AdaptiveInterval(TimeSpan minimum, TimeSpan additive, TimeSpan maximum) {
            Current = Minimum = minimum;
            Additive = additive;
            Maximum = maximum;
        }

        public TimeSpan Current { get; private set; }

        /// <summary>
        /// Example: minimum 1s, additive 2s and maximum 4s give 1s, then 3s, then 4s, then 4s
        /// again.
        /// </summary>
        public void Increment() {
            Current += Additive;
            if (Current > Maximum) Current = Maximum;
        }

        public void Reset() => Current = Minimum;
    }

}
