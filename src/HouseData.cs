/// <summary>
/// Holds parallel static tables of per-house values, one entry per member of names in declaration
/// order. Every array has six elements, and the other data files read them by the engine's
/// current_house index: gamesSpace caps owned games, and consolesSpace caps owned platforms other
/// than the PC. Adding a house means adding an enum member and extending every array at that same
/// position, or indexing by the new house throws. slotsDespensa is a single value shared by all
/// houses.
/// </summary>
public class HouseData
    {
        public enum names
        {
            Padres,     
            Piso,
            Loft,
            Apartamento,
            Mansion,
            Estacion,
        }

        public static int[] alquiler = { 0, 80, 320, 950, 2500, 6000 };
        public static int[] paga = { 50, 50, 0, 0, 0, 0 };
        public static float[] mudanza = { 0, 100, 500, 2000, 10000, 0 };
        public static int[] internet = { 1, 4, 8, 16, 32, 64 };
        public static int[] puestos = { 1, 1, 2, 3, 4, 5 };
        public static bool[] study = { true, false, false, false, false, false };
        public static int[] levelReq = { 0, 0, 0, 10, 25, 30 };
        public static int[] moneyReq = { 1, 160, 0, 0, 0, 100000 };
        public static int[] consolesSpace = { 2, 4, 6, 10, 20, 35 };
        public static int[] gamesSpace = { 15, 30, 50, 75, 120, 200 };
        public static int[] guests = { 2, 3, 5, 8, 10, 15 };
        public static string[] food = { "_food_free", "_food_pay", "_food_pay", "_food_pay", "_food_pay", "_food_pay" };
        public static bool[] courses = { false, true, true, true, true, true };
        public static bool[] xaxa = { false, true, true, true, true, true };
        public static bool[] homemate = { false, true, false, false, false, false };
        public static int[] songsSpace = { 15, 30, 50, 75, 120, 200 };
        public static int[] smallInstrumentSpace = { 3, 4, 5, 7, 9, 9 };
        public static int[] mediumInstrumentSpace = { 1, 2, 2, 3, 3, 3 };
        public static int[] largeInstrumentSpace = { 0, 0, 1, 1, 2, 2 };


        public static int slotsDespensa = 20;
        public static int[] recetasSpace = { 15, 30, 50, 75, 120, 200 };

    }
