/*
 * Makes an awaitable that is always complete, so awaiting it continues synchronously with no
 * result.
 */
using System;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.Tasks {
    public struct CompletedAwaiter : INotifyCompletion {
        public CompletedAwaiter GetAwaiter() => this;
        public bool IsCompleted => true;
        public void OnCompleted(Action continuation) => continuation();
        public void GetResult() { }
    }
}
