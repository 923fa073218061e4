/*
 * Calls QuestManager and AnimatorManager methods directly, without player input, to check their
 * rules on their own. The quest test makes every quest call out of order after one second of play.
 * It expects only the first quest to have started and completed, with its follow-up text and house
 * marker on show. The animator test feeds raw axis values and reads the Animator's floats after
 * one update each.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class RuleTests : Game
{
    [Fact]
    public void QuestsStartOnlyAfterThePreviousIsDoneAndCompleteOnlyOnceStarted()
    {
        Start("MainScene");
        Play("wait 1");
        var quests = Get<QuestManager>();
        // Completing a quest before it has started is expected to change nothing.
        quests.CompleteFirstQuest();
        Assert.False(quests.questFirstCompleted);
        quests.StartFirstQuest();
        quests.StartSecondQuest();
        quests.CompleteFirstQuest();
        quests.StartSecondQuest(); // needs the note as well
        quests.StartThirdQuest();
        quests.CompleteThirdQuest();
        quests.StartForthQuest();
        quests.EndGame();
        Assert.True(quests.questFirstCompleted);
        Assert.False(quests.isSecondQuestStart || quests.isThirdQuestStart || quests.questThirdCompleted || quests.isForthQuestStart);
        Assert.Equal("Отправляйся к дому Скалдрена.", Find("QuestText").GetComponent<TextMeshProUGUI>().text);
        Assert.Contains("MarkerHouse", Shown());
        Assert.DoesNotContain("MarkerQuest", Shown());
    }

    [Fact]
    public void AnimatorGetsSnappedValuesAndSprintOverridesThem()
    {
        Start("MainScene");
        Play("wait 1");
        var animatorManager = Get<AnimatorManager>();
        var animator = Get<Animator>();
        int horizontal = Animator.StringToHash("Horizontal"), vertical = Animator.StringToHash("Vertical");
        // One damped step of 0.02 s over 0.1 s goes a fifth of the way to the snapped value.
        foreach (var (input, snapped) in new[] { (0.5f, 1f), (1.5f, 2f), (-0.3f, -1f), (-1.5f, -2f), (0f, 0f) })
        {
            // Each expected value is a fifth of the way from zero, so every round relies on this
            // idle call bringing both floats back to zero.
            animatorManager.SetIdleAnimation();
            animatorManager.UpdateAnimatorValues(input, input, false);
            // Worked numbers: input 0.5 snaps to 1 and reads 0.2; 1.5 snaps to 2 and reads 0.4;
            // -0.3 snaps to -1 and reads -0.2.
            Assert.Equal(snapped / 5, animator.GetFloat(horizontal), 3);
            Assert.Equal(snapped / 5, animator.GetFloat(vertical), 3);
        }
        animatorManager.SetIdleAnimation();
        animatorManager.UpdateAnimatorValues(0.5f, 0.5f, true);
        // The readings 0.1 and 0.4 are a fifth of 0.5 and of 2. So with sprint the targets are the
        // raw 0.5 across and 2 ahead, not the snapped 1 and 1.
        Assert.Equal(0.1f, animator.GetFloat(horizontal), 3);
        Assert.Equal(0.4f, animator.GetFloat(vertical), 3);
    }
}
