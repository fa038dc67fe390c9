/*
 * Wraps a TaskManager.TaskState built from a coroutine. Start, stop, pause and resume pass
 * straight through, and the state's finished callback is raised again as this object's Finished
 * event with its manual flag.
 */
using System.Collections;

public class Task
{
    public delegate void FinishedHandler(bool manual);
    public event FinishedHandler Finished;
    
    TaskManager.TaskState task;

    public bool Running { get { return task.Running; } }
    public bool Paused { get { return task.Paused; } }

    /// <summary>
    /// With autoStart left true the task starts before the caller can subscribe to Finished.
    /// </summary>
    public Task(IEnumerator c, bool autoStart = true)
    {
        task = TaskManager.CreateTask(c);
        task.Finished += new TaskManager.TaskState.FinishedHandler(TaskFinished);
        if (autoStart) Start();
    }

    public void Start() { task.Start(); }
    public void Stop() { task.Stop(); }
    public void Pause() { task.Pause(); }
    public void Unpause() { task.Unpause(); }

    void TaskFinished(bool manual)
    {   if(Finished != null) Finished(manual); }
}
