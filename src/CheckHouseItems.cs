/*
 * Debug overlay that survives scene loads and checks that each decoration item and gaming platform
 * record for the current house has a matching object in Game.instance.tObjects. Each button loads
 * the records and searches the object list once per record. It logs an error for each unmatched
 * record and ends with a count.
 */
using UnityEngine;

public class CheckHouseItems : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		// Size and position are fractions of screen width only; at width 1000 this button is 100
		// by 50 at (0, 200), and the next sits right of it at (100, 200).
		if (GUI.Button (new Rect (0, Screen.width * 0.2f, Screen.width * 0.1f, Screen.width * 0.05f), "Check Items")) {
			DAO.Decoration_items s = DecorationDAO.GetAllItemsFromHouse ();
			foreach(DAO.Decoration_item d in s){
				var t=Game.instance.tObjects.Find(o => o is TDecoration && (int)(o as TDecoration).type == d.Id) as TDecoration;
				if(t == null)
					Debug.LogError("Could not get copy of deco id="+d.Id+" "+d.Image_path+" casa="+(Engine.Get().current_house+1));
			}
			Debug.Log("items checked="+s.Count+" casa="+(Engine.Get().current_house+1));
		}

		if (GUI.Button (new Rect (Screen.width * 0.1f, Screen.width * 0.2f, Screen.width * 0.1f, Screen.width * 0.05f), "Check consoles")) {
			DAO.Gaming_platforms gp = new DAO.Gaming_platforms();
			gp.GetAll();
			foreach(DAO.Gaming_platform dg in gp){
				// The record Id is cast to the platform enum, so Ids must match its values.
				var platform=(GamingPlatformDAO.GamingPlatform)dg.Id;
				var t = Game.instance.tObjects.Find(delegate(TObject obj){return obj is TConsole && (obj as TConsole).platform == platform
                    || obj is TPortable && (obj as TPortable).platform == platform
                    || obj is TMobile && (obj as TMobile).platform == platform
                        || obj is TTablet && (obj as TTablet).platform == platform;});
				if(t == null)
					Debug.LogError("Could not get copy of console "+platform.ToString()+" "+Engine.Get().current_house);
			}
			Debug.Log("consoles checked="+gp.Count+" casa="+(Engine.Get().current_house+1));
		}
	}
}
