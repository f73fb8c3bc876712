/*
 * Logs the data table as lines holding a running id, a row number, a column number and the cell
 * value, skipping cells that hold "-". Rows are numbered 1 to 30 and the 11 columns 14 to 24, so
 * each output line places one filled cell.
 */
using UnityEngine;

public class GenerateInsertsAdequation : MonoBehaviour
{

    /// <summary>
    /// Each of the 30 rows must have at least 11 entries, since Start reads indices 0 to 10 of rows
    /// 0 to 29.
    /// </summary>
    string[][] data=
{
new string[]{"2", "4", "4", "5", "4", "1", "-", "-", "4", "1", "1"}, //row 1
new string[]{"2", "4", "4", "5", "4", "1", "-", "-", "4", "1", "1"},
new string[]{"2", "4", "4", "5", "4", "1", "-", "-", "4", "1", "1"},
new string[]{"-", "-", "-", "-", "2", "2", "2", "3", "-", "-", "5"},
new string[]{"3", "2", "-", "2", "3", "4", "3", "4", "-", "2", "4"},
new string[]{"5", "3", "5", "5", "3", "-", "-", "-", "-", "-", "-"},
new string[]{"5", "3", "5", "5", "3", "-", "-", "-", "-", "-", "-"},
new string[]{"5", "3", "5", "5", "3", "-", "-", "-", "-", "-", "-"},
new string[]{"2", "5", "3", "3", "1", "5", "3", "2", "4", "4", "-"},
new string[]{"2", "5", "3", "3", "1", "5", "3", "2", "4", "4", "-"},
new string[]{"2", "5", "3", "3", "1", "5", "3", "2", "4", "4", "-"},
new string[]{"-", "-", "-", "-", "4", "2", "-", "-", "5", "5", "-"},
new string[]{"-", "-", "-", "-", "4", "2", "-", "-", "5", "5", "-"},
new string[]{"-", "-", "-", "-", "5", "-", "-", "-", "5", "5", "-"},
new string[]{"-", "-", "-", "-", "5", "-", "-", "-", "5", "5", "-"},
new string[]{"3", "2", "5", "5", "3", "-", "3", "2", "4", "-", "3"},
new string[]{"3", "2", "5", "5", "3", "-", "3", "2", "4", "-", "3"},
new string[]{"2", "3", "-", "1", "3", "-", "-", "-", "4", "5", "-"},
new string[]{"2", "1", "-", "-", "-", "3", "2", "4", "-", "-", "2"},
new string[]{"1", "2", "-", "-", "-", "2", "4", "5", "-", "-", "1"},
new string[]{"1", "2", "-", "-", "-", "2", "4", "5", "-", "-", "1"},
new string[]{"-", "2", "-", "-", "-", "-", "5", "-", "2", "-", "2"},
new string[]{"-", "2", "-", "-", "-", "-", "5", "-", "2", "-", "2"},
new string[]{"2", "1", "3", "-", "-", "5", "-", "-", "1", "-", "-"},
new string[]{"2", "1", "3", "-", "-", "5", "-", "-", "1", "-", "-"},
new string[]{"2", "1", "3", "-", "-", "5", "-", "-", "1", "-", "-"},
new string[]{"-", "-", "-", "-", "-", "-", "1", "2", "-", "3", "5"},
new string[]{"-", "-", "-", "-", "-", "-", "1", "2", "-", "3", "5"},
new string[]{"5", "3", "5", "5", "-", "1", "2", "3", "-", "-", "2"},
new string[]{"5", "3", "5", "5", "-", "1", "2", "3", "-", "-", "2"}
};
    // Start is called before the first frame update
    void Start()
    {
        string insert = string.Empty;
        int id = 1;
        for(int i = 1; i <= 30; i++) {
          for(int j = 14; j <= 24; j++) {
            // Shifts the 1-based row and the 14-based column back to array indices: i=3, j=19
            // reads data[2][5].
            string r = data[i-1][j-14];
            if(r != "-") {
              // Each line ends with a newline, and id grows only here, so ids run 1, 2, 3 without
              // gaps over the kept cells.
              insert += id + " " + i + " " + j + " " + r + "\n";
              id ++;
            }

          }
        }

        // The whole text goes out as one log message after both loops finish.
        Debug.Log(insert);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
