/// <summary>
/// Contract for an item that can be taken, used and dropped, and asked whether it can be used now.
/// </summary>
public interface ITakeable
{
    void Take();
    void Use();
    void Drop();
    bool IsUseAvailable();
}
