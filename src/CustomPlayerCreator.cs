/*
 * Builds an avatar from the data string at startup and hands it to the customizer. Start loads
 * game data through DAOExcel, then runs cLoad, which turns the cloth items selected by data into
 * Avatar_pieces and wraps them in an AvatarData. cLoad then customizes with a callback that plays
 * animation_start and enables every renderer under the customizer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DAO;

public class CustomPlayerCreator : MonoBehaviour
{
    public AvatarData avatar;
    public PlayerCustomizer customizer;
    public Animator anim;
    public string animation_start;
    /// <summary>
    /// Must contain '#'. The part before it must parse as an integer, and the part after it is the
    /// filter list passed to DAOExcel.valueInList.
    /// </summary>
    public string data = "0#694,44,744,54,68,71,86,90,91,102,104,120,123,144,157";
    // Start is called before the first frame update
    void Start()
    {
        DAOExcel.loadGame(null);
        Debug.Log("BD init ok");
        Savegames sgs = new Savegames();
        sgs.GetAll();
        Debug.Log("count=" + sgs.Count);
        StartCoroutine(cLoad());
    }

    IEnumerator cLoad()
    {
        //INIT
        var cachos = data.Split("#".ToCharArray());

        Avatar_pieces pieces = new Avatar_pieces();
        Cloth_items its = new Cloth_items();
        its.FillData(o => DAOExcel.valueInList(o.Id, cachos[1]));

        foreach (var p in its)
        {
            Avatar_piece n = new Avatar_piece();
            n.Enum_type = p.Type;
            n.Type = p.Model;
            n.Variation = p.Variation;
            n.Color = p.Color;
            n.Default_type = 0;
            n.Default_variation = 0;
            n.Default_color = 0;
            n.Id_savegame = 0;
            n.Id_youtuber = 0;
            pieces.Add(n);
        }

        avatar = new AvatarData(pieces, int.Parse(cachos[0]));
        customizer.Customize(avatar, delegate ()
        {
            anim.Play(animation_start);
        }, true);

        var r = (customizer.gameObject).GetComponentsInChildren<Renderer>();
        for (int i = 0; i < r.Length; i++)
        {
            Renderer mr = r[i];
            mr.enabled = true;
        }


        // All the work above runs in the coroutine's first step, before this single yield.
        yield return null;

    }
}
