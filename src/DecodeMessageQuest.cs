/*
 * Completes the quest when QuestEvents.MessageDecoded reports the configured message id. BaseQuest
 * handles subscribing and unsubscribing around Start, Stop and completion.
 */
using System;

public sealed class DecodeMessageQuest : BaseQuest
{
    private readonly string _messageId;
    private Action<string> _handler;
    
    public DecodeMessageQuest(string title, string messageId) : base(title)
    {
        _messageId = messageId;
    }
    
    protected override void Subscribe()
    {
        // Stored so Unsubscribe can remove exactly this delegate.
        _handler = OnMessageDecoded;
        QuestEvents.MessageDecoded += _handler;
    }

    protected override void Unsubscribe()
    {
        if (_handler != null) 
            QuestEvents.MessageDecoded -= _handler;
    }

    private void OnMessageDecoded(string id)
    {
        if (id == _messageId)
            Complete();
    }
}
