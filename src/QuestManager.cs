/*
 * Runs a linear chain of quests built from inspector step configs. StartNext detaches and stops
 * the previous step, advances the index, turns the next config into an IQuest through CreateQuest
 * and starts it. The step's Completed event calls OnQuestCompleted, which raises QuestFinished and
 * starts the next step. Past the last config, StartNext raises AllQuestsFinished instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class QuestStepConfig
{
    public QuestStepType Type;
    public string Title;
    public string TargetId;   // для точки/объекта/сообщения
    public string GroupId;    // для сбора улик
    /// <summary>
    /// Used only by CollectClues steps, which take GroupId and Count instead of TargetId.
    /// </summary>
    public int Count = 1;     // для сбора улик (сколько нужно)
}

public class QuestManager : MonoBehaviour
{
    [SerializeField] private List<QuestStepConfig> steps = new List<QuestStepConfig>();

    /// <summary>
    /// Starts at -1 so the first StartNext lands on index 0.
    /// </summary>
    private int _index = -1;
    private IQuest _current;

    public event Action<IQuest, int, int> QuestStarted; // (квест, индекс, всего)
    public event Action<IQuest> QuestFinished;
    public event Action AllQuestsFinished;

    private void Start() => StartNext();

    private void OnDestroy()
    {
        // Lets go of the current step, so it no longer listens to the static QuestEvents once
        // the scene is gone.
        if (_current == null) return;
        _current.Completed -= OnQuestCompleted;
        _current.Stop();
    }

    private void StartNext()
    {
        if (_current != null)
        {
            _current.Completed -= OnQuestCompleted;
            _current.Stop();
        }

        _index++;
        if (_index >= steps.Count)
        {
            AllQuestsFinished?.Invoke();
            Debug.Log("[QuestManager] Все квесты завершены.");
            return;
        }

        _current = CreateQuest(steps[_index]);
        // Subscribing before Start means a step that completes during its own Start is still
        // reported.
        _current.Completed += OnQuestCompleted;
        _current.Start();

        QuestStarted?.Invoke(_current, _index, steps.Count);
        Debug.Log($"[QuestManager] Старт шага {_index + 1}/{steps.Count}: {_current.Title}");
    }

    private void OnQuestCompleted(IQuest quest)
    {
        QuestFinished?.Invoke(quest);
        Debug.Log($"[QuestManager] Завершён: {quest.Title}");
        // Runs inside the finished step's Completed callback, so that step is stopped and the next
        // one started before the callback returns.
        StartNext();
    }

    private IQuest CreateQuest(QuestStepConfig cfg)
    {
        switch (cfg.Type)
        {
            case QuestStepType.ReachPoint:
                return new ReachPointQuest(cfg.Title, cfg.TargetId);
            case QuestStepType.ActivateObject:
                return new ActivateObjectQuest(cfg.Title, cfg.TargetId);
            case QuestStepType.CollectClues:
                return new CollectCluesQuest(cfg.Title, cfg.Count, cfg.GroupId);
            case QuestStepType.DecodeMessage:
                return new DecodeMessageQuest(cfg.Title, cfg.TargetId);
            default:
                // An unrecognized step type throws here after _index has already advanced.
                throw new ArgumentOutOfRangeException();
        }
    }
}
