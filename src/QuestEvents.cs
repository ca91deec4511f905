/*
 * Static relay of string-keyed quest events: gameplay code calls a Raise method with an id, and
 * every subscriber at that moment receives it. With no subscribers, the null-conditional invoke
 * does nothing. Because the events are static, handlers stay attached across scenes until they are
 * removed.
 */
using System;

public static class QuestEvents
{
    public static event Action<string> PointReached;      // триггер точки
    public static event Action<string> ObjectActivated;   // Interact(E)
    public static event Action<string> ClueCollected;     // подбор улики
    public static event Action<string> MessageDecoded;    // расшифровка сообщения

    public static void RaisePointReached(string id) => PointReached?.Invoke(id);
    public static void RaiseObjectActivated(string id) => ObjectActivated?.Invoke(id);
    public static void RaiseClueCollected(string id) => ClueCollected?.Invoke(id);
    public static void RaiseMessageDecoded(string id) => MessageDecoded?.Invoke(id);
}
