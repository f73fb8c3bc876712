/*
 * Loads game data through DAOExcel, passes a filter and a comparison to FillData, and logs the
 * Season, Type and Name of each entry it then holds.
 */
using UnityEngine;
using DAO;

public class TestBD : MonoBehaviour
{
    private void Start()
    {
        DAOExcel.loadGame();

        Food_datas food_Datas = new Food_datas();
        food_Datas.FillData( o => o.House <= 2 && o.Level <= 10 && o.Endless == 0 && (o.Season == 0 || o.Season == 1), (p1, p2) => {
            // The comparison ranks a higher Season before a lower one and breaks ties by ascending
            // Type.
            int c = p2.Season.CompareTo(p1.Season);
            if(c != 0)
                return c;
            int c2 = p1.Type.CompareTo(p2.Type);
            return c2;
        });

        foreach (Food_data food_data in food_Datas)
        {
            Debug.Log(food_data.Season + " " + food_data.Type + " " + food_data.Name);
        }

        
     }

    // Update is called once per frame
    void Update()
    {
        
    }
}
