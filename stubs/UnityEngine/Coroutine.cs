// Stand-in for the Unity engine's coroutine scheduler and yield instructions (stepped by EngineHost.Step).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double _waitUntil = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (_waitUntil < 0)
                {
                    _waitUntil = Time.RealtimeExact + waitTime;
                }
                var wait = Time.RealtimeExact + 1e-6 < _waitUntil;
                if (!wait)
                {
                    _waitUntil = -1;
                }
                return wait;
            }
        }

        public override void Reset()
        {
            _waitUntil = -1;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal bool Done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waitingOn;
        private double _waitUntil;
        private int _resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                if (Time.frameCount < _resumeFrame)
                {
                    return false;
                }
                switch (_waitingOn)
                {
                    case WaitForSeconds _:
                        return Time.TimeExact + 1e-6 >= _waitUntil;
                    case Coroutine other:
                        return other.Done;
                    default:
                        return true;
                }
            }
        }

        internal void Advance()
        {
            while (!Done)
            {
                var top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch
                {
                    Done = true;
                    // Rethrows to the caller, so one failing coroutine ends this Tick early; Unity
                    // logs the exception and keeps stepping the others.
                    throw;
                }
                if (Done)
                {
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    Done = _stack.Count == 0;
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _waitingOn = current;
                _resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds wait)
                {
                    _waitUntil = Time.TimeExact + wait.Seconds;
                }
                return;
            }
        }
    }

    internal static class CoroutineRunner
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            Running.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var coroutine in Running)
            {
                if (ReferenceEquals(coroutine.Owner, owner))
                {
                    coroutine.Done = true;
                }
            }
        }

        internal static void Tick()
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (!coroutine.Done && coroutine.Owner != null && coroutine.Ready)
                {
                    coroutine.Advance();
                }
            }
            Running.RemoveAll(c => c.Done || c.Owner == null);
        }

        internal static void Clear()
        {
            foreach (var coroutine in Running)
            {
                coroutine.Done = true;
            }
            Running.Clear();
        }
    }
}
