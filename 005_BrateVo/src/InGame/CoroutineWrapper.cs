using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InGame
{
    /// <summary>
    /// Runs a coroutine on its own through MainSystem and reports when it has ended. Besides the
    /// engine's yield values it may yield nested IEnumerators and Tasks, which are waited for.
    /// </summary>
    public class CoroutineWrapper
    {
        public CoroutineWrapper(IEnumerator routine, MainSystem sys)
        {
            sys.StartCoroutine(Run(routine));
        }

        /// <summary>
        /// Also true once the coroutine has failed with an exception.
        /// </summary>
        public bool IsFinished { get; private set; }

        private IEnumerator Run(IEnumerator routine)
        {
            try
            {
                var stack = new Stack<IEnumerator>();
                stack.Push(routine);
                while (stack.Count > 0)
                {
                    if (!stack.Peek().MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    var current = stack.Peek().Current;
                    if (current is IEnumerator nested)
                    {
                        stack.Push(nested);
                    }
                    else if (current is Task task)
                    {
                        while (!task.IsCompleted)
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        yield return current;
                    }
                }
            }
            finally
            {
                IsFinished = true;
            }
        }
    }
}
