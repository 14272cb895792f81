/*
 * Offers extra points toward the level's zombie goals and grants them when selected. GetData picks
 * a target: all goals, the goal most needed, the goal least needed, or a random goal. It then
 * sizes the award with GetCount. Select adds that count to every goal, or to the one goal stored
 * by index.
 */
using UnityEngine;

public class BonusPoints : BonusItem
{
    public BonusPointSelectionType selectionType;
    public BonusPointCountType countType;

    public int countValue;
    public int bonusCount;

    public BonusPoints()
    {
    }

    public override BonusItemData GetData(LevelManager m)
    {
        ZombieGoal[] goals = m.zombieGoals;
        BonusItemData d = new BonusItemData(this);

        if(selectionType == BonusPointSelectionType.ALL)
        {
            d.itemName = "Points for all zombies";
            // For ALL, the count is sized from the largest remaining total among the goals.
            int largestCount = 0;
            for(int i = 0; i < goals.Length; i++)
            {
                if(goals[i].remaining > largestCount)
                {
                    largestCount = goals[i].remaining;
                }
            }

            d.count = GetCount(largestCount);
            return d;
        }

        int ind = -1;
        switch(selectionType)
        {
            case BonusPointSelectionType.MOSTNEEDED:
            {
                // The search starts at 0 and uses a strict comparison, so goals with nothing
                // remaining never win. If every goal is at 0, ind stays -1 and a random goal is
                // used.
                int max = 0;
                for(int i = 0; i < goals.Length; i++)
                {
                    if(goals[i].remaining > max)
                    {
                        max = goals[i].remaining;
                        ind = i;
                    }
                }
                break;
            }

            case BonusPointSelectionType.LEASTNEEDED:
            {
                // Zero counts can win here. Remaining {3, 0, 5} picks index 1, and GetCount(0)
                // then returns bonusCount. The code falls back to a random goal only when every
                // goal is at 0.
                int min = int.MaxValue;
                bool allHaveZeroRemaining = true;
                for(int i = 0; i < goals.Length; i++)
                {
                    if(goals[i].remaining > 0)
                    {
                        allHaveZeroRemaining = false;
                    }

                    if(goals[i].remaining < min)
                    {
                        min = goals[i].remaining;
                        ind = i;
                    }
                }
                if(allHaveZeroRemaining)
                {
                    ind = -1;
                }
                break;
            }
        }

        if(ind == -1)
        {
            ind = Random.Range(0, goals.Length);
        }

        d.itemName = goals[ind].settings.displayName + " points";
        d.count = GetCount(goals[ind].remaining);
        d.index = ind;
        return d;
    }

    public override void Select(LevelManager m, BonusItemData d, Vector3 pos)
    {
        ZombieGoal[] goals = m.zombieGoals;

        if(selectionType == BonusPointSelectionType.ALL)
        {
            for(int i = 0; i < goals.Length; i++)
            {
                m.hud.points.AddPoints(goals[i], d.count, pos);
            }
        }
        else
        {
            // Reads d.index, which GetData set for the same selection type. For ALL the index
            // stays 0 and is not read.
            m.hud.points.AddPoints(goals[d.index], d.count, pos);
        }
    }
    
    protected int GetCount(int needed)
    {
        if(needed == 0)
        {
            return bonusCount;
        }

        if(countType == BonusPointCountType.AMOUNT)
        {
            return countValue;
        }

        // Relative mode adds countValue to the amount needed and falls back when the sum is not
        // positive. Needed 5 with countValue -2 gives 3. With countValue -7 the result is needed -
        // 1, which is 4. Needed 1 with countValue -3 ends at 1.
        int result = needed + countValue;
        if(result <= 0)
        {
            //If it's <= 0, set it to one less than the needed
            result = needed - 1;
        }

        if(result <= 0)
        {
            //If that made it <= 0, just set it to the needed
            result = needed;
        }

        return result;
    }
}
