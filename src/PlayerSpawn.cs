/*
 * Spawn point whose SetupPlayer adds the AI component chosen by aiPlayer to a player and
 * configures it from the inspector fields; its child objects are destroyed on Start.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour {
	public enum AI {
		None, PhotoCall, Party
	}

	public bool isMainPlayer;
	public bool overrideDresscode;
	public ClothDAO.Dresscode dresscode;
	public ClothDAO.DresscodeColor color;
	public AI aiPlayer;
	public bool onlyPose;
	public bool drink;
	public bool sellsStuff;
	public bool sellsConsole;
	public bool sellsGames;
	public bool dance = true;

	// Use this for initialization
	void Start () {
		foreach (Transform c in transform) {
			Destroy (c.gameObject);
		}
	}

	/// <summary>
	/// AI.None and any unlisted value both map to AI_Dummy.
	/// </summary>
	System.Type GetAI() {
		switch (aiPlayer) {
		case AI.PhotoCall:
			return typeof (AI_Photocall);
		case AI.None:
			return typeof (AI_Dummy);
		case AI.Party:
			return typeof (AI_Party);
		}
		return typeof (AI_Dummy);
	}

	public void SetupPlayer(PlayerStateManager psm) {
		AI_Base ai = psm.gameObject.AddComponent (GetAI()) as AI_Base;
		if (ai is AI_Photocall) {
			(ai as AI_Photocall).startPosing = onlyPose;
			if (drink)
				psm.GiveDrink ();
		} else if (ai is AI_Party) {
			var alaUtu = ai as AI_Party;

			alaUtu.onlyDance = dance;
			alaUtu.onlyDrink = drink;
			psm.GiveDrink ();
		}
		psm.currentAI = ai;
		psm.sellsStuff = sellsStuff;
		// Init runs only after the AI fields are set. Party players always get a drink, photocall
		// players only when drink is set, and the alert sign shows if any sell flag is set.
		ai.Init ();
		if (sellsGames || sellsConsole || sellsStuff) {
			psm.ShowAlertSign ();
		}
	}

}
