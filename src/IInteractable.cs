/// <summary>
/// Интерфейс для объектов, с которыми игрок может взаимодействовать
/// </summary>
public interface IInteractable
{
    /// <summary>
    /// Метод, вызываемый при взаимодействии с объектом
    /// </summary>
    void Interact();
}
