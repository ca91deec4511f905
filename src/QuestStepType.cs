/// <summary>
/// Kinds of quest step: reaching a point, activating an object, collecting clues or decoding a
/// message.
/// </summary>
public enum QuestStepType
{
    ReachPoint,
    ActivateObject,
    CollectClues,
    DecodeMessage
}
