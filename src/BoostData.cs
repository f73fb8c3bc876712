/*
 * Serializable record of one boost offer (Coffee, RedBalls or CokeAin) with its price, reward,
 * level, house and motivation flag, which the constructor copies in that order.
 */
using UnityEngine;

[System.Serializable]
public class BoostData
{
    public enum TYPE { Coffee, RedBalls, CokeAin }
    public TYPE type;
    public float price;
    public float boost_reward;
    public int level;
    public int house;
    public bool motivation;

    public BoostData(TYPE _type, float _price, float _reward, int _level, int _house, bool _motivation)
    {
        type = _type;
        price = _price;
        boost_reward = _reward;
        level = _level;
        house = _house;
        motivation = _motivation;
    }
}
