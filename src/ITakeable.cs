/// <summary>
/// Raised with the finished quest itself, so one handler can serve several quests.
/// </summary>
public interface ITakeable
{
    void Take();
    void Use();
    void Drop();
    /// <summary>
    /// Reports whether Use is currently allowed, so callers can check before calling Use.
    /// </summary>
    bool IsUseAvailable();
}
