/*
 * Hides every relation indicator, turns on the one chosen by relationYoutuber, then runs the base
 * hover.
 */
using UnityEngine;

public class HoverRelations : NewHover {
	public int relationYoutuber;
	public GameObject[] relationTypes;

	public override void ActiveHover()
	{
		for (int i = 0; i < relationTypes.Length; i++) {
			relationTypes[i].SetActive(false);
		}

		// Values 0 to 3 and 7 use the same index. 4 goes to index 8, 5 to 4, 6 to 5 and 8 to 6.
		// Any other value leaves all indicators hidden.
		if (relationYoutuber == 0) {
			relationTypes[0].SetActive(true);
		}
		else if (relationYoutuber == 1) {
			relationTypes[1].SetActive(true);
		}
		else if (relationYoutuber == 2) {
			relationTypes[2].SetActive(true);
		}
		else if (relationYoutuber == 3) {
			relationTypes[3].SetActive(true);
		}
		else if (relationYoutuber == 5) {
			relationTypes[4].SetActive(true);
		}
		else if (relationYoutuber == 6) {
			relationTypes[5].SetActive(true);
		}
		else if (relationYoutuber == 8) {
			relationTypes[6].SetActive(true);
		}
		else if (relationYoutuber == 7) {
			relationTypes[7].SetActive(true);
		}
		else if (relationYoutuber == 4) {
			relationTypes[8].SetActive(true);
		}

		base.ActiveHover();
	}	
}
