using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action once, after a delay in game time (a delay of 0 runs it on the next frame).
/// CancelAction before then keeps it from running.
/// </summary>
public static class Delayed
{
    public class Action
    {
        System.Action action;
        bool cancelled;

        public Action(System.Action action, float delay) {
            this.action = action;
            DelayedRunner.instance.StartCoroutine(Run(delay));
        }

        public void CancelAction() {
            cancelled = true;
        }

        IEnumerator Run(float delay) {
            yield return new WaitForSeconds(delay);
            if (!cancelled && action != null) action();
        }
    }

    public class Action<T> : Action
    {
        public Action(System.Action<T> action, T arg, float delay) : base(() => action(arg), delay) { }
    }

    public class Action<T1, T2> : Action
    {
        public Action(System.Action<T1, T2> action, T1 arg1, T2 arg2, float delay) : base(() => action(arg1, arg2), delay) { }
    }

    public static void Function(System.Action action, float delay) {
        new Action(action, delay);
    }
}
