using UnityEngine;
using DAO;

public abstract class Story  {

    public enum StoryEvent
    {
        GameStart = 0,
        HourlyUpdate = 1,
        VideoEnd = 2,
        EnterHouse = 3,
        VideoPublish = 4,
        VideoHourlyUpdate = 5,
        DailyUpdate = 6
    }

	public DAO.Story data;
	public bool active = false;

    protected bool _finished = false;
    public bool IsFinished { get { return _finished; } }
    protected bool _success = false;
    public bool IsSuccess { get { return _success; } }

    public abstract void GenerateFirstTime(Story_data story_type, float duration);

	public abstract void CreateStory(Story_data story_type, float duration, bool cheatMode = false);

    public virtual void AcceptStory()
    {
        active = true;
        Debug.Log("Accept story!!");
        Engine.Get().missions.SetProgressByObjective("mis_accept_order", 1);
    }

	public abstract void CancelStory();

	public abstract void UpdateStory();

    /// <summary>
    /// Returns true when the story is over; isSuccess is written only on some paths, so callers
    /// should preset it.
    /// </summary>
    public abstract bool CheckCompleteStory(StoryEvent eventTrigger, object refObject, ref bool isSuccess);

	public abstract void SaveStory();

	public abstract string GetBrief();

    public abstract string GetAgendaTitle();

	public virtual void LoadStory(DAO.Story story)
    {
        this.active = true;
    }

	public float GetReward()
    {
        return YoutuberController.getExperecienceLevelPercent(Game.instance.GetEngine().youtuber.GetLevel(), 15);
    }

	public void AssignStory(long idColab)
	{
		this.data.Id_colaborator = idColab;
	}

    /// <summary>
    /// Yields 1 to 5 from the sum of the three params plus one, e.g. params 2, 3, 4 give paramSum 10 and
    /// result 1; a null story gives 2.
    /// </summary>
    public static int GetSimpleRandom(DAO.Story s)
    {
        int paramSum = 1;
        if(s != null)
        {
            paramSum += (int)s.Param1;
            paramSum += (int)s.Param2;
            paramSum += (int)s.Param3;
        }
        // Casting a negative param can make paramSum negative, and C# remainder keeps the sign, so the
        // result can drop below 1.
        return 1 + (paramSum) % 5;
    }


}
