/*
 * Drives quests and QuestManager through the static QuestEvents raisers, so each quest reacts only
 * after its Start call has hooked it to those events. The first two tests check completion rules
 * directly, through IsCompleted and the Completed event. The manager test instead builds
 * QuestManager components, waits for Unity to run their Start, and reads the log Lines collected
 * by the Play base. The step list is filled before that wait, because it has to be in place before
 * Start reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The quest rules: BaseQuest, the four quests and QuestManager.</summary>
public class QuestTests : Play
{
    [Fact]
    public void AQuestCompletesOnceOnItsOwnIdAndToleratesStopBeforeStart()
    {
        int completed = 0;
        var quest = new ActivateObjectQuest("Lever", "lever");
        // Stop before any Start must pass without throwing, and the later Start must still
        // subscribe normally.
        quest.Stop();
        quest.Completed += _ => completed++;
        quest.Start();
        // "Lever" is the quest's title, not its target, so this raise leaves the quest incomplete:
        // matching goes by target id and distinguishes case.
        QuestEvents.RaiseObjectActivated("Lever");
        Assert.False(quest.IsCompleted);
        QuestEvents.RaiseObjectActivated("lever");
        // The repeated raise, the second Start and the raise after it all leave the counter at 1,
        // so Completed fires only once.
        QuestEvents.RaiseObjectActivated("lever");
        quest.Start();
        QuestEvents.RaiseObjectActivated("lever");
        Assert.Equal(1, completed);
        var message = new DecodeMessageQuest("Decode", "m1");
        message.Start();
        QuestEvents.RaiseMessageDecoded("m2");
        Assert.False(message.IsCompleted);
        QuestEvents.RaiseMessageDecoded("m1");
        Assert.True(message.IsCompleted);
    }

    [Fact]
    public void CluesCountDistinctIdsOfTheirPrefixGroupAndAtLeastOne()
    {
        var clues = new CollectCluesQuest("Clues", 2, "cave");
        clues.Start();
        // The duplicate "cave_1" counts once and "hall_1" falls outside the group, so only one of
        // the two required clues is counted here.
        foreach (var id in new[] { "cave_1", "cave_1", "hall_1" }) QuestEvents.RaiseClueCollected(id);
        Assert.False(clues.IsCompleted);
        // "cave2" has no underscore yet still counts, which makes the second distinct id and
        // completes the quest.
        QuestEvents.RaiseClueCollected("cave2");
        Assert.True(clues.IsCompleted);
        // A required count of 0 still needs one clue before the quest completes.
        var any = new CollectCluesQuest("Any", 0);
        any.Start();
        QuestEvents.RaiseClueCollected("x");
        Assert.True(any.IsCompleted);
    }

    [Fact]
    public void TheManagerChainsStepsFinishesAnEmptyListAndStopsAtAnUnknownType()
    {
        QuestManager Manager(params QuestStepConfig[] steps)
        {
            var manager = new GameObject("Quests").AddComponent<QuestManager>();
            // The list is filled by reflection now, before the wait lets the component's Start
            // read it.
            Field<List<QuestStepConfig>>(manager, "steps").AddRange(steps);
            return manager;
        }
        bool emptyFinished = false, chainFinished = false;
        Manager().AllQuestsFinished += () => emptyFinished = true;
        var chain = Manager(new QuestStepConfig { Type = QuestStepType.DecodeMessage, Title = "Decode", TargetId = "m" },
            new QuestStepConfig { Type = QuestStepType.ReachPoint, Title = "Go", TargetId = "p" });
        chain.AllQuestsFinished += () => chainFinished = true;
        // The cast value makes QuestManager.Start throw ArgumentOutOfRangeException, which the log
        // assertion below then checks.
        Manager(new QuestStepConfig { Type = (QuestStepType)9, Title = "Unknown" });
        // A short wait lets Unity run Start on all three managers; the empty one raises
        // AllQuestsFinished straight away.
        Do("wait 0.02");
        Assert.True(emptyFinished);
        Assert.Contains(Lines, l => l.StartsWith("Error: ArgumentOutOfRangeException in QuestManager.Start"));
        // Step 2 has not started yet, so reaching its point now does nothing.
        QuestEvents.RaisePointReached("p");
        Assert.DoesNotContain("[QuestManager] Завершён: Go", Lines);
        QuestEvents.RaiseMessageDecoded("m");
        Assert.Contains("[QuestManager] Старт шага 2/2: Go", Lines);
        Assert.False(chainFinished);
        // Only a raise after step 2 has started finishes it and fires AllQuestsFinished.
        QuestEvents.RaisePointReached("p");
        Assert.True(chainFinished);
    }
}
