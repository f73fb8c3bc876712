/*
 * Gives moral-system tuning rows by subscriber count. Both tables are loaded once and sorted by
 * Subs ascending. Each lookup returns the row with the smallest Subs at or above the channel's
 * count, or the highest tier when the count is above every threshold.
 */
using DAO;

public static class MoralSystemDAO
{

    public enum Type
    {
        content,
        publication,
        expose
    }

    public enum Action
    {
        encargo,
        video,
        repeat,
        response,
        talk,
        evento,
        selfie_outside,
        selfie_in_house
    }

    static Moral_system_datas _datasAll;
    static Moral_system_actions_datas _actionsAll;

    /// <summary>
    /// For example, with rows at 1000, 10000 and 100000 subscribers, 5000 gives the 10000 row and
    /// 200000 gives the 100000 row. Types are matched by enum name, and the result is null when no
    /// row has that type.
    /// </summary>
    public static Moral_system_data GetMoralDecreaseRange(Type type, long channelSubs)
    {
        if (_datasAll == null)
        {
            _datasAll = new Moral_system_datas();
            _datasAll.FillData(md => true, (a, b) => a.Subs.CompareTo(b.Subs));
        }
        Moral_system_data ret = null;

        for (int i = 0; i < _datasAll.Count; i++)
        {
            if (_datasAll[i].Type == type.ToString() && _datasAll[i].Subs >= channelSubs)
            {
                if (ret == null || ret.Subs > _datasAll[i].Subs)
                {
                    ret = _datasAll[i];
                }
            }
        }
        if (ret == null)
        {
            // Because of the ascending sort, scanning backwards finds the largest Subs row of the
            // type.
            for (int i = _datasAll.Count - 1; i >= 0; i--)
            {
                if (_datasAll[i].Type == type.ToString())
                {
                    ret = _datasAll[i];
                    break;
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// Works the same way as GetMoralDecreaseRange, but a row must also match the action's enum
    /// name.
    /// </summary>
    public static Moral_system_actions_data GetMoralAction(Type type, Action action, long channelSubs)
    {
        if (_actionsAll == null)
        {
            _actionsAll = new Moral_system_actions_datas();
            _actionsAll.FillData(md => true, (a, b) => a.Subs.CompareTo(b.Subs));
        }
        Moral_system_actions_data ret = null;

        for (int i = 0; i < _actionsAll.Count; i++)
        {
            if (_actionsAll[i].Type == type.ToString() && _actionsAll[i].Action == action.ToString() && _actionsAll[i].Subs >= channelSubs)
            {
                if (ret == null || ret.Subs > _actionsAll[i].Subs)
                {
                    ret = _actionsAll[i];
                }
            }
        }
        if (ret == null)
        {
            for (int i = _actionsAll.Count - 1; i >= 0; i--)
            {
                if (_actionsAll[i].Type == type.ToString() && _actionsAll[i].Action == action.ToString())
                {
                    ret = _actionsAll[i];
                    break;
                }
            }
        }
        return ret;
    }

}
