/*
 * Runs a one-time check of life-objective rewards once the game has finished loading. It reads the
 * youtuber's perk and drives matching objectives through SetValueObjective, CheckObjective or
 * AddMoney. After each stage it logs the GetPerkPowerup value of every listed reward, so the log
 * shows how the rewards change as objectives are pushed.
 */
using UnityEngine;

public class TestObjetivos : MonoBehaviour
{
	/// <summary>
	/// Set after the single test run, so Update does nothing on later frames.
	/// </summary>
	private bool _once;
	/// <summary>
	/// Cached by Test before any per-perk method runs; those methods use it and would fail if
	/// called on their own first.
	/// </summary>
	private LifeObjectivesDAO life;
	void Start () 
	{
		
	}

	void Update ()
	{
		// The test waits for a frame where loading is over and the game is loaded, because the
		// engine, youtuber and lifeObjectives are read through Game.instance.
		if(!Game.instance.loading && 
		   Game.instance.loaded &&
		   !_once)
		{
			Test(Game.instance.GetEngine().youtuber.perks);
			_once = true;
		}
	}

	void Test(YoutuberDAO.Perks perk)
	{
		Debug.Log("--------------TESTING PREK " + perk.ToString() + "----------------");
		life = Game.instance.GetEngine().lifeObjectives;

		// Logs the rewards before any objective changes, so the first dump is the baseline to
		// compare against the final dump.
		DebugAllRewards();
		
		// A perk that matches none of these branches gets only the before and after dumps.
		if (perk == YoutuberDAO.Perks.Superstar)
		{
			TestSuperstar();
		}
		else if(perk == YoutuberDAO.Perks.Ricachon)
		{
			TestRicachon();
		}
		else if(perk == YoutuberDAO.Perks.Enrollado)
		{
			TestEnrollado();
		}
		else if(perk == YoutuberDAO.Perks.Lumbreras)
		{
			TestLumbreras();
		}
		else if(perk == YoutuberDAO.Perks.Juerguista)
		{
			TestJuerguista();
		}
		else if(perk == YoutuberDAO.Perks.Romantico)
		{
			TestRomantico();
		}
		
		DebugAllRewards();
		
		Debug.Log("--------------END TESTING PREK "+ perk.ToString() + "----------------");
	}

	void TestSuperstar()
	{
		Debug.Log("1");
		// 1000 * 1000 is 1,000,000 and 2000 * 1000 below is 2,000,000; both are int products well
		// inside the int range.
		life.SetValueObjective("obj_visualizaciones", (1000 * 1000));
		DebugAllRewards();
		life.SetValueObjective("obj_subscriptores", (2000 * 1000));
		DebugAllRewards();
	}

	void TestRicachon()
	{
		Debug.Log("2");
		Game.instance.GetEngine().AddMoney(1000 * 1000);
		DebugAllRewards();
		life.SetValueObjective("obj_accion_marca", (1000 * 1000));
		DebugAllRewards();
	}

	void TestEnrollado()
	{
		Debug.Log("3");
		// The bound is inclusive, so this loop calls CheckObjective 51 times (i = 0 to 50).
		// Likewise, the loops to 100 run 101 times, to 24 run 25 times and to 20 run 21 times.
		for (int i = 0; i <= 50; i = i + 1)
		{
			life.CheckObjective("obj_amigos");
		}
		DebugAllRewards();
		DebugAllRewards();
		for (int i = 0; i <= 100; i = i + 1)
		{
			// No dump follows these chat checks inside this method; the closing DebugAllRewards in
			// Test shows their effect.
			life.CheckObjective("obj_chats");
		}
	}
	
	void TestLumbreras()
	{
		Debug.Log("4");
		DebugAllRewards();
		for (int i = 0; i <= 100; i = i + 1)
		{
			life.CheckObjective("obj_videos");
		}
		DebugAllRewards();
		life.SetValueObjective("obj_visualizaciones", (1000 * 1000));
		DebugAllRewards();
		for (int i = 0; i <= 24; i = i + 1)
		{
			life.CheckObjective("obj_cursos");
		}
		DebugAllRewards();
	}
	
	void TestJuerguista()
	{
		Debug.Log("5");
		DebugAllRewards();
		for (int i = 0; i <= 100; i = i + 1)
		{
			life.CheckObjective("obj_fiestas");
		}
		DebugAllRewards();
		for (int i = 0; i <= 20; i = i + 1)
		{
			life.CheckObjective("obj_besos");
		}
		DebugAllRewards();
	}
	
	void TestRomantico()
	{
		Debug.Log("6");
		for (int i = 0; i <= 20; i = i + 1)
		{
			life.CheckObjective("obj_citas");
		}
		DebugAllRewards();
	}
	
	
	void DebugAllRewards()
	{
		// Each line reads lifeObjectives through the engine instead of the cached field, so this
		// works even before Test has set life. Nine reward kinds are logged, and a row of
		// asterisks separates the dumps.
		Debug.Log(LifeObjectivesDAO.Recompensas.FriendsProgress.ToString() +": " + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.FriendsProgress));
		Debug.Log(LifeObjectivesDAO.Recompensas.MoreThanFriendsProgress.ToString() +": " + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.MoreThanFriendsProgress));
		Debug.Log(LifeObjectivesDAO.Recompensas.NoPartyMood.ToString() +": " + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.NoPartyMood));
		Debug.Log(LifeObjectivesDAO.Recompensas.PartyReward.ToString() +": " + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.PartyReward));
		Debug.Log(LifeObjectivesDAO.Recompensas.PercentageVideoViews.ToString() +": " + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.PercentageVideoViews));
		Debug.Log(LifeObjectivesDAO.Recompensas.ShopPrices.ToString() +": " + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices));
		Debug.Log(LifeObjectivesDAO.Recompensas.StudyTime.ToString() +": " + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.StudyTime));
		Debug.Log(LifeObjectivesDAO.Recompensas.VideoEnergy.ToString() +": " + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.VideoEnergy));
		Debug.Log(LifeObjectivesDAO.Recompensas.VideoRewrds.ToString() +": " + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.VideoRewrds));
		Debug.Log("***********");
	}
}
