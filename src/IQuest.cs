/*
 * Contract for a quest that can be started and stopped and reports when it is completed.
 */
using System;

public interface IQuest
{
    string Title { get; }
    bool IsCompleted { get; }
    /// <summary>
    /// Passes the finished quest itself, so one handler can serve several quests.
    /// </summary>
    event Action<IQuest> Completed;
    void Start();
    void Stop();
}
