/*
 * Serializable value holder for one of three video campaign types, with its price, reward, level,
 * house and motivation flag, all filled in by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class PromoteData
{
	public enum TYPE { VideoCamp1, VideoCamp2, VideoCamp3 }

	public TYPE type;
	public float price;
	public float promote_reward;
	public int level;
	public int house;
	public bool motivation;

	public PromoteData(TYPE _type,float _price,float _reward,int _level, int _house,bool _motivation)
    {
		type = _type;
		price = _price;
		promote_reward = _reward;
		level = _level;
		house = _house;
		motivation = _motivation;
    }
}
