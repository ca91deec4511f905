/*
 * Base for quests driven by QuestEvents. Start subscribes unless the quest is already completed,
 * and Stop unsubscribes. Complete marks the quest done, unsubscribes, then raises Completed.
 */
using System;

public abstract class BaseQuest : IQuest
{
    public string Title { get; }
    
    public bool IsCompleted { get; private set; }
    
    public event Action<IQuest> Completed;

    protected BaseQuest(string title)
    {
        Title = title;
    }

    public void Start()
    {
        if (IsCompleted) return;
        Subscribe();
        OnStarted();
    }

    public void Stop()
    {
        Unsubscribe();
        OnStopped();
    }

    protected void Complete()
    {
        // A repeated call returns here, so Completed fires at most once per instance.
        if (IsCompleted) return;
        IsCompleted = true;
        Unsubscribe();
        Completed?.Invoke(this);
    }

    protected abstract void Subscribe();
    protected abstract void Unsubscribe();
    
    protected virtual void OnStarted() { }
    protected virtual void OnStopped() { }
}
