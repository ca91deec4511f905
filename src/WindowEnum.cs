/// <summary>
/// Identifies the windows for the symbol minigame, its win screen and the secret message.
/// </summary>
public enum WindowEnum
{
    SYMBOL_MINIGAME_WINDOW,
    SYMBOL_MINIGAME_WIN_WINDOW,
    SECRET_MESSAGE_WINDOW
}
