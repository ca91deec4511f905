/*
 * Completes the quest when QuestEvents.ObjectActivated reports the configured object id. BaseQuest
 * attaches the handler on Start and detaches it on Stop or completion.
 */
using System;

public sealed class ActivateObjectQuest : BaseQuest
{
    private readonly string _objectId;
    private Action<string> _handler;

    public ActivateObjectQuest(string title, string objectId) : base(title)
    {
        _objectId = objectId;
    }

    protected override void Subscribe()
    {
        // The delegate is kept in a field so Unsubscribe removes the same instance that was added.
        _handler = OnObjectActivated;
        QuestEvents.ObjectActivated += _handler;
    }

    protected override void Unsubscribe()
    {
        if (_handler != null) 
            QuestEvents.ObjectActivated -= _handler;
    }

    private void OnObjectActivated(string id)
    {
        if (id == _objectId)
            Complete();
    }
}
