using System;

public interface IQuest
{
    string Title { get; }
    bool IsCompleted { get; }
    event Action<IQuest> Completed;
    void Start();
    void Stop();
}
