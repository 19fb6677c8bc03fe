/*
 * Holds several cancellation tokens, each tagged with a discriminator key, so that a caller can
 * learn which cause triggered cancellation. The queries, Register, the indexer and Convert all
 * walk the same shared pair array in order. Equality compares the array reference, so two bundles
 * are equal only when they were built from the same array instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;

namespace GeneratedCommon.Tasks {
    public struct CancellationTokenBundle<TDiscriminator> : IEquatable<CancellationTokenBundle<TDiscriminator>> {
        readonly KeyValuePair<TDiscriminator, CancellationToken>[] _tokens;

        public CancellationTokenBundle(params KeyValuePair<TDiscriminator, CancellationToken>[] tokens) {
            _tokens = tokens;
        }

        public CancellationTokenBundle(IEnumerable<KeyValuePair<TDiscriminator, CancellationToken>> tokens)
            : this(tokens.ToArray()) { }


        public static readonly CancellationTokenBundle<TDiscriminator> None = default(CancellationTokenBundle<TDiscriminator>);

        /// <summary>
        /// Returns the key of the first canceled token in array order, or default(TDiscriminator)
        /// when none is canceled. With pairs (A, live) and (B, canceled), it yields B.
        /// </summary>
        public TDiscriminator IsCancellationRequested {
            get {
                foreach (var token in _tokens) {
                    if (token.Value.IsCancellationRequested)
                        return token.Key;
                }

                return default(TDiscriminator);
            }
        }

        /// <summary>
        /// Registers the callback on every token, passing that token's key. Disposing the result
        /// removes all of the registrations together.
        /// </summary>
        public IDisposable Register(Action<TDiscriminator> callback) {
            return new CompositeDisposable(_tokens.Select(t => (IDisposable)t.Value.Register(() => callback(t.Key))));
        }

        /// <summary>
        /// An unknown key yields a default pair, whose token is CancellationToken.None.
        /// </summary>
        public CancellationToken this[TDiscriminator key] => _tokens.FirstOrDefault(x => Equals(x.Key, key)).Value;

        /// <summary>
        /// Keeps the tokens and their order and maps each key through keyConverter.
        /// </summary>
        public CancellationTokenBundle<TOther> Convert<TOther>(Func<TDiscriminator, TOther> keyConverter)
            => new CancellationTokenBundle<TOther>(_tokens.Select(t => new KeyValuePair<TOther, CancellationToken>(keyConverter(t.Key), t.Value)).ToArray());

        public bool Equals(CancellationTokenBundle<TDiscriminator> other) => _tokens == other._tokens;

        public override bool Equals(object obj) {
            if (obj is CancellationTokenBundle<TDiscriminator>)
                return Equals((CancellationTokenBundle<TDiscriminator>)obj);
            return false;
        }

        public override int GetHashCode() => _tokens?.GetHashCode() ?? 0;

        public static bool operator ==(CancellationTokenBundle<TDiscriminator> a, CancellationTokenBundle<TDiscriminator> b) => a.Equals(b);

        public static bool operator !=(CancellationTokenBundle<TDiscriminator> a, CancellationTokenBundle<TDiscriminator> b) => !a.Equals(b);
    }
}
