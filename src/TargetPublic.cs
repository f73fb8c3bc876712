/*
 * Serializable four-value audience profile; the four-argument constructor raises negative inputs
 * to 0 but sets no upper limit, and the empty constructor leaves every value at 0.
 */
using UnityEngine;
using DAO;

[System.Serializable]
public class TargetPublic
{

    public float serious_humour;
    public float knowledge_entertainment;
    public float age;
    public float sex;

    //Default publics
    public TargetPublic()
    {
       
    }

    public TargetPublic(float h, float e, float a, float s)
    {
        if (h < 0) h = 0;
        if (e < 0) e = 0;
        if (a < 0) a = 0;
        if (s < 0) s = 0;
        this.serious_humour = h;
        this.knowledge_entertainment = e;
        this.age = a;
        this.sex = s;
    }
}
