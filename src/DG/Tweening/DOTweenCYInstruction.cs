using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each wait also ends once the tween is killed or otherwise inactive, so a coroutine yielding
    /// on one never hangs on a dead tween.
    /// </summary>
    public static class DOTweenCYInstruction
    {
        /// <summary>
        /// Waits until the <see cref="Tween"/> has completed (including eventual loops)
        /// </summary>
        public class WaitForCompletion : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get { return t.active && !t.IsComplete(); }
            }
        }

        /// <summary>
        /// Waits until the <see cref="Tween"/> has rewinded (including eventual loops)
        /// </summary>
        public class WaitForRewind : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForRewind(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get
                {
                    // Done once the tween has played and sits at position 0 with no completed
                    // loops; before its first play it keeps waiting even at position 0.
                    return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0);
                }
            }
        }

        /// <summary>
        /// Waits until the <see cref="Tween"/> has been killed
        /// </summary>
        public class WaitForKill : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForKill(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get { return t.active; }
            }
        }

        /// <summary>
        /// Waits until the <see cref="Tween"/> has completed the given amount of loops
        /// </summary>
        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            public override bool keepWaiting
            {
                get
                {
                    // An elapsedLoops of zero or less ends the wait on the first check.
                    return t.active && t.CompletedLoops() < elapsedLoops;
                }
            }
        }

        /// <summary>
        /// Waits until the <see cref="Tween"/> passes the given position (loops included, order of passage is ignored)
        /// </summary>
        public class WaitForPosition : CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;

            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }

            public override bool keepWaiting
            {
                get
                {
                    // Compares position times completed loops plus one, not the summed time: at
                    // position 0.5 after one completed loop the value is 1.0.
                    return t.active && t.position * (t.CompletedLoops() + 1) < position;
                }
            }
        }

        /// <summary>
        /// Waits until the <see cref="Tween"/> has started (meaning when it's set in a playing state the first time, after any eventual delay)
        /// </summary>
        public class WaitForStart : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForStart(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get
                {
                    // playedOnce turns true only after any start delay has passed.
                    return t.active && !t.playedOnce;
                }
            }
        }
    }
}
