/*
 * Screen that only opens and closes: In runs the base transition and FillData and then the
 * callback, and OnButtonClose plays Out. FillData returns early while loading and fills nothing
 * otherwise. GetBoxItem clones the template item box under trContent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPartyScreen: UIGenericScreen 
{
    public UIGenericItemBox origianlBoxItem;

    public Transform trContent;
  
    public GameObject goButtonGo;

    public Text textLimit;

    public GameObject goYoucant;
  
    private int maxFriends = 0;


    protected override void FillData()
    {
        if (Game.instance.loading)
            return;
    }

   



    public override void In(delegate_InFinished callback = null)
    {
        base.In();

        FillData();

        // The callback is invoked directly after FillData.
        if (callback != null)
            callback();
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();

        if (callback != null)
            callback();
    }

    void Update()
    {
    }

 
 

    void NextState()
    {
       
    }
  

    public void OnButtonClose()
    {
        Out();
    }

    public void ScrollDown()
    {
    }

    public void ScrollUp()
    {
    }

    public void OnButtonGoClicked()
    {
   
    }


    private UIGenericItemBox GetBoxItem()
    {
        // Position and scale are reset after reparenting so the clone sits at the container's
        // origin at unit scale.
        GameObject go = GameObject.Instantiate(origianlBoxItem.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.SetParent(trContent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);

        return go.GetComponent<UIGenericItemBox>();
    }

}
