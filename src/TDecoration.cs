/*
 * Decoration object whose unique id is its decoration type cast to int.
 */
using UnityEngine;

public class TDecoration : TObject
{
    public DecorationDAO.TYPE type;
  

    public override int GetUniqueID()
    {
        return (int)type;
    }
}
