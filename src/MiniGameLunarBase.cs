/*
 * A landing pad that judges the ship's first touch on it. The judgement uses the ship's recorded
 * vertical speed and the contact direction, and the result is reported to MiniGameLunar before the
 * round ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameLunarBase : MonoBehaviour {

	private bool landed;
	public enum Etype{x1,x2,x3,x4}
	public Etype multiplicator;
	public Text referenceText;
	float enterSpeed;

	// Use this for initialization
	void Start () {

	}

	public void Init(){
		landed = false;
		int mult = 1;
		if (multiplicator == Etype.x2) {
			mult = 2;
		} else if (multiplicator == Etype.x3) {
			mult = 3;
		} else if (multiplicator == Etype.x4) {
			mult = 4;
		}
		referenceText.text = "x" + mult;
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if (!landed) {
			MiniGameLunarModule lunarModule = coll.gameObject.GetComponent<MiniGameLunarModule> ();
			if (lunarModule != null) {
				// Uses the velocity the module recorded in its last FixedUpdate, not the
				// post-contact velocity.
				enterSpeed = Mathf.Abs (lunarModule.GetLastVelocity ().y);
				if (coll.contacts.Length > 0) {
					// A contact whose normal is more horizontal than vertical, or points upward,
					// is forced to count as a crash.
					if (Mathf.Abs (coll.contacts [0].normal.x) > Mathf.Abs (coll.contacts [0].normal.y) || coll.contacts [0].normal.y > 0) {
						enterSpeed = 1000000f;
					}
				}
				landed = true;
				float scoreFactor = 1.2f;
				// The rating falls 83.3 per unit of speed, and anything under 40 is a crash, so
				// the limit is 0.72. Speed 0.5 rates 58.3 and lands; speed 0.8 rates 33.3 and
				// crashes.
				float good = Mathf.Max (0f, -(100f / scoreFactor) * enterSpeed + 100f);
				float mult=1f;
				if (good < 40f) {
					(MiniGameController.currentMiniGame as MiniGameLunar).LunarLanded (false, mult);
					(MiniGameController.currentMiniGame as MiniGameLunar).module.goFXExplosion.SetActive (true);

				} else {
					if (multiplicator == Etype.x2) {
						mult = 2;
					} else if (multiplicator == Etype.x3) {
						mult = 3;
					} else if (multiplicator == Etype.x4) {
						mult = 4;
					}
					(MiniGameController.currentMiniGame as MiniGameLunar).LunarLanded (true, mult);
				}
				MiniGameController.currentMiniGame.EndRound ();
			}
		}
	}
}
