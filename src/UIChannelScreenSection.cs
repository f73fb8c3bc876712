/*
 * Base for channel screen tabs; FillData is an empty hook for subclasses.
 */
using UnityEngine;


public class UIChannelScreenSection : MonoBehaviour
{

    
    public bool force_update;

    public virtual void FillData(DAO.Channel channel)
    {

        
    }

   

}
