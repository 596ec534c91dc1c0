/*
 * Turns reported scores into skin unlocks. Awake sizes one condition flag per skin and registers
 * for RecordScore notifications. Each notification reads "Score", sets the flag of every threshold
 * reached and then ORs each flag into the matching skin's unlocked state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour
{
    private bool[] isConditionCompleted;
    private int score;
    private int[] scoreThreshold = new int[]{100,200,300};

    private void Awake()
    {
        // Index i here lines up with skin i in skinSOManager.data. The threshold checks write
        // indices 0 to 2, so they assume at least three skins.
        isConditionCompleted = new bool[SimpleSingleton<MainProcess>.Instance.skinSOManager.data.Count];
        NotificationCenter.Instance.AddObserver(this, NotificationCenter.EventName.RecordScore);
    }

    public void RecordScore(NotificationCenter.Notification NotificationData)
    {
        score = (int)NotificationData.data["Score"];
        CheckAchievement();
    }

    private void CheckAchievement()
    {
        switch (SimpleSingleton<MainProcess>.Instance.currentGameMode)
        {
            case MainProcess.GameMode.Time:
                break;
            case MainProcess.GameMode.Unlimited:
                break;
        }

        // The checks are independent. A score of 250 sets conditions zero and one but not two.
        // Flags are never cleared, so they accumulate across scores.
        if (score >= scoreThreshold[0])
        {
            isConditionCompleted[(int)SkinCondition.zero] = true;
        }
        if (score >= scoreThreshold[1])
        {
            isConditionCompleted[(int)SkinCondition.one] = true;
        }
        if (score >= scoreThreshold[2])
        {
            isConditionCompleted[(int)SkinCondition.two] = true;
        }
        
        UnlockNewSkin();
    }

    private void UnlockNewSkin()
    {
        for (int i = 0; i < SimpleSingleton<MainProcess>.Instance.skinSOManager.data.Count; i++)
        {
            // The OR means a skin that is already unlocked stays unlocked, even when its condition
            // is false.
            SimpleSingleton<MainProcess>.Instance.skinSOManager.data[i].skinData.isUnlocked |= isConditionCompleted[i];
        }
    }

    private enum SkinCondition
    {
        zero = 0,
        one,
        two,
        three
    }
}
