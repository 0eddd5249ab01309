using System.Collections;
using UnityEngine;

public class Timer
{
    public delegate void Task();

    /// <summary>
    /// Runs the task once, delay seconds from now, as a coroutine of the behaviour; destroying the
    /// behaviour first cancels it.
    /// </summary>
    public static Coroutine Schedule(MonoBehaviour behaviour, float delay, Task task)
    {
        return behaviour.StartCoroutine(DoTask(delay, task));
    }

    private static IEnumerator DoTask(float delay, Task task)
    {
        yield return new WaitForSeconds(delay);
        task();
    }
}
