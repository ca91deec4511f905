/*
 * Completes once a target number of distinct clue ids arrives through ClueCollected. It can count
 * only ids that begin with a group prefix.
 */
using System;
using System.Collections.Generic;

public sealed class CollectCluesQuest : BaseQuest
{
    private readonly int _targetCount;
    private readonly string _groupId;
    private Action<string> _handler;

    private readonly HashSet<string> _collected = new HashSet<string>();

    public CollectCluesQuest(string title, int targetCount, string groupId = null) : base(title)
    {
        // Counts below 1 become 1, e.g. 0 or -3 both give 1, so the first matching clue completes
        // the quest.
        _targetCount = Math.Max(1, targetCount);
        _groupId = groupId;
    }

    protected override void Subscribe()
    {
        _handler = OnClueCollected;
        QuestEvents.ClueCollected += _handler;
    }

    protected override void Unsubscribe()
    {
        if (_handler != null) 
            QuestEvents.ClueCollected -= _handler;
    }

    private void OnClueCollected(string clueId)
    {
        // A null or empty group id turns the prefix filter off, so every clue counts.
        if (!string.IsNullOrEmpty(_groupId) && !clueId.StartsWith(_groupId))
            return;

        // Считаем только уникальные улики
        if (_collected.Add(clueId) && _collected.Count >= _targetCount)
            Complete();
    }
}
