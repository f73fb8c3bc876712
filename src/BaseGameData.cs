/*
 * Holds the lookup tables a cooking round is built from (tools, mains, toppings, dishes, moods,
 * clients and one drink), which subclasses fill through the abstract Load methods. It also holds
 * shared timing formulas for the cooking minigame. LoadData runs the loaders in a fixed order and
 * loads clients last, sized from the active challenge when there is one. Dishes link a main to the
 * tool that cooks it, and GetToolFromMain reads that link back.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseGameData : IGameData
{
    public static string dataPath = "Cocina/Data/";
    public static float minigameLogFactorVel = 0.7f;
    public static float minigameLogMult2 = 0.1f;

    public Dictionary<int, ToolData> Tools = new Dictionary<int, ToolData>();
    public Dictionary<int, MainData> Mains = new Dictionary<int, MainData>();
    public Dictionary<int, ToppingData> Toppings = new Dictionary<int, ToppingData>();
    public Dictionary<int, DishData> Dishes = new Dictionary<int, DishData>();
    public Dictionary<int, MoodData> Moods = new Dictionary<int, MoodData>();
    public Dictionary<int, ClientData> Clients = new Dictionary<int, ClientData>();
    public DrinkData Drink = new DrinkData();

    public abstract void LoadTools();
    public abstract void LoadMains();
    public abstract void LoadToppings();
    public abstract void LoadDishes();
    public abstract void LoadClientMoods();
    public abstract void LoadClients(int comensalesNumber = 20);

    public virtual void LoadData()
    {
        LoadTools();
        LoadMains();
        LoadToppings();
        LoadDishes();
        LoadClientMoods();
        // With an active challenge the client count is read from its data; otherwise the default
        // of 20 is used.
        if (DesafioCocina.desafioData != null)
        {
            int comensales = DesafioDAO.getNumeroComensales(DesafioCocina.desafioData);
            LoadClients(comensales);
        }
        else
        {
            LoadClients(20);
        }
    }

    /// <summary>
    /// Reads Dishes by keys 0 up to Count-1, so it relies on dishes being stored under consecutive
    /// keys from 0. It returns the tool of the first dish whose main matches, or -1 when none does.
    /// </summary>
    public int GetToolFromMain(int main)
    {
        for (int i = 0; i < Dishes.Count; i++)
        {
            if (Dishes[i].Main == main)
                return Dishes[i].Tool;
        }
        return -1;
    }

    /// <summary>
    /// Skill shortens the cooking time by skill^0.7 × 0.1. With skill 100, 100^0.7 ≈ 25.1 gives a
    /// bonus of about 2.51, so a base time of 10 becomes about 7.49.
    /// </summary>
    public static float calculateSpeedCocinando(float skillAmount, float baseTime)
    {
        float time = baseTime;
        float bonus = Mathf.Pow(skillAmount, minigameLogFactorVel) * minigameLogMult2;
        return time - bonus;
    }

    /// <summary>
    /// Uses the same bonus as calculateSpeedCocinando but adds it, so skill lengthens the time
    /// before burning: skill 100 turns a base of 10 into about 12.51.
    /// </summary>
    public static float calculateSpeedQuemando(float skillAmount, float baseTime)
    {
        float time = baseTime;
        float bonus = Mathf.Pow(skillAmount, minigameLogFactorVel) * minigameLogMult2;
        return time + bonus;
    }

    public class ClientData
    {
        public float Delay;
        public int MinimumSpots;
        public List<int> Types = new List<int>();

        /// <summary>
        /// MinimumSpots starts at -1 and Delay at 0 until the loader sets them.
        /// </summary>
        public ClientData()
        {
            Delay = 0f;
            MinimumSpots = -1;
        }
    }

    public class MainData
    {
        public int Id;
        public string Model3D;
    }

    public class DishData
    {
        public int Type;
        public int Tool;
        public int Main;
        public int Topping;
        public int Score;
        public List<int> Requirements;

        /// <summary>
        /// All ids and the score start at -1, and Requirements stays null until assigned.
        /// </summary>
        public DishData()
        {
            Type = Tool = Main = Topping = Score = -1;
        }
    }

    public class MoodData
    {
        public int Id;
        public float PatienceMin;
        public float ScoreMulti;
        public char ComboChain;
        public string Matcher;
        public int Reaction;
        public float RestScoreMulti;
    }

    public class ToolData
    {
        public int Id;
        public int Level;
        public float CookTime;
        public float OvercookTime;
        public string Model3D;
        public string Icon;
        public int IdTechnique;
    }

    public class ToppingData
    {
        public int Id;
        public string Model3D;
    }

    public class DrinkData
    {
        public int Id;
        public float Time;
        public string Model3D;
    }
}
