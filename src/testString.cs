/*
 * Logs a template string and every bracketed placeholder in it. The lazy pattern stops each match
 * at the first closing bracket, so [name], [game_name] and [money] come out as separate matches.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;

public class testString : MonoBehaviour {

  // Use this for initialization
  void Start () {

    string _string = "Muy buenas [name]. Queremos que nos hagas un unboxing del juego [game_name] que salió al mercado hace unos meses. Te pagaremos [money]€. ¿Cómo lo ves?";
    Debug.Log("String: " + _string);

    Match m = Regex.Match(_string, @"\[.+?\]");

    Debug.Log("Empty: " + m.Value);
    Debug.Log("MatchResult: " + m.Value);

    while (m.Success)
    {
      Debug.Log("Match: " + m.Value); 
      m = m.NextMatch();
    }
    

  }
	
	// Update is called once per frame
	void Update () {
	
	}
}
