// Missing project class: MiniGamePuzzleData, the levels of MiniGamePuzzle (connect each pair of
// equal colours, filling the whole board). A level is size*size comma-separated values read row
// by row into cell (k / size, k % size); 0 is an empty cell and 1..colors mark the two ends of each
// colour. In each level colour c < colors joins the two ends of row c - 1, and the last colour
// winds row by row through the remaining rows.
public static class MiniGamePuzzleData
{
    public static string[] data5x5_4 = {
        "1,0,0,0,1,2,0,0,0,2,3,0,0,0,3,4,0,0,0,0,4,0,0,0,0"
    };
    public static string[] data5x5_5 = {
        "1,0,0,0,1,2,0,0,0,2,3,0,0,0,3,4,0,0,0,4,5,0,0,0,5"
    };
    public static string[] data6x6_5 = {
        "1,0,0,0,0,1,2,0,0,0,0,2,3,0,0,0,0,3,4,0,0,0,0,4,5,0,0,0,0,0,5,0,0,0,0,0"
    };
    public static string[] data6x6_6 = {
        "1,0,0,0,0,1,2,0,0,0,0,2,3,0,0,0,0,3,4,0,0,0,0,4,5,0,0,0,0,5,6,0,0,0,0,6"
    };
    public static string[] data7x7_6 = {
        "1,0,0,0,0,0,1,2,0,0,0,0,0,2,3,0,0,0,0,0,3,4,0,0,0,0,0,4,5,0,0,0,0,0,5,6,0,0,0,0,0,0,6,0,0,0,0,0,0"
    };
    public static string[] data7x7_7 = {
        "1,0,0,0,0,0,1,2,0,0,0,0,0,2,3,0,0,0,0,0,3,4,0,0,0,0,0,4,5,0,0,0,0,0,5,6,0,0,0,0,0,6,7,0,0,0,0,0,7"
    };
}
