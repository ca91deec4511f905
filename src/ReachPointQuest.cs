/*
 * Quest step that completes when QuestEvents.PointReached delivers an id equal to its point id;
 * other ids are ignored.
 */
using System;

public sealed class ReachPointQuest : BaseQuest
{
    private readonly string _pointId;
    private Action<string> _handler;

    public ReachPointQuest(string title, string pointId) : base(title) => _pointId = pointId;

    protected override void Subscribe()
    {
        _handler = OnPointReached;
        QuestEvents.PointReached += _handler;
    }

    protected override void Unsubscribe()
    {
        // The null check makes Unsubscribe a no-op if Subscribe never ran.
        if (_handler != null) QuestEvents.PointReached -= _handler;
    }

    private void OnPointReached(string id)
    {
        if (id == _pointId) Complete();
    }
}
