/*
 * On start, loads game data, then dresses the menu character with a random avatar and plays its
 * sitting idle animation.
 */
using DAO;
using UnityEngine;

public class UICharMainMenu : MonoBehaviour {

	public Animator anim;
	public PlayerCustomizer customizer;
	
	public void Start()
	{
		DAOExcel.loadGame(null, null, false);
        CustomizeSimple();
    }

    public void CustomizeSimple() 
    {
        // Skipped when no customizer is linked or its object is inactive.
        if (customizer != null && customizer.gameObject.activeSelf) {
            var avatarData = AvatarData.CreateRandom();
            StartCoroutine(customizer.cCustomize(avatarData, null, visibleOnFinish:false));
            anim.Play("anim_sit_idle");
        }
    }
}
