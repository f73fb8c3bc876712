/*
 * Models one youtuber character: it wraps a DAO.Youtuber record in stat properties that clamp
 * their values, tracks the current and queued action, and advances the needs energy, hunger,
 * social life and motivation over game time. UpdateStatus is the per-tick entry point. It calls
 * UpdateAttributes, which combines the shared per-action rate tables built by the static
 * constructor with per-instance overrides, perk efficiencies and party offsets. It then runs
 * action-specific timers (jobs, courses, compositions, exams, parties) that end the action and
 * notify the engine. Experience follows a curve (getExperienciePerLevel and getLevel) that is
 * polynomial up to level 100 and linear beyond it. UpdateYoutuberMainLevel writes main and channel
 * levels back into the record and grants talent points; the Init overloads prepare a controller
 * before it is updated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class YoutuberController
{
	public const float expectation_video_points_per_level = 30f;
	/// <summary>
	/// Divisor for every relation increment in IncreaseFriendLevelRelation: an increment of 30
	/// becomes 0.5 before the speed and perk multipliers are applied.
	/// </summary>
	public const float expectation_video_views_per_level = 60f;
	public const float chat_relation_increase = 50f;
	public const float party_relation_increase = 50f;
	/// <summary>
	/// Also used as the default social-life rate of the DoingJob action in the static constructor,
	/// so changing this value changes that rate too.
	/// </summary>
	public const float party_chat_relation_increase = 150f;
	/// <summary>
	/// Maps each motivation outcome to a signed motivation delta, from -60 for UltraBad to +60 for
	/// UltraGood; the static constructor fills it and motivationAction reads it.
	/// </summary>
	public static System.Collections.Generic.Dictionary<YoutuberMotivationLevels, float> motivation_levels;
	public enum YoutuberMotivationLevels {
		UltraBad,
		VeryBad,
		Bad,
		Good,
		VeryGood,
		UltraGood
	}

	/// <summary>
	/// Compares and hashes motivation levels by their integer value; the static constructor passes
	/// an instance of it to the motivation_levels dictionary.
	/// </summary>
	private class MyYoutuberMotivationComparer : System.Collections.Generic.IEqualityComparer<YoutuberMotivationLevels> {
		public bool Equals(YoutuberMotivationLevels x, YoutuberMotivationLevels y) {
			return x == y;
		}
		
		public int GetHashCode(YoutuberMotivationLevels x)    {
			return (int)x;
		}
	};
	
	private static YoutuberController.MyYoutuberMotivationComparer myYoutuberMotivationComparer;

	/// <summary>
	/// Parameters of the experience curve: the total needed for level L, up to 100, is
	/// round(((L-1)*0.7)^3.4 * 1200), so level 2 needs 357; levels past 100 each add the same step
	/// as 99 to 100.
	/// </summary>
	public const float experience_exponent = 3.4f;
	public const float experience_base = 1200f;
	public const float experience_multiplier = 0.7f;
	public const int experience_level_constant = 100;

	/// <summary>
	/// Name pools for GetRandomName, one picked uniformly per call; some names appear in both the
	/// male and the female list.
	/// </summary>
	private static string[] maleNames = {
		"Aaden", "Aarav", "Aaron", "Abdiel", "Abdullah", "Abel", "Abraham", "Abram", "Ace", "Adam", "Adan", "Addison", "Aden", "Aditya", "Adolfo",
		"Adonis", "Adrian", "Adriel", "Adrien", "Aedan", "Agustin", "Ahmad", "Ahmed", "Aidan", "Aiden", "Aidyn", "Alan", "Albert", "Alberto", "Alden",
		"Aldo", "Alec", "Alejandro", "Alessandro", "Selrelia", "Alexander", "Alexis", "Alexzander", "Alfonso", "Alfred", "Alfredo", "Ali", "Alijah", "Allan",
		"Allen", "Alonso", "Alonzo", "Alvaro", "Alvin", "Amare", "Amari", "Amir", "Anderson", "Andre", "Andrea", "Andreas", "Andres", "Andrew", "Andy",
		"Angel", "Angelo", "Anthony", "Antoine", "Anton", "Antonio", "Antony", "Antwan", "Ari", "Ariel", "Arjun", "Arlie", "Armando", "Armani", "Arnav",
		"Aron", "Arthur", "Arturo", "Aryan", "Asa", "Asher", "Ashton", "Atticus", "August", "Augustine", "Augustus", "Austin", "Avery", "Axel", "Ayaan",
		"Aydan", "Ayden", "Aydin", "Bailey", "Baron", "Barrett", "Beau", "Beckett", "Beckham", "Ben", "Benjamin", "Bennett", "Bennie", "Bentley", "Bernard",
		"Billie", "Billy", "Blaine", "Blake", "Blaze", "Bo", "Bobby", "Boston", "Braden", "Bradley", "Brady", "Bradyn", "Braeden", "Braedon",
		"Braiden", "Branden", "Brandon", "Branson", "Braxton", "Brayan", "Brayden", "Braydon", "Braylen", "Braylon", "Brendan", "Brenden", "Brendon",
		"Brennan", "Brennen", "Brent", "Brenton", "Brett", "Brian", "Brice", "Bridger", "Brock", "Broderick", "Brodie", "Brody", "Brogan", "Bronson",
		"Brooks", "Bruce", "Bruno", "Bryan", "Bryant", "Bryce", "Brycen", "Bryson", "Buddy", "Byron", "Cade", "Caden", "Cael", "Caiden", "Cale",
		"Caleb", "Callum", "Calvin", "Camden", "Cameron", "Camren", "Camron", "Camryn", "Cannon", "Carl", "Carlo", "Carlos", "Carlton", "Carmelo",
		"Carsen", "Carson", "Carter", "Case", "Casey", "Cash", "Cason", "Cassius", "Cayden", "Cedric", "Cesar", "Chace", "Chad", "Chaim", "Chance",
		"Chandler", "Charles", "Charley", "Charlie", "Chase", "Chaz", "Chris", "Christian", "Christopher", "Clarence", "Clark", "Clay", "Clayton",
		"Clinton", "Coby", "Cody", "Cohen", "Colby", "Cole", "Coleman", "Colin", "Collin", "Colt", "Colten", "Colton", "Conner", "Connor", "Conor",
		"Conrad", "Cooper", "Corbin", "Cordell", "Corey", "Cornelius", "Cortez", "Cory", "Craig", "Cristian", "Cristofer", "Cristopher", "Cruz", "Cullen",
		"Curtis", "Cyrus", "Dakota", "Dale", "Dallas", "Dalton", "Damari", "Damarion", "Damian", "Damien", "Damion", "Damon", "Dane", "Dangelo", "Daniel",
		"Danilo", "Danny", "Dante", "Darian", "Darien", "Darin", "Dario", "Darion", "Darius", "Darnell", "Daron", "Darrell", "Darren", "Darryl", "Darwin",
		"Daryl", "Dashawn", "Dave", "Davian", "David", "Davin", "Davion", "Davis", "Davon", "Dawson", "Dax", "Dayton", "Deacon", "Dean", "Deandre",
		"Deangelo", "Declan", "Deegan", "Delbert", "Demarcus", "Demarion", "Demetrius", "Dennis", "Denver", "Denzel", "Deon", "Derek", "Dereon",
		"Derick", "Derrick", "Deshawn", "Desmond", "Devan", "Deven", "Devin", "Devon", "Devyn", "Dewayne", "Dexter", "Diego", "Dillan", "Dillon",
		"Dino", "Dirk", "Domenic", "Dominic", "Dominick", "Dominik", "Dominique", "Don", "Donald", "Donavan", "Donovan", "Donte", "Dorian", "Douglas",
		"Drake", "Draven", "Drew", "Duncan", "Dustin", "Dusty", "Dwayne", "Dylan", "Ean", "Easton", "Eddie", "Eden", "Edgar", "Eduardo", "Edward",
		"Edwin", "Efrain", "Efren", "Elden", "Eli", "Elian", "Elias", "Eliezer", "Elijah", "Elisha", "Elliot", "Elliott", "Ellis", "Elmer", "Elvis",
		"Emanuel", "Emerson", "Emery", "Emile", "Emiliano", "Emilio", "Emmanuel", "Emmett", "Enrique", "Enzo", "Eric", "Erich", "Erick", "Erik",
		"Ernest", "Ernesto", "Ervin", "Esteban", "Ethan", "Ethen", "Eugene", "Eusebio", "Evan", "Everett", "Ezekiel", "Ezequiel", "Ezra", "Fabian",
		"Felipe", "Felix", "Fermin", "Fernando", "Finley", "Finn", "Finnegan", "Fisher", "Fletcher", "Foster", "Francis", "Francisco", "Franco",
		"Frank", "Frankie", "Franklin", "Freddy", "Frederick", "Fredrick", "Gabo", "Gabriel", "Gael", "Gage", "Gaige", "Gail", "Garret", "Garrett",
		"Gary", "Gauge", "Gaven", "Gavin", "Gavyn", "George", "Geovanni", "Gerald", "Gerardo", "German", "Giancarlo", "Gianni", "Gideon", "Gilbert",
		"Gilberto", "Gino", "Giovani", "Giovanni", "Giovanny", "Giuseppe", "Glenn", "Gordon", "Grady", "Graham", "Grant", "Grayson", "Greg", "Gregorio",
		"Gregory", "Greyson", "Griffin", "Guillermo", "Gunnar", "Gunner", "Gustavo", "Hai", "Haiden", "Hamza", "Hank", "Harley", "Harold", "Harper",
		"Harrison", "Harry", "Hassan", "Hayden", "Heath", "Hector", "Henry", "Herbert", "Hershel", "Hezekiah", "Hilario", "Holden", "Horacio", "Houston",
		"Howard", "Hudson", "Hugh", "Hugo", "Humberto", "Hunter", "Hyman", "Ian", "Ibrahim", "Ignacio", "Immanuel", "Irvin", "Irving", "Irwin", "Isaac",
		"Isai", "Isaiah", "Isaias", "Ishaan", "Isiah", "Ismael", "Israel", "Issac", "Ivan", "Izaiah", "Izayah", "Jabari", "Jace", "Jack", "Jackson",
		"Jacob", "Jacoby", "Jaden", "Jadiel", "Jadon", "Jadyn", "Jaeden", "Jagger", "Jaiden", "Jaidyn", "Jaime", "Jair", "Jairo", "Jake", "Jakob", "Jakobe",
		"Jalen", "Jamal", "Jamar", "Jamarcus", "Jamari", "Jamarion", "Jamel", "James", "Jameson", "Jamie", "Jamir", "Jamison", "Jan", "Jaquan", "Jared",
		"Jarod", "Jaron", "Jarrett", "Jase", "Jasiah", "Jason", "Jasper", "Jaume", "Javier", "Javion", "Javon", "Jax", "Jaxon", "Jaxson", "Jay", "Jayce",
		"Jaydan", "Jayden", "Jaydin", "Jaydon", "Jaylan", "Jaylen", "Jaylin", "Jaylon", "Jayson", "Jayvion", "Jayvon", "Jean", "Jefferson", "Jeffery",
		"Jeffrey", "Jeffry", "Jensen", "Jerald", "Jeramiah", "Jeremiah", "Jeremy", "Jerimiah", "Jermaine", "Jerome", "Jerry", "Jesse", "Jessie", "Jesus",
		"Jett", "Jewel", "Jewell", "Jimmy", "Joan", "Joaquin", "Joe", "Joel", "Joey", "Johan", "John", "Johnathan", "Johnathon", "Johnny", "Jon", "Jonah",
		"Jonas", "Jonathan", "Jonathon", "Jordan", "Jorden", "Jordi", "Jordon", "Jordyn", "Jorge", "Jose", "Joseph", "Josh", "Joshua", "Josiah",
		"Josue", "Jovan", "Jovani", "Jovanni", "Jovanny", "Jovany", "Juan", "Judah", "Jude", "Judson", "Julian", "Julien", "Julio", "Julius",
		"Junior", "Justice", "Justin", "Justus", "Kade", "Kaden", "Kadin", "Kadyn", "Kaeden", "Kael", "Kai", "Kaiden", "Kale", "Kaleb",
		"Kamari", "Kamden", "Kameron", "Kamren", "Kamron", "Kane", "Kareem", "Karson", "Karter", "Kasen", "Kasey", "Kash", "Kason",
		"Kayden", "Keagan", "Keaton", "Keegan", "Keenan", "Keith", "Kellen", "Kelton", "Kelvin", "Kendall", "Kendrick", "Kenneth", "Kennith", "Kenny",
		"Kenyon", "Keon", "Keshawn", "Keven", "Kevin", "Keyon", "Khalil", "Kian", "Kieran", "Kieth", "Killian", "Kim", "King", "Kingston", "Kobe",
		"Kody", "Koen", "Kolby", "Kole", "Kolten", "Kolton", "Konner", "Konnor", "Korbin", "Kory", "Krish", "Kristian", "Kristofer", "Kristopher",
		"Kyan", "Kylan", "Kyle", "Kyler", "Kymani", "Kyson", "Lamar", "Lamont", "Lance", "Landen", "Landin", "Landon", "Landyn", "Lane", "Larry",
		"Lavern", "Lawerence", "Lawrence", "Lawson", "Layne", "Layton", "Lazaro", "Leandro", "Lee", "Leland", "Lennon", "Leo", "Leon", "Leonard",
		"Leonardo", "Leonel", "Leonidas", "Leroy", "Lester", "Levi", "Lewis", "Liam", "Lincoln", "Logan", "London", "Lorenzo", "Louis", "Luca",
		"Lucas", "Lucian", "Luciano", "Lucius", "Luis", "Luka", "Lukas", "Luke", "Lyndon", "Lyric", "Madden", "Maddox", "Makai", "Makhi", "Malachi",
		"Malakai", "Malaki", "Malcolm", "Malik", "Manuel", "Marc", "Marcel", "Marcelo", "Marco", "Marcos", "Marcus", "Mariano", "Mario", "Mark",
		"Markus", "Marley", "Marlon", "Marques", "Marquis", "Marquise", "Marshall", "Martin", "Marvin", "Mary", "Mason", "Mateo", "Mathew", "Mathias",
		"Matias", "Matteo", "Matthew", "Matthias", "Maurice", "Mauricio", "Maverick", "Max", "Maxim", "Maximilian", "Maximillian", "Maximo", "Maximus",
		"Maxwell", "Mekhi", "Melvin", "Memphis", "Messiah", "Micah", "Michael", "Micheal", "Miguel", "Mike", "Miles", "Milo", "Milton", "Miquel",
		"Misael", "Mitchell", "Mohamed", "Mohammad", "Mohammed", "Moises", "Morgan", "Moses", "Moshe", "Muhammad", "Myles", "Myron", "Nacho", "Nash",
		"Nasir", "Nathan", "Nathanael", "Nathanial", "Nathaniel", "Nathen", "Nehemiah", "Neil", "Nelson", "Newton", "Nicholas", "Nick", "Nickolas",
		"Nico", "Nicolas", "Nigel", "Nikhil", "Niko", "Nikolai", "Nikolas", "Noah", "Noe", "Noel", "Nolan", "Norbert", "Norman", "Octavio", "Odin",
		"Odis", "Olen", "Olin", "Oliver", "Omar", "Omari", "Orion", "Orlando", "Oscar", "Osvaldo", "Oswaldo", "Otto", "Owen", "Pablo", "Parker", "Patrick",
		"Paul", "Paxton", "Payton", "Pedro", "Perry", "Peter", "Peyton", "Philip", "Phillip", "Phoenix", "Pierce", "Pierre", "Porter", "Pranav",
		"Preston", "Prince", "Quentin", "Quim", "Quincy", "Quinn", "Quinten", "Quintin", "Quinton", "Rafael", "Raiden", "Raleigh", "Ralph", "Ramiro",
		"Ramon", "Randall", "Randy", "Raphael", "Rashad", "Raul", "Ray", "Rayan", "Raymond", "Reagan", "Reece", "Reed", "Reese", "Reggie", "Reginald",
		"Reid", "Reilly", "Remington", "Renato", "Rene", "Reuben", "Rex", "Rey", "Reynaldo", "Rhett", "Rhys", "Ricardo", "Richard", "Ricky", "Rigoberto",
		"Riley", "Rishi", "River", "Robbie", "Robert", "Roberto", "Rocco", "Rod", "Roderick", "Rodney", "Rodolfo", "Rodrigo", "Rogelio", "Roger",
		"Rohan", "Roland", "Rolando", "Roman", "Romeo", "Ronald", "Ronan", "Ronin", "Ronnie", "Rory", "Roscoe", "Ross", "Rowan", "Roy", "Royce",
		"Ruben", "Rubin", "Rudy", "Rupert", "Russell", "Ryan", "Ryder", "Ryker", "Rylan", "Ryland", "Rylee", "Sage", "Sal", "Salvador", "Salvatore",
		"Sam", "Samir", "Sammy", "Samson", "Samual", "Samuel", "Sandy", "Santiago", "Santino", "Santos", "Saul", "Savion", "Sawyer", "Scott", "Scottie",
		"Seamus", "Sean", "Sebastian", "Semaj", "Sergio", "Seth", "Seymour", "Shamar", "Shane", "Shaun", "Shawn", "Sheldon", "Sidney", "Silas", "Simeon",
		"Simon", "Sincere", "Skylar", "Skyler", "Slade", "Solomon", "Sonny", "Soren", "Spencer", "Stanley", "Stephen", "Sterling", "Steve", "Steven",
		"Stuart", "Sullivan", "Sydney", "Talan", "Talon", "Tanner", "Tate", "Taylor", "Teagan", "Terrance", "Terrell", "Terrence", "Terry", "Thaddeus",
		"Theodore", "Thomas", "Timothy", "Titus", "Tobias", "Toby", "Todd", "Tomas", "Tommy", "Tony", "Tory", "Toti", "Trace", "Tracy", "Travis", "Trent",
		"Trenton", "Trevin", "Trevon", "Trevor", "Trey", "Tripp", "Tristan", "Tristen", "Tristian", "Tristin", "Triston", "Troy", "Trystan", "Tucker",
		"Turner", "Ty", "Tyler", "Tyree", "Tyrell", "Tyrese", "Tyrone", "Tyshawn", "Tyson", "Ulises", "Uriah", "Uriel", "Urijah", "Valentin", "Valentino",
		"Van", "Vance", "Vaughn", "Vicente", "Victor", "Vince", "Vincent", "Virgil", "Virgilio", "Wade", "Walker", "Wally", "Walter", "Walton", "Warren",
		"Waylon", "Wayne", "Wesley", "Weston", "Will", "Willard", "William", "Willie", "Willy", "Wilmer", "Wilson", "Winston", "Wyatt", "Xander", "Xavier",
		"Xzavier", "Yadiel", "Yael", "Yahir", "Yair", "Yandel", "Yosef", "Yurem", "Yusuf", "Zachariah", "Zachary", "Zachery", "Zack", "Zackary", "Zackery",
		"Zaid", "Zaiden", "Zain", "Zaire", "Zander", "Zane", "Zavier", "Zayden", "Zayne", "Zechariah", "Zion"
	};

	private static string[] femaleNames = {
		"Aaliyah", "Abagail", "Abbey", "Abbie", "Abbigail", "Abby", "Abigail", "Abigayle", "Abril", "Ada", "Adalyn", "Adalynn", "Addison",
		"Addisyn", "Addyson", "Adelaide", "Adeline", "Adelyn", "Adison", "Adriana", "Adrianna", "Adrienne", "Adyson", "Aileen", "Aimee",
		"Ainsley", "Aisha", "Aiyana", "Akira", "Alaina", "Alana", "Alani", "Alanna", "Alannah", "Alayna", "Aleah", "Aleena", "Alejandra",
		"Alena", "Alessandra", "Alexa", "Alexandra", "Alexandria", "Alexia", "Alexis", "Alexus", "Ali", "Alia", "Aliana", "Alice", "Alicia",
		"Alina", "Alisa", "Alisha", "Alison", "Alissa", "Alisson", "Alivia", "Aliya", "Aliyah", "Aliza", "Allie", "Allison", "Allisson",
		"Ally", "Allyson", "Alma", "Alondra", "Alyson", "Alyssa", "Alyvia", "Amanda", "Amani", "Amara", "Amari", "Amaris", "Amaya", "Amber",
		"Amelia", "Amelie", "America", "Amiah", "Amina", "Amira", "Amirah", "Amiya", "Amiyah", "Amy", "Amya", "Ana", "Anabel", "Anabella",
		"Anabelle", "Anahi", "Anastasia", "Anaya", "Andrea", "Angel", "Angela", "Angelica", "Angelina", "Angeline", "Angelique", "Angie",
		"Anika", "Aniya", "Aniyah", "Ann", "Anna", "Annabel", "Annabella", "Annabelle", "Annalise", "Anne", "Annie", "Annika", "Ansley", "Anya",
		"April", "Arabella", "Araceli", "Aracely", "Areli", "Arely", "Aria", "Ariana", "Arianna", "Ariel", "Ariella", "Arielle", "Armani", "Aryana",
		"Aryanna", "Ashanti", "Ashlee", "Ashleigh", "Ashley", "Ashly", "Ashlyn", "Ashlynn", "Ashtyn", "Asia", "Aspen", "Athena", "Aubree", "Aubrey",
		"Aubrie", "Audrey", "Audrina", "Aurora", "Autumn", "Ava", "Avah", "Averi", "Averie", "Avery", "Ayana", "Ayanna", "Ayla", "Aylin",
		"Azaria", "Azul", "Bailee", "Bailey", "Barbara", "Baylee", "Beatrice", "Belen", "Belinda", "Bella", "Bethany", "Bianca", "Braelyn", "Breanna",
		"Brenda", "Brenna", "Bria", "Briana", "Brianna", "Bridget", "Brielle", "Briley", "Brisa", "Britney", "Brittany", "Brooke", "Brooklyn",
		"Brooklynn", "Bryanna", "Brylee", "Brynlee", "Brynn", "Cadence", "Cailyn", "Caitlin", "Caitlyn", "Cali", "Callie", "Cameron", "Camila", "Camilla",
		"Camille", "Campbell", "Camryn", "Cara", "Carina", "Carissa", "Carla", "Carlee", "Carleigh", "Carley", "Carlie", "Carly", "Carmen", "Carolina",
		"Caroline", "Carolyn", "Casey", "Cassandra", "Cassidy", "Cassie", "Catalina", "Catherine", "Caylee", "Cecelia", "Cecilia", "Celeste", "Celia",
		"Chana", "Chanel", "Charity", "Charlee", "Charlie", "Charlize", "Charlotte", "Chasity", "Chaya", "Chelsea", "Cherish", "Cheyanne", "Cheyenne",
		"Chloe", "Christina", "Christine", "Ciara", "Cierra", "Cindy", "Claire", "Clara", "Clare", "Clarissa", "Claudia", "Cloe", "Cora", "Corinne",
		"Courtney", "Cristal", "Cristina", "Crystal", "Cynthia", "Dahlia", "Daisy", "Dakota", "Dalia", "Damaris", "Dana", "Dania", "Danica", "Daniela",
		"Daniella", "Danielle", "Danika", "Danna", "Daphne", "Dayami", "Dayana", "Dayanara", "Deanna", "Deborah", "Deja", "Delaney", "Delilah", "Denise",
		"Denisse", "Desirae", "Desiree", "Destinee", "Destiney", "Destiny", "Diamond", "Diana", "Dixie", "Diya", "Dominique", "Donna", "Dulce", "Dylan",
		"Eden", "Edith", "Eileen", "Elaina", "Elaine", "Eleanor", "Elena", "Eliana", "Elianna", "Elisa", "Elisabeth", "Elise", "Eliza", "Elizabeth", "Ella",
		"Elle", "Ellen", "Elliana", "Ellie", "Elsa", "Elsie", "Elyse", "Emelia", "Emely", "Emerson", "Emery", "Emilee", "Emilia", "Emilie", "Emily",
		"Emma", "Emmalee", "Emmy", "Erica", "Erika", "Erin", "Esmeralda", "Esperanza", "Essence", "Esther", "Estrella", "Eva", "Evangeline", "Eve",
		"Evelin", "Evelyn", "Evie", "Faith", "Fatima", "Felicity", "Fernanda", "Finley", "Fiona", "Frances", "Francesca", "Frida", "Gabriela", "Gabriella",
		"Gabrielle", "Gemma", "Genesis", "Genevieve", "Georgia", "Gia", "Giada", "Giana", "Gianna", "Gillian", "Gina", "Giovanna", "Giselle", "Gisselle",
		"Giuliana", "Gloria", "Grace", "Gracelyn", "Gracie", "Greta", "Gretchen", "Guadalupe", "Gwendolyn", "Hadassah", "Hadley", "Hailee", "Hailey",
		"Hailie", "Haleigh", "Haley", "Halle", "Hallie", "Hana", "Hanna", "Hannah", "Harley", "Harmony", "Harper", "Haven", "Hayden", "Haylee", "Hayley",
		"Haylie", "Hazel", "Heather", "Heaven", "Heidi", "Heidy", "Helen", "Helena", "Hillary", "Holly", "Hope", "Iliana", "Imani", "India", "Ingrid",
		"Ireland", "Irene", "Iris", "Isabel", "Isabela", "Isabell", "Isabella", "Isabelle", "Isis", "Isla", "Itzel", "Ivy", "Iyana", "Izabella",
		"Izabelle", "Jacey", "Jacqueline", "Jacquelyn", "Jada", "Jade", "Jaden", "Jadyn", "Jaelyn", "Jaelynn", "Jaida", "Jaiden", "Jaidyn", "Jakayla",
		"Jaliyah", "Jamie", "Jamiya", "Jamya", "Janae", "Jane", "Janelle", "Janessa", "Janet", "Janiah", "Janiya", "Janiyah", "Jaqueline", "Jaslene",
		"Jaslyn", "Jasmin", "Jasmine", "Jaycee", "Jayda", "Jayden", "Jayla", "Jaylah", "Jaylee", "Jayleen", "Jaylen", "Jaylene", "Jaylin", "Jaylyn",
		"Jaylynn", "Jazlene", "Jazlyn", "Jazlynn", "Jazmin", "Jazmine", "Jazmyn", "Jenna", "Jennifer", "Jenny", "Jessica", "Jessie", "Jewel", "Jillian",
		"Jimena", "Joanna", "Jocelyn", "Jocelynn", "Johanna", "Jolie", "Jordan", "Jordin", "Jordyn", "Joselyn", "Josephine", "Josie", "Joslyn", "Journey",
		"Joy", "Joyce", "Judith", "Julia", "Juliana", "Julianna", "Julianne", "Julie", "Juliet", "Juliette", "Julissa", "June", "Justice", "Justine",
		"Kadence", "Kaelyn", "Kaia", "Kaila", "Kailee", "Kailey", "Kailyn", "Kaitlin", "Kaitlyn", "Kaitlynn", "Kaiya", "Kaleigh", "Kaley", "Kali", "Kaliyah",
		"Kallie", "Kamari", "Kamila", "Kamora", "Kamryn", "Kara", "Karen", "Karina", "Karissa", "Karla", "Karlee", "Karley", "Karli", "Karlie", "Karly", "Karma",
		"Karsyn", "Kasey", "Kassandra", "Kassidy", "Kate", "Katelyn", "Katelynn", "Katherine", "Kathleen", "Kathryn", "Kathy", "Katie",
		"Katrina", "Kaya", "Kayden", "Kaydence", "Kayla", "Kaylah", "Kaylee", "Kayleigh", "Kaylen", "Kayley", "Kaylie", "Kaylin", "Kaylyn", "Kaylynn", "Keely", "Keira",
		"Kelly", "Kelsey", "Kelsie", "Kendal", "Kendall", "Kendra", "Kenley", "Kenna", "Kennedi", "Kennedy", "Kenya", "Kenzie", "Keyla", "Khloe", "Kiana", "Kianna",
		"Kiara", "Kiera", "Kierra", "Kiersten", "Kiley", "Kimberly", "Kimora", "Kinley", "Kinsley", "Kira", "Kirsten", "Krista", "Kristen", "Kristin",
		"Kristina", "Krystal", "Kyla", "Kylee", "Kyleigh", "Kylie", "Kyra", "Lacey", "Laci", "Laila", "Lailah", "Lainey", "Lana", "Laney", "Lara",
		"Larissa", "Laura", "Laurel", "Lauren", "Lauryn", "Layla", "Laylah", "Lea", "Leah", "Leanna", "Leia", "Leila", "Leilani", "Lena",
		"Leslie", "Lesly", "Leticia", "Lexi", "Lexie", "Leyla", "Lia", "Liana", "Libby", "Liberty", "Lila", "Lilah", "Lilia", "Lilian", "Liliana", "Lilianna",
		"Lillian", "Lilliana", "Lillianna", "Lillie", "Lilly", "Lily", "Lilyana", "Lina", "Linda", "Lindsay", "Lindsey", "Lisa", "Litzy", "Livia",
		"Lizbeth", "Lizeth", "Logan", "Lola", "London", "Londyn", "Lorelai", "Lorelei", "Lorena", "Lucia", "Luciana", "Lucille", "Lucy", "Luna",
		"Luz", "Lydia", "Lyla", "Lyric", "Macey", "Maci", "Macie", "Mackenzie", "Macy", "Madalyn", "Madalynn", "Maddison", "Madeleine", "Madeline",
		"Madelyn", "Madelynn", "Madilyn", "Madilynn", "Madison", "Madisyn", "Madyson", "Maeve", "Magdalena", "Maggie", "Maia", "Makaila", "Makayla",
		"Makena", "Makenna", "Makenzie", "Maleah", "Malia", "Maliyah", "Mallory", "Mara", "Mareli", "Marely", "Maren", "Margaret", "Maria", "Mariah", "Mariam",
		"Mariana", "Marianna", "Maribel", "Marie", "Mariela", "Marilyn", "Marin", "Marina", "Marisa", "Marisol", "Marissa", "Maritza", "Mariyah",
		"Marlee", "Marlene", "Marley", "Marlie", "Martha", "Mary", "Maryjane", "Matilda", "Mattie", "Maya", "Mayra", "Mckayla", "Mckenna", "Mckenzie", "Mckinley",
		"Meadow", "Megan", "Meghan", "Melanie", "Melany", "Melina", "Melissa", "Melody", "Mercedes", "Meredith", "Mia", "Miah", "Micaela", "Micah", "Michaela",
		"Michelle", "Mikaela", "Mikayla", "Mila", "Milagros", "Miley", "Mina", "Mira", "Miracle", "Miranda", "Mireya", "Miriam", "Miya", "Mollie", "Molly",
		"Monica", "Monique", "Monserrat", "Morgan", "Moriah", "Mya", "Myah", "Myla", "Mylee", "Mylie", "Nadia", "Naima", "Nancy", "Naomi", "Natalee", "Natalia",
		"Natalie", "Nataly", "Natalya", "Natasha", "Nathalia", "Nathalie", "Nathaly", "Nayeli", "Nevaeh", "Neveah", "Nia", "Nicole", "Nina", "Noelle", "Noemi",
		"Nola", "Nora", "Norah", "Nyasia", "Nyla", "Nylah", "Olive", "Olivia", "Paige", "Paisley", "Paityn", "Paloma", "Pamela", "Paola", "Paris", "Parker",
		"Patience", "Patricia", "Paula", "Paulina", "Payten", "Payton", "Penelope", "Perla", "Peyton", "Phoebe", "Phoenix", "Piper", "Precious",
		"Presley", "Princess", "Priscilla", "Quinn", "Rachael", "Rachel", "Raegan", "Raelynn", "Raina", "Raquel", "Raven", "Rayna", "Rayne", "Reagan",
		"Rebecca", "Rebekah", "Reese", "Regan", "Regina", "Reina", "Renee", "Reyna", "Rhianna", "Rihanna", "Riley", "Riya",
		"Rory", "Rosa", "Rose", "Roselyn", "Rosemary", "Rowan", "Rubi", "Ruby", "Ruth", "Ryan", "Ryann", "Rylee", "Ryleigh", "Rylie",
		"Sabrina", "Sadie", "Sage", "Saige", "Salma", "Samantha", "Samara", "Sanaa", "Sanai", "Sandra", "Saniya", "Saniyah", "Sara", "Sarah", "Sarahi",
		"Sarai", "Sariah", "Sasha", "Savanah", "Savanna", "Savannah", "Scarlet", "Scarlett", "Selah", "Selena", "Selina", "Serena", "Serenity", "Shania",
		"Shaniya", "Shannon", "Sharon", "Shayla", "Shaylee", "Shayna", "Shea", "Shelby", "Sherlyn", "Shiloh", "Shirley", "Shyann", "Shyanne", "Shyla",
		"Sidney", "Siena", "Sienna", "Sierra", "Simone", "Skye", "Skyla", "Skylar", "Skyler", "Sloane", "Sofia", "Sonia", "Sophia", "Sophie", "Stacy",
		"Stella", "Stephanie", "Stephany", "Summer", "Susan", "Sydnee", "Sydney", "Sylvia", "Tabitha", "Talia", "Taliyah", "Tamara", "Tamia", "Tania",
		"Taniya", "Taniyah", "Tanya", "Tara", "Taryn", "Tatiana", "Tatum", "Taylor", "Teagan", "Teresa", "Tess", "Tessa", "Thalia", "Theresa",
		"Tia", "Tiana", "Tianna", "Tiara", "Tiffany", "Tori", "Trinity", "Valentina", "Valeria", "Valerie", "Valery", "Vanessa", "Veronica",
		"Victoria", "Violet", "Virginia", "Vivian", "Viviana", "Wendy", "Whitney", "Willow", "Ximena", "Xiomara", "Yadira", "Yamilet",
		"Yareli", "Yaretzi", "Yaritza", "Yasmin", "Yasmine", "Yazmin", "Yesenia", "Yoselin", "Yuliana", "Zaniyah", "Zara", "Zaria", "Zariah",
		"Zion", "Zoe", "Zoey", "Zoie"
	};

	/// <summary>
	/// Damping multipliers that UpdateAttributes applies only when a need is falling: a negative
	/// increment is multiplied by one of these, so energy drains at 8% of its computed rate, while
	/// a positive increment is applied unchanged.
	/// </summary>
	private const float energy_speed_factor = 0.08f;
	private const float hunger_speed_factor = 0.1f;
	private const float social_speed_factor = 0.7f;
	private const float motivation_speed_factor = 0.7f;

	/// <summary>
	/// Default rates per action, in need units per game day, shared by all instances and filled by
	/// the static constructor. Repairing has no entry, so a lookup for it succeeds only when an
	/// instance override has been set for it.
	/// </summary>
	private static Dictionary<YoutuberAction, float> _energy_speed;
	private static Dictionary<YoutuberAction, float> _hunger_speed;
	private static Dictionary<YoutuberAction, float> _social_speed;

	/// <summary>
	/// Compares and hashes actions by their integer value; used by the three default rate tables
	/// and by the per-instance override dictionaries.
	/// </summary>
	private class MyYoutuberActionComparer : System.Collections.Generic.IEqualityComparer<YoutuberAction> {
		public bool Equals(YoutuberAction x, YoutuberAction y) {
			return x==y;
		}
		
		public int GetHashCode(YoutuberAction x)    {
			return (int)x;
		}
	};
	
	private static YoutuberController.MyYoutuberActionComparer myYoutuberActionComparer;

	/// <summary>
	/// Per-instance rate overrides, consulted before the shared defaults. An entry shadows the
	/// default for its action until another Set call replaces it; nothing in this class removes an
	/// entry.
	/// </summary>
	private Dictionary<YoutuberAction, float> _modifiedEnegySpeed = new Dictionary<YoutuberAction, float>(2, myYoutuberActionComparer);
	private Dictionary<YoutuberAction, float> _modifiedHungerSpeed = new Dictionary<YoutuberAction, float>(2, myYoutuberActionComparer);
	private Dictionary<YoutuberAction, float> _modifiedSocialSpeed = new Dictionary<YoutuberAction, float>(2, myYoutuberActionComparer);
	
	private PlayerStateManager myplayerStateManager;

	/// <summary>
	/// Must be set before the RespondingComments action is updated, because UpdateStatus reports
	/// that action's progress percentage through this manager.
	/// </summary>
	public void SetPlayerStateManager(PlayerStateManager _myplayerStateManager){
		myplayerStateManager = _myplayerStateManager;
	}
	/// <summary>
	/// Stores an override for the action's energy rate; a later call for the same action replaces
	/// the earlier value rather than adding to it.
	/// </summary>
	public void SetEnergySpeed(YoutuberAction action, float newSpeed){
		if(_modifiedEnegySpeed.ContainsKey(action)){
			_modifiedEnegySpeed[action] = newSpeed;
		}else{
			_modifiedEnegySpeed.Add(action, newSpeed);
		}
	}
	/// <summary>
	/// Returns the instance override when one exists, otherwise the shared default from
	/// _energy_speed; the hunger and social getters below follow the same order.
	/// </summary>
	private float GetEnergySpeed(YoutuberAction action){
		if(_modifiedEnegySpeed.ContainsKey(action)){
			return _modifiedEnegySpeed[action];
		}else{
			return _energy_speed[action];
		}
	}

	public void SetHungerSpeed(YoutuberAction action, float newSpeed){
		
		if(_modifiedHungerSpeed.ContainsKey(action)){
			_modifiedHungerSpeed[action] = newSpeed;
		}else{
			_modifiedHungerSpeed.Add(action, newSpeed);
		}
	}
	private float GetHungerSpeed(YoutuberAction action){
		if(_modifiedHungerSpeed.ContainsKey(action)){
			return _modifiedHungerSpeed[action];
		}else{
			return _hunger_speed[action];
		}
	}
	public void SetSocialSpeed(YoutuberAction action, float newSpeed){
		if(_modifiedSocialSpeed.ContainsKey(action)){
			_modifiedSocialSpeed[action] = newSpeed;
		}else{
			_modifiedSocialSpeed.Add(action, newSpeed);
		}
		
	}
	private float GetSocialSpeed(YoutuberAction action){
		if(_modifiedSocialSpeed.ContainsKey(action)){
			return _modifiedSocialSpeed[action];
		}else{
			return _social_speed[action];
		}
	}
	
	//___________________________________________________________________________

	public enum YoutuberAction{
	    /// <summary>
	    /// Every value except Repairing has an entry in all three default rate tables.
	    /// </summary>
	    Editing, Recording, Thinking, Resting, Idle, Walking, Coursing, ChatingFriend, DoingJob, Repairing, Studying, Exam, Interaction, EventParty, WaitingForPC, VideoOutside, CreateMusic, CreateRecetaAuto, Angry, RespondingComments, Tweeting
	}
	
	/// <summary>
	/// Creates an empty record and avatar so the properties can be read and written before an Init
	/// overload fills them or replaces the record.
	/// </summary>
	public YoutuberController(){
		data = new DAO.Youtuber ();
		avatar = new AvatarData();
	}
	 
	public AvatarData avatar;
	public UnityEngine.Sprite spritePhoto;
	public DAO.Friend_data currentFriendInteraction;
	public DAO.Npc_response_action currentNPCResponse;
	public int mainLevel = 0;
	public int talentPoints;
	/// <summary>
	/// The future* fields hold the targets of an upcoming or running action (visitor, chat partner,
	/// course, party, work, video); callers set them through the setters and UpdateStatus or its
	/// helpers read them back when the action runs or ends.
	/// </summary>
	private int futureVisitorIndex;
	private DAO.Friend_data futureFriendChat;
	public DAO.Course futureCourse;
	private DAO.Event futureParty;
	/// <summary>
	/// Counted down by UpdateStatus while either party flag on Game.instance is set; partyTime
	/// keeps the starting value, which GetTotalPartyTime returns.
	/// </summary>
	public float partyRemainingTime;
	private float jobRemainingTime;
	private float jobTime;
	private float partyTime;
	/// <summary>
	/// Length of the current RespondingComments action in game days; 0 means not yet computed, so
	/// UpdateStatus computes it on the first tick of that action and again after each time it is
	/// reset.
	/// </summary>
	private float responseEndTime = 0f;
	/// <summary>
	/// A single countdown shared by CreateMusic and CreateRecetaAuto; createCompositionTime keeps
	/// the starting value for GetCreateMusicTime.
	/// </summary>
	private float createCompositionRemainingTime;
	private float createCompositionTime;
	private UIComposition.CreateMusicInfo createMusicInfo;
	private WorkData.Work futureWork;
	public ChannelDAO.ChannelType futureVideoChannelType;
	public int futureGameIndex;
	private System.Collections.Hashtable futureVideoParams;
	private DAO.Friend_data futureFriendHistory;

	private DAO.Event_data currEventData;

	public DAO.Friend_data[] currentFriendsParty;
	public DAO.Youtuber data;
	/// <summary>
	/// Game day on which action was last assigned; the ChatingFriend, Interaction and
	/// RespondingComments branches of UpdateStatus measure elapsed time from this stamp.
	/// </summary>
	public float last_action_change;
	private YoutuberAction _action;
	public string futureVideoName;
	/// <summary>
	/// Game day of the previous UpdateStatus call; 0 marks that no call has happened yet.
	/// </summary>
	private float last_day = 0;

	//colaborador flag
	public bool isColaborador;

	/// <summary>
	/// Replaces an open-ended duration (float.MaxValue) in SetPartyRemainingTime and
	/// SetJobRemainingTime with 3, so those countdowns can reach zero.
	/// </summary>
	private static float MaxPartyDuration = 3f;

	//recetas
	public bool hasRecetaReady;
	public bool isDiscoveringReceta;

	/// <summary>
	/// Stays at -1 until the new-character Init overload sets it to 0.
	/// </summary>
	public int currentChannelIndex = -1; 

	/// <summary>
	/// Sets the countdown and the total together; a value of float.MaxValue or more is replaced by
	/// MaxPartyDuration so the countdown in UpdateStatus can reach zero.
	/// </summary>
	public void SetPartyRemainingTime(float _value)
	{
		Debug.Log("el tiempo de la fiesta es: " + _value);
		if(_value>=float.MaxValue)
		{
			_value = MaxPartyDuration;
		}
		partyRemainingTime = _value;
		partyTime = _value;
	}

	public float GetRemainingPartyTime()
	{
		return partyRemainingTime;
		
	}
	public float GetTotalPartyTime()
	{
		return partyTime;
		
	}

	/// <summary>
	/// Same capping rule as SetPartyRemainingTime; the countdown it sets is used by both the
	/// DoingJob and the VideoOutside branches of UpdateStatus.
	/// </summary>
	public void SetJobRemainingTime(float _value)
	{
		Debug.Log("el tiempo de la fiesta es: " + _value);
		if(_value>=float.MaxValue)
		{
            _value = MaxPartyDuration;
		}
		jobTime = _value;
		jobRemainingTime = _value;
	}

	public float GetJobTime()
	{
		return jobTime;
		
	}

    public float GetRemainingJobTime()
	{
		return jobRemainingTime;
		
	}
	/// <summary>
	/// Thresholds below which the energy and hunger setters start the Dormir and ComerInicio
	/// post-tutorials.
	/// </summary>
	private float minEnergyToTutorial = 20f;
	private float minHungerToTutorial = 20f;

	public void SetFutureFriendChat(DAO.Friend_data _f){
		futureFriendChat = _f;
	}

	public void SetFutureParty(DAO.Event _p)
	{
		futureParty = _p;
	}

	public DAO.Event GetFutureParty()
	{
		return futureParty;
	}

	public void SetFutureWork(WorkData.Work w)
	{
		futureWork = w;
	}

	public DAO.Friend_data GetFriendChat(){
		return futureFriendChat;
	}
	
	/// <summary>
	/// Sets the countdown and the total together; UpdateStatus decrements only the countdown.
	/// </summary>
	public void SetCreateCompositionRemainingTime(float days)
	{
		createCompositionRemainingTime = days;
		createCompositionTime = days;
	}

	public float GetCreateCompositionRemainingTime()
	{
		return createCompositionRemainingTime;
	}

	public void SetCreateMusicInfo(UIComposition.CreateMusicInfo musInfo)
	{
		createMusicInfo = musInfo;
	}

	public UIComposition.CreateMusicInfo GetCreateMusicInfo()
	{
		return createMusicInfo;
	}

	public float GetCreateMusicTime()
	{
		return createCompositionTime;
	}

	/// <summary>
	/// Action the player has queued; JumpState only switches into an action that matches this
	/// value, and resets it to Idle when it does.
	/// </summary>
	public YoutuberController.YoutuberAction nextAction;

	public void SetFutureAction(YoutuberAction newAction)
	{
		nextAction = newAction;
	}

	#region properties
	/// <summary>
	/// The getter casts Voice_type to int; the setter writes the int value into the record.
	/// </summary>
	public int voiceType {
		get {
			return (int)this.data.Voice_type;
		}
		set {
			this.data.Voice_type = value;
		}
	}
	
	/// <summary>
	/// The five video skills (scripting, acting, sound, editing, effects) are clamped to 1..100 on
	/// every write, so assigning 0 stores 1 and assigning 130 stores 100.
	/// </summary>
	public float scripting {
		get {
			return this.data.Scripting;		
		}
		
		set{
			this.data.Scripting = Mathf.Clamp(value,1f,100);
		}
	}
	
	public float acting {
		get {
			return this.data.Acting;		
		}
		
		set{
			this.data.Acting = Mathf.Clamp(value,1f,100);
		}
	}

	public float sound {
		get {
			return this.data.Sound;		
		}
		
		set{
			this.data.Sound = Mathf.Clamp(value,1f,100);
		}
	}
	
	public float editing {
		get {
			return this.data.Editing;		
		}
		
		set{
			this.data.Editing = Mathf.Clamp(value,1f,100);
		}
	}

	public float effects {
		get {
			return this.data.Effects;		
		}
		
		set{
			this.data.Effects = Mathf.Clamp(value,1f,100);
		}
	}

	/// <summary>
	/// Unlike the skills, social_life and motivation are written unclamped here;
	/// socialLifeIncrease, motivationIncrease and UpdateAttributes clamp them to 0..100 themselves.
	/// </summary>
	public float social_life {
		get {
			return this.data.Social_life;		
		}
		
		set{
			this.data.Social_life = value;
		}
	}

	public float motivation {
		get {
			return this.data.Motivation;		
		}
		
		set{
			this.data.Motivation = value;
		}
	}

	/// <summary>
	/// Clamped to 0..100. Each write may also start the Dormir post-tutorial, when energy is below
	/// minEnergyToTutorial, that tutorial step is not finished and savegameData.House is 0.
	/// </summary>
	public float energy {
		get {
			return this.data.Energy;		
		}
		
		set{
			this.data.Energy = Mathf.Clamp(value,0,100);		
		
			// Game.instance and its engine are checked for null first, so a write made while no
			// engine is available only clamps and stores the value.
			if (Game.instance != null && Game.instance.GetEngine() != null && !Engine.Get().tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Dormir) &&
			    this.data.Energy < minEnergyToTutorial && Game.instance.GetEngine().savegameData.House == 0) {
				Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Dormir);
			}
		}
	}

	public float hunger {
		get {
			return this.data.Hunger;		
		}
		
		set{
			
			// Same clamping and tutorial rule as energy, for the ComerInicio post-tutorial and
			// minHungerToTutorial.
			this.data.Hunger = Mathf.Clamp(value,0,100);
			if (Game.instance != null && Game.instance.GetEngine() != null && !Engine.Get().tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.ComerInicio) &&
			    this.data.Hunger < minHungerToTutorial && Game.instance.GetEngine().savegameData.House == 0) {
				Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.ComerInicio);
			}
		}
	}

	/// <summary>
	/// Channel levels are stored as long, so the setters here truncate fractional values: assigning
	/// 2.9 stores 2.
	/// </summary>
	public float gaming {
		get {
			return this.data.Gaming;
		}
		set {
			this.data.Gaming = (long)value;
		}
	}
	
	public float cooking {
		get {
			return this.data.Cooking;
		}
		set {
			this.data.Cooking = (long)value;
		}
	}
	
	public float life {
		get {
			return this.data.Life;
		}
		set {
			this.data.Life = (long)value;
		}
	}

	public float music {
		get {
			return this.data.Music;
		}
		set {
			this.data.Music = (long)value;
		}
	}

	public float fashion {
		get {
			return this.data.Fashion;
		}
		set {
			this.data.Fashion = (long)value;
		}
	}

	/// <summary>
	/// Converts between the record's int Perk field and the Perks enum in both directions.
	/// </summary>
	public YoutuberDAO.Perks perks {
		get {
			return (YoutuberDAO.Perks)this.data.Perk;
		}
		set {
			this.data.Perk = (int)value;
		}
		
	}


	public string name {
		get {
			return this.data.Name;
		}		
		set {
			this.data.Name = value;
		}
	}
	
	/// <summary>
	/// Every assignment, even to the action already running, stamps last_action_change with the
	/// engine's current day when an engine exists; the timed branches of UpdateStatus measure from
	/// that stamp.
	/// </summary>
	public YoutuberAction action {
		get {
			return _action;
		}
		set {

			if(Engine.Get()!=null){
				last_action_change = Engine.Get().current_day;
			}
			_action = value;
		}
	}

	/// <summary>
	/// Maps a channel type to its level field in the record; any channel type without a field
	/// yields 1.
	/// </summary>
	public static long getYoutuberChannelLevel(DAO.Youtuber yt,ChannelDAO.ChannelType channel_type){
		switch (channel_type) {
		case ChannelDAO.ChannelType.Gaming:
			return yt.Gaming;
		case ChannelDAO.ChannelType.Fashion:
			return yt.Fashion;
		case ChannelDAO.ChannelType.Cocina:
			return yt.Cooking;
		case ChannelDAO.ChannelType.Life:
			return yt.Life;
		case ChannelDAO.ChannelType.Music:
			return yt.Music;
		}
		return 1;	
	}
	public long getChannelLevel(ChannelDAO.ChannelType channel_type){
		return getYoutuberChannelLevel(this.data,channel_type);				
	}
	/// <summary>
	/// Channel types without a field are ignored. UpdateYoutuberMainLevel rewrites these levels
	/// from experience, so a level set here lasts only until the next level update.
	/// </summary>
	public void setChannelLevel(ChannelDAO.ChannelType channel_type,long level){
		switch (channel_type) {
		case ChannelDAO.ChannelType.Gaming:
			this.data.Gaming = level;
			break;
		case ChannelDAO.ChannelType.Fashion:
			this.data.Fashion = level;
			break;
		case ChannelDAO.ChannelType.Cocina:
			this.data.Cooking = level;
			break;
		case ChannelDAO.ChannelType.Life:
			this.data.Life = level;
			break;
		case ChannelDAO.ChannelType.Music:
			this.data.Music = level;
			break;
		}
	}

	/// <summary>
	/// Returns 1 for a channel type without a field, the same fallback as getYoutuberChannelLevel.
	/// </summary>
	public float getChannelExperience(ChannelDAO.ChannelType channel_type){
		switch (channel_type) {
		case ChannelDAO.ChannelType.Gaming:
			return this.data.Gaming_exp;
		case ChannelDAO.ChannelType.Fashion:
			return this.data.Fashion_exp;
		case ChannelDAO.ChannelType.Cocina:
			return this.data.Cooking_exp;
		case ChannelDAO.ChannelType.Life:
			return this.data.Life_exp;
		case ChannelDAO.ChannelType.Music:
			return this.data.Music_exp;
		}
		return 1;
	}

	/// <summary>
	/// Adds exp to the channel's own pool, then replaces Main_exp with the sum of all five channel
	/// pools instead of incrementing it.
	/// </summary>
	public static void incYoutuberChannelExperience(DAO.Youtuber yt,ChannelDAO.ChannelType channel_type,float exp){
		switch (channel_type) {
		case ChannelDAO.ChannelType.Gaming:
			yt.Gaming_exp+=exp;
			break;
		case ChannelDAO.ChannelType.Fashion:
			yt.Fashion_exp+=exp;
			break;
		case ChannelDAO.ChannelType.Cocina:
			yt.Cooking_exp+=exp;
			break;
		case ChannelDAO.ChannelType.Life:
			yt.Life_exp+=exp;
			break;
		case ChannelDAO.ChannelType.Music:
			yt.Music_exp+=exp;
			break;
		}
		float main_exp = 0f;
		main_exp = yt.Cooking_exp + yt.Fashion_exp + yt.Gaming_exp + yt.Life_exp + yt.Music_exp;
		yt.Main_exp = main_exp;

	}

	public void SetFutureFriendHistory(DAO.Friend_data _friend)
	{
		futureFriendHistory = _friend;
	}

	public DAO.Friend_data GetFutureFriendHistory()
	{
		return futureFriendHistory;
	}

	/// <summary>
	/// Looks up the delta for the level, for example +40 for VeryGood, and applies it through
	/// motivationIncrease.
	/// </summary>
	public void motivationAction(YoutuberMotivationLevels act){
		motivationIncrease( motivation_levels[act]);
	}
	
	/// <summary>
	/// Adds first and clamps after: from 80, +40 gives 100, and from 10, -20 gives 0.
	/// </summary>
	public void motivationIncrease(float inc){
		this.motivation += inc;
		this.motivation = Mathf.Clamp(this.motivation,0,100);
	}
	
	/// <summary>
	/// Same add-then-clamp rule for social life.
	/// </summary>
	public void socialLifeIncrease(float inc){
		this.social_life += inc;
		this.social_life = Mathf.Clamp(this.social_life,0,100);
	}
	
	public void SetFutureVisitorIndex(int _index){
		futureVisitorIndex = _index;
	}
	
	public int GetFutureVisitorIndex(){
		return futureVisitorIndex;
	}

	#endregion
	
	#region inicialization
	/// <summary>
	/// base_* speeds are added to every tick's rates whatever the context, and UpdateStatus resets
	/// them to 0 when a party ends. offset_* speeds come from equipped clothes through
	/// SetOffsetAttributes; this class applies only the social and motivation offsets, and only
	/// during a party.
	/// </summary>
	public float base_energy_speed = 0;
	public float base_hunger_speed = 0;
	public float base_social_speed = 0;
	public float base_motivation_speed = 0;
	public float offset_energy_speed = 0;
	public float offset_hunger_speed = 0;
	public float offset_social_speed = 0;
	public float offset_motivation_speed = 0;
	/// <summary>
	/// Motivation rate computed in UpdateAttributes from the other needs, cached so
	/// GetCurrentSpeedMoti can report it between updates.
	/// </summary>
	private float moti_speed;

	/// <summary>
	/// Resets action state and speed modifiers for a controller whose record is already filled,
	/// then derives level and talent points from the record's experience through UpdateMainLevel.
	/// </summary>
	public void Init(){
		this.nextAction = YoutuberAction.Idle;
		this.action = YoutuberAction.Idle;
		this.mainLevel = 1;
		this.talentPoints = 0;
		
		this.base_energy_speed = 0;
		this.base_hunger_speed = 0;
		this.base_motivation_speed = 0;
		this.base_social_speed = 0;
		
		this.offset_energy_speed = 0;
		this.offset_hunger_speed = 0;
		this.offset_social_speed = 0;
		this.offset_motivation_speed = 0;	
		this.voiceType = 1;	

		UpdateMainLevel();
	}
	/// <summary>
	/// Binds an existing record: loads avatar pieces by the record id, gives each piece with cloth
	/// id 0 a looked-up cloth id and saves it, resets transient state, recomputes the level, and
	/// then checks the player slots for collaborator status.
	/// </summary>
	public void Init(DAO.Youtuber _data){
		this.data = _data;
		this.avatar.pieces = AvataDataDAO.GetAvatarPieces((int)this.data.Id);
        avatar.sex = (AvatarData.ESex)this.data.Sex;

        foreach (DAO.Avatar_piece piece in avatar.pieces)
        {
            if (piece.Id_cloth == 0)
            {
                piece.Id_cloth = CustomizerDAO.GetClothIDFromAvatarPieceOld(piece, (int)avatar.sex);
                piece.Save();
            }
        }
				
		this.nextAction = YoutuberAction.Idle;
		this.action = YoutuberAction.Idle;
		// These two values are overwritten by UpdateMainLevel from the record a few lines below.
		this.mainLevel = 1;		
        this.talentPoints = 0;
        this.perks = (YoutuberDAO.Perks)_data.Perk;

		this.base_energy_speed = 0;
		this.base_hunger_speed = 0;
		this.base_motivation_speed = 0;
		this.base_social_speed = 0;
		
		this.offset_energy_speed = 0;
		this.offset_hunger_speed = 0;
		this.offset_social_speed = 0;
		this.offset_motivation_speed = 0;	

		UpdateMainLevel();

		// The loop starts at slot 1, so the youtuber in player slot 0 is never flagged. A flagged
		// collaborator's social life is left unchanged by UpdateAttributes.
		for(int i=1;i<Game.instance.player.Length;i++){
			if(Game.instance.player[i]!=null && Game.instance.player[i].youtuber==this){
				this.isColaborador = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// Builds a brand-new character: the four needs start at 100, skills and channel levels at 1,
	/// the given avatar is attached and its sex is copied into the record; the cloth-id loop
	/// matches the one in Init(DAO.Youtuber).
	/// </summary>
	public void Init(string n, AvatarData av,  YoutuberDAO.Perks pe){
		this.name = n;
		this.social_life = 100;
		this.motivation = 100;
		this.hunger = 100;
		this.energy = 100;
		this.perks = pe;
		// These writes go through the clamping setters, and 1 is the lowest value those setters
		// allow.
		this.scripting = 1;
		this.acting = 1;
		this.sound = 1;
		this.editing = 1;
		this.effects = 1;
		this.gaming = 1;
		this.cooking = 1;
		this.life = 1;
		this.music = 1;
		this.fashion = 1;
		
		this.base_energy_speed = 0;
		this.base_hunger_speed = 0;
		this.base_motivation_speed = 0;
		this.base_social_speed = 0;
		
		this.offset_energy_speed = 0;
		this.offset_hunger_speed = 0;
		this.offset_social_speed = 0;
		this.offset_motivation_speed = 0;	

		
		this.nextAction = YoutuberAction.Idle;
		this.action = YoutuberAction.Idle;
		this.currentChannelIndex = 0;	
		this.avatar = av;
		this.avatar.sex = av.sex;

        foreach (DAO.Avatar_piece piece in avatar.pieces)
        {
            if (piece.Id_cloth == 0)
            {
                piece.Id_cloth = CustomizerDAO.GetClothIDFromAvatarPieceOld(piece, (int)avatar.sex);
                piece.Save();
            }
        }

		this.data.Sex = (int)av.sex;
		
		this.mainLevel = 1;
		this.talentPoints = 0;
		this.voiceType = 1;

		UpdateMainLevel();
		
	}
	#endregion

	#region experience
	
	/// <summary>
	/// Inverts getExperienciePerLevel. Up to the level-100 total it solves the polynomial,
	/// floor((exp/1200)^(1/3.4)/0.7)+1: 1200 exp gives 1^(1/3.4)/0.7 = 1.43, floor 1, so level 2,
	/// which sits between the 357 needed for level 2 and the roughly 3767 needed for level 3. The
	/// result is never below 1, and 0 exp gives level 1.
	/// </summary>
	public static int getLevel(float exp){
		// Total for level 100, about 2.18 billion; experience above it is handled linearly below
		// instead of by the polynomial.
		long exp_lim = YoutuberController.getExperienciePerLevel(YoutuberController.experience_level_constant);
		long from_lim = 0;
		if(exp>exp_lim){
			from_lim = (long)exp-exp_lim;
			exp = exp_lim;
		}
		
		float f = Mathf.Pow(exp/YoutuberController.experience_base ,1f/YoutuberController.experience_exponent)/YoutuberController.experience_multiplier;
		int i = (int)Mathf.Floor(f)+1;
		if(from_lim>0){
			long l1 = getExperienciePerLevel(YoutuberController.experience_level_constant-1);
			long l2 = getExperienciePerLevel(YoutuberController.experience_level_constant);
			// Each full 99-to-100 step (about 74 million) beyond the cap adds one level; Round
			// means that a surplus of half a step or more already counts as a level.
			i+= (int)Mathf.Round((float)from_lim/(l2-l1));
		}
		return i<1?1:i;
	}
	
	/// <summary>
	/// Total experience needed to reach level lev: the polynomial up to level 100, then one extra
	/// 99-to-100 step for each level beyond it. Level 1 computes 0, but the final guard returns 1,
	/// so the minimum result is 1.
	/// </summary>
	public static long getExperienciePerLevel(long lev){
		long lev_delta = (lev-YoutuberController.experience_level_constant);
		
		if(lev>YoutuberController.experience_level_constant)
			lev = YoutuberController.experience_level_constant;
		
		long l = (long)Mathf.Round(Mathf.Pow((lev-1)*YoutuberController.experience_multiplier, YoutuberController.experience_exponent)*YoutuberController.experience_base);
		if(lev_delta>0){
			// These calls use levels 99 and 100, which never enter this branch, so the recursion
			// stops after one step.
			long l1 = getExperienciePerLevel(YoutuberController.experience_level_constant-1);
			long l2 = getExperienciePerLevel(YoutuberController.experience_level_constant);
			l+= lev_delta*(l2-l1);
		}
		return l<1?1:l;
	}

	/// <summary>
	/// Returns percent% of the gap between lev and lev+1 using integer arithmetic: for lev 1 the
	/// gap is 357-1 = 356, so 50 percent gives 178.
	/// </summary>
	public static long getExperecienceLevelPercent(long lev,long percent){
		long l1 = getExperienciePerLevel(lev);
		long l2 = getExperienciePerLevel(lev+1);
		
		return (l2-l1)*percent/100;
	}
	
	/// <summary>
	/// Does nothing once the MaxHome progress element is reached. Otherwise it adds to Main_exp,
	/// plays the experience animation, recomputes the levels (which runs any level-up effects),
	/// saves, and then notifies the narrative system; it needs both the engine and
	/// UIController.instance.
	/// </summary>
	public void AddMainExp(float inc){
		if(Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.MaxHome))
			return;

		data.Main_exp+=inc;

		UIController.instance.uiGame.userInfo.animEffectEXP.GetComponent<Animator>().SetTrigger("Good");

		UpdateMainLevel();
		this.Save ();

		Engine.Get().narrativa.OnChangeExperienceEvent();
	}
	
	/// <summary>
	/// Adds the video's five skill increments through the setters, which clamp to 1..100. For
	/// non-vlog videos it then also raises instrument or utensil skills when the engine's channel
	/// type and the video's concrete class both match.
	/// </summary>
	public void AddVideoSkills(VideoMaker video){
		scripting += video.getSkillIncrementScripting();
		acting += video.getSkillIncrementActing();
		editing += video.getSkillIncrementEditing();
		sound += video.getSkillIncrementSound();
		effects += video.getSkillIncrementEffects();

		scripting = Mathf.Clamp (scripting, 0, 100);
		acting = Mathf.Clamp (acting, 0, 100);
		editing = Mathf.Clamp (editing, 0, 100);
		sound = Mathf.Clamp (sound, 0, 100);
		effects = Mathf.Clamp (effects, 0, 100);

		// The branch is chosen by Engine.GetChannelType, not by the video's own channel type.
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music &&
			video.videoType != VideoMaker.VideoType.Vlog && 
			video is VideoMakerMusic) {
			addVideoInstrumentSkills (video as VideoMakerMusic);
		}

		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina &&
		    		video.videoType != VideoMaker.VideoType.Vlog && 
					video is VideoMakerCocina) {
			addVideoCocinaSkills (video as VideoMakerCocina);
		}
	}

	/// <summary>
	/// Raises the skill row of the instrument's family, boosted by talents: families 0, 2, 3 and 5
	/// add the Ritmico talent value and families 0, 1, 4, 6 and 7 add Melodico, so family 0 gets
	/// both. A base increment of 2 with a combined talent value of 25 becomes 2 * 1.25 = 2.5, and
	/// the result is clamped to 1..Skill_cap.
	/// </summary>
	private void addVideoInstrumentSkills (VideoMakerMusic videomaker){
			
		float incrementSkill = videomaker.getSkillIncrementInstrument ();
		// The skill row is read for the engine's current youtuber, not necessarily for this
		// instance.
		DAO.Youtuber_skill ys = YoutuberSkillDAO.getYoutuberSkill (
					                        Engine.Get ().youtuber.GetID (),
					                        (int)videomaker.instrument.Instrument_family);
			float factor = 0f;
			List<int> ritmicSkills = new List<int> ();
			ritmicSkills.Add(0);
			ritmicSkills.Add(2);
			ritmicSkills.Add(3);
			ritmicSkills.Add(5);
			if(ritmicSkills.Contains((int)videomaker.instrument.Instrument_family))
				factor += Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Ritmico);
			List<int> melodicSkills = new List<int> ();
			melodicSkills.Add(0);
			melodicSkills.Add(1);
			melodicSkills.Add(4);
			melodicSkills.Add(6);
			melodicSkills.Add(7);
			if(melodicSkills.Contains((int)videomaker.instrument.Instrument_family))
				factor += Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Melodico);

			incrementSkill *= 1 + factor/100f;
			ys.Skill_amount += incrementSkill;
			
			ys.Skill_amount = Mathf.Clamp (ys.Skill_amount, 1f, ys.Skill_cap);
			ys.Save ();

			// The expert-musician achievement unlocks only when every skill row of the engine's
			// youtuber is at 100 or more; an empty list also leaves the flag true.
			bool reachHundred = true;
			DAO.Youtuber_skills b = YoutuberSkillDAO.getAllYoutuberSkills (Engine.Get ().youtuber.GetID ());
			for (int i = 0; i < b.Count; i++) {
			if(b[i].Skill_amount < 100){
					reachHundred = false;
					break;
				}
			}

			if(reachHundred){
				Logros.Unlock (Logros.LogroID.ACH_EXPERT_MUSICIAN);
			}
	}

	/// <summary>
	/// For each utensil skill the video used, adds the video's increment for that utensil to the
	/// matching skill row of the engine's youtuber, clamps it to 1..Skill_cap and saves it.
	/// </summary>
	private void addVideoCocinaSkills (VideoMakerCocina videomaker){
		List<DAO.Cocina_utensilio_skill> utensilioSkills = videomaker.getUtensilioSkillsFromVideo ();
		for (int i = 0; i < utensilioSkills.Count; i++) {
			DAO.Youtuber_skill ys = YoutuberSkillDAO.getYoutuberSkill (Engine.Get ().youtuber.GetID (), (int)utensilioSkills[i].Id_skill);
			float incrementSkill = videomaker.getUtensilioSkillIncrementFromVideo (utensilioSkills[i]);
			ys.Skill_amount += incrementSkill;
			ys.Skill_amount = Mathf.Clamp (ys.Skill_amount, 1f, ys.Skill_cap);
			ys.Save ();
		}
	}

	/// <summary>
	/// Grows a record's five skills by MathFuncs.NormalizedRandom(0.2, 0.8, 4) times 1.6 each, with
	/// an independent draw per skill. It writes the record directly, so the clamp here is 0..100
	/// rather than the properties' 1..100.
	/// </summary>
	public static void AddVideoSkillsIA(DAO.Youtuber youtuber){
		const float skillMultiplier = 1.6f;
		youtuber.Scripting += MathFuncs.NormalizedRandom(0.2f, 0.8f, 4) * skillMultiplier;
		youtuber.Acting += MathFuncs.NormalizedRandom(0.2f, 0.8f, 4) * skillMultiplier;
		youtuber.Editing += MathFuncs.NormalizedRandom(0.2f, 0.8f, 4) * skillMultiplier;
		youtuber.Sound += MathFuncs.NormalizedRandom(0.2f, 0.8f, 4) * skillMultiplier;
		youtuber.Effects += MathFuncs.NormalizedRandom(0.2f, 0.8f, 4) * skillMultiplier;

		youtuber.Scripting = Mathf.Clamp (youtuber.Scripting, 0, 100);
		youtuber.Acting = Mathf.Clamp (youtuber.Acting, 0, 100);
		youtuber.Editing = Mathf.Clamp (youtuber.Editing, 0, 100);
		youtuber.Sound = Mathf.Clamp (youtuber.Sound, 0, 100);
		youtuber.Effects = Mathf.Clamp (youtuber.Effects, 0, 100);
	}

	/// <summary>
	/// Ignored once MaxHome is reached and for videos with no views. Views become main experience,
	/// and also Gaming experience for gaming videos; the like ratio then sets motivation.
	/// </summary>
	public void AddVideoExp(VideoMaker video){
		if(Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.MaxHome))
			return;

		if(video.data.Views > 0){
			long views = video.data.Views;
			if(video.channelType == ChannelDAO.ChannelType.Gaming)
				data.Gaming_exp += views;

			AddMainExp(views);

			// 70 likes and 30 dislikes give 0.7, above the 0.65 threshold, so motivation rises by
			// 40; a video with no votes keeps ratio 0 and loses 20.
			float like_ratio = 0f;
			if(video.data.Likes + video.data.Dislikes > 0)
				like_ratio = (float)video.data.Likes / (float)(video.data.Likes + video.data.Dislikes);
			checkMotivationVideoPublished(like_ratio);
		}
	}

	/// <summary>
	/// Persists the record, then the avatar keyed by the record's id.
	/// </summary>
	public void Save ()
	{
		YoutuberDAO.SaveYoutuber (this.data);
		AvataDataDAO.SaveAvatar (this.avatar, (int)this.data.Id);
	}

	/// <summary>
	/// Enters theAction only when it equals the queued nextAction, clearing the queue first; any
	/// other value leaves the state unchanged. Entering Coursing advances the school mission, and
	/// Recording or Thinking opens the card-game or creativity screen for this youtuber's current
	/// non-automatic video.
	/// </summary>
	public void JumpState(YoutuberAction theAction, PlayerStateManager manager = null)
	{
		if(theAction == nextAction)
		{
			nextAction = YoutuberAction.Idle;
			setAction(theAction);
			if(theAction==YoutuberController.YoutuberAction.Coursing)
			{
				Game.instance.GetEngine().missions.SetProgressByObjective("mis_go_school",1);
			}
			else if(theAction==YoutuberController.YoutuberAction.Recording)
			{
				VideoMaker vm = Engine.Get().GetCurrentWorkingVideo(GetID());
				if(vm!=null)
				{
					if(vm.data.Automatic == 0)
					{
						// The callback passed here resets the video's clips and restores speed
						// factor 1 when the card screen finishes with it.
						UIController.instance.ShowCardsGameScreen(vm,()=>{vm.ResetClips();Engine.Get().SetSpeedFactor(1f);});
					}
				}
			}
			else if(theAction==YoutuberController.YoutuberAction.Tweeting)
			{
				Debug.Log ("Vamos a contestar unos tweets");
			}
			else if(theAction==YoutuberController.YoutuberAction.Thinking)
			{
				VideoMaker vm = Engine.Get().GetCurrentWorkingVideo(GetID());
				if(null != vm)
				{
					if(vm.data.Automatic == 0)
					{
						UIController.instance.ShowCreativityScreen(vm);
					}
				}
			}
		}
	}



	public int GetLevel(){
		return this.mainLevel;
	}

	
	/// <summary>
	/// Recomputes levels in the record and copies level and talent points back. Only when a level
	/// was gained and this is the engine's own youtuber does it notify the talent controller and,
	/// on cooking channels, check for newly active store ingredients.
	/// </summary>
	public void UpdateMainLevel(){
		bool hasChanged = false;
		hasChanged = YoutuberController.UpdateYoutuberMainLevel (this.data);
		this.mainLevel = (int)this.data.Main_level;
		this.talentPoints = (int)this.data.Talent_points;
		if (hasChanged && GetID () == Engine.Get ().youtuber.GetID ()) {
			Engine.Get ().talentController.OnLevelUp ();		
			if(Engine.GetChannelType () == ChannelDAO.ChannelType.Cocina){
				IngredienteDAO.checkNewActiveStoreIngredients();
			}
		}
	}

	/// <summary>
	/// Spends a point only when both the cached count and the record still have one, keeping the
	/// two in step; the record is saved at once.
	/// </summary>
	public bool spendTalent(){
		if(talentPoints>0 && data.Talent_points>0){
			talentPoints-=1;
			data.Talent_points-=1;
			Save();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only records with Player_controlled equal to 0 can trigger level-up effects: talent points,
	/// progress display, a notification and the in-scene character's level trigger. For every
	/// record the main and channel levels are then rewritten from experience, so they also drop if
	/// experience has fallen.
	/// </summary>
	public static bool UpdateYoutuberMainLevel(DAO.Youtuber yt){
		int maxlevel = YoutuberController.getLevel (YoutuberController.GetMainExp (yt));
		bool hasLevelChanged = false;

		if(yt.Player_controlled==0){
			if (maxlevel > yt.Main_level && maxlevel > 1) {
				
				// The loop runs once per level gained but tests maxlevel, not i, so all iterations
				// award or skip together: going from 3 to 5 grants two points when
				// canGetMoreTalentPoints allows it, while going from 3 to 4 grants none.
				for (long i = yt.Main_level + 1; i <= maxlevel; i++) {
					if (maxlevel % 2 != 0 && canGetMoreTalentPoints(maxlevel)) {
						yt.Talent_points++;
					}
					Game.instance.GetEngine ().progress.ShowProgress (maxlevel);
				}
				UIController.instance.ShowLevelNotification ();

				PlayerStateManager theYoutuber = Game.instance.GetPlayerInSceneWithId((int)yt.Id);
                if (theYoutuber != null)
                {
                    theYoutuber.TriggerLevel();
                }
				hasLevelChanged = true;
			} 
		}
		yt.Main_level = maxlevel;
		yt.Gaming = YoutuberController.getLevel (yt.Gaming_exp);
		yt.Cooking = YoutuberController.getLevel (yt.Cooking_exp);
		yt.Music = YoutuberController.getLevel (yt.Music_exp);
		yt.Fashion = YoutuberController.getLevel (yt.Fashion_exp);
		yt.Life = YoutuberController.getLevel (yt.Life_exp);

		return hasLevelChanged;
	}
	
	/// <summary>
	/// True while the ranks already owned in the channel's talents plus the engine youtuber's
	/// unspent points stay below the sum of Num_ranks minus Rank_initial over those talents. Two
	/// talents with 5 ranks each and initial 1 give 8; owned ranks of 3 plus 2 unspent points make
	/// 5, which is below 8, so the result is true.
	/// </summary>
	public static bool canGetMoreTalentPoints (int mainLevel)
	{
		DAO.Talent_trees talents = TalentTreeController.getChannelTalents();

		int acumLevels = 0;
		int acumParciales = 0;
		foreach (DAO.Talent_tree t in talents) {
			
			acumLevels+=(int)t.Num_ranks;
			acumLevels-=(int)t.Rank_initial;

			DAO.Talent_tree_owneds ownedTalentTree2 = new DAO.Talent_tree_owneds ();
			// Finds the owned-rank row for this talent in the current savegame; a talent without a
			// row adds nothing.
			ownedTalentTree2.FillData (delegate(DAO.Talent_tree_owned o) {return o.Id_talent == t.Id && o.Id_savegame == Engine.GetSavegame ();}, null, -1, false);
			if(ownedTalentTree2.Count>0){
				acumParciales+=(int)ownedTalentTree2[0].Rank;
			}
		}
		

		Debug.Log (" A<B:"+(acumParciales+Engine.Get().youtuber.talentPoints)+"<"+acumLevels);
		if (acumParciales+Engine.Get().youtuber.talentPoints < acumLevels)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Sets only the main level from experience, without the talent, notification or channel-level
	/// effects of UpdateYoutuberMainLevel.
	/// </summary>
	public static void UpdateLevel(DAO.Youtuber yt){
		yt.Main_level = YoutuberController.getLevel(YoutuberController.GetMainExp(yt));
	}
	
	public float GetCurrentMainExp(){
		return GetMainExp(this.data);
	}
	
	public static float GetMainExp(DAO.Youtuber yt){
		return yt.Main_exp;
	}
	#endregion
	
	#region actions
	/// <summary>
	/// Eat and Sleep add a signed amount to one need; the setters already clamp to 0..100.
	/// </summary>
	public void Eat(float inc){
		this.hunger +=inc;
		this.hunger = Mathf.Clamp(this.hunger,0,100);
	}
	
	public void Sleep(float inc){
		this.energy +=inc;
		this.energy = Mathf.Clamp(this.energy,0,100);
	}


	/// <summary>
	/// Advances the four needs by delta game days. Each rate is the action's rate, overridden or
	/// default, times the perk efficiencies, plus the base_* speed; social and motivation also add
	/// clothing offsets during a party. Falls are then reduced by the *_speed_factor constants,
	/// rises are applied in full, and all four needs are clamped to 0..100.
	/// </summary>
	void UpdateAttributes(float delta){
		float energy_efficiency = 1.0f;
		// The event data is reloaded only when the engine youtuber's future party has a different
		// event id, so no lookup happens on every tick; the cached data is kept after that party
		// is cleared.
		if (Game.instance.GetEngine ().youtuber.GetFutureParty () != null) {
			if (currEventData == null || currEventData.Id != Game.instance.GetEngine ().youtuber.GetFutureParty ().Id_event) {
				currEventData = EventDAO.GetEventData ((int)Game.instance.GetEngine ().youtuber.GetFutureParty ().Id_event);
			}
		}
		// The VideoEnergy powerup multiplies the energy rate of these actions, which is negative
		// for all three in the default table.
		if(action==YoutuberAction.Thinking ||
			action==YoutuberAction.Editing ||
			action==YoutuberAction.Recording)
		{
			energy_efficiency +=Game.instance.GetEngine().lifeObjectives.GetPerkPowerup (LifeObjectivesDAO.Recompensas.VideoEnergy);
		}

		float mood_efficiency = 1.0f;
		// NoPartyMood applies when no party flag is set and the cached event is not one of the
		// three party event types; PartyReward applies in exactly the opposite case, and raises
		// energy, social (which also scales hunger) and mood efficiency.
		if(!Game.instance.isParty && (currEventData == null || (currEventData.Type != EventDAO.Noche_de_fiesta
		    											 && currEventData.Type !=EventDAO.Cumple									                              
		    											&& currEventData.Type != EventDAO.Misteriosa_Fiesta))){
			mood_efficiency +=Game.instance.GetEngine().lifeObjectives.GetPerkPowerup (LifeObjectivesDAO.Recompensas.NoPartyMood);
		}

		float social_efficiency = 1.0f;
		if (Game.instance.isParty || (currEventData != null && (currEventData.Type == EventDAO.Noche_de_fiesta
		                                                     	||currEventData.Type ==EventDAO.Cumple									                              
		                                                     	|| currEventData.Type == EventDAO.Misteriosa_Fiesta))) {
			energy_efficiency +=Game.instance.GetEngine().lifeObjectives.GetPerkPowerup (LifeObjectivesDAO.Recompensas.PartyReward);
			social_efficiency +=Game.instance.GetEngine().lifeObjectives.GetPerkPowerup (LifeObjectivesDAO.Recompensas.PartyReward);
			mood_efficiency +=Game.instance.GetEngine().lifeObjectives.GetPerkPowerup (LifeObjectivesDAO.Recompensas.PartyReward);
		}
		// At night the action's energy rate is multiplied by 1.6, both for drains and for the
		// Resting gain.
		float dark_factor = 1f; // oscuridad
		if (DayToNight.isNight()) {
			dark_factor = 1.6f;
		}
		
		// Idle by day with no perks and base speed 0 over 0.01 days gives -100 * 0.01 = -1, which
		// the 0.08 drain factor later turns into a loss of 0.08 energy.
		float e_inc = ((GetEnergySpeed(action)*dark_factor)*energy_efficiency + this.base_energy_speed) * delta;
		float h_inc = (GetHungerSpeed(action)*social_efficiency + this.base_hunger_speed) * delta;
		// Clothing offsets count only while a party flag is set.
		float offset_social = (Game.instance.isParty || Game.instance.isPartyOutside)? this.offset_social_speed:0;
		// While the Social post-tutorial is the active step, the social change is doubled.
		float tutorial_factor = Engine.Get().tutorial.istutorialActive && Engine.Get().tutorial.actualPostTutorialKey == TutorialManager.PostTutorial.Social ? 2 : 1;
		float s_inc = (GetSocialSpeed(action)*social_efficiency + this.base_social_speed + offset_social) * delta * tutorial_factor;
		
		// m is calculated depending on the rest of the attributes.
		this.moti_speed = ((((this.energy + this.hunger + this.social_life) / 3f) - 75) / 75f) * 100;  
		
		// moti_speed maps the average of energy, hunger and social life to a rate: an average of
		// 75 gives 0, 100 gives +33.3 and 0 gives -100, so motivation rises only while the average
		// is above 75.
		float m_inc = (this.moti_speed * mood_efficiency + this.base_motivation_speed + ((Game.instance.isParty || Game.instance.isPartyOutside)? this.offset_motivation_speed:0)) *  delta;


		// During the tutorial, energy, hunger and social life can rise but not fall; motivation is
		// not floored.
		if (Engine.Get ().tutorial.istutorialActive) {
			e_inc = Mathf.Max(0, e_inc);
			h_inc = Mathf.Max(0, h_inc);
			s_inc = Mathf.Max(0, s_inc);
		}

		float dark_factor2 = 1.0f; // oscuridad
		// A Noctambulo progress value v scales energy drains by (100-v)/100, so v = 40 leaves 60%
		// of the drain; gains are not affected.
		if (Engine.Get().progress.CheckProgressElement (ProgressController.ProgressElement.Noctambulo)) {
			int nocta_val = Engine.Get().progress.GetProgressValue (ProgressController.ProgressElement.Noctambulo);

			dark_factor2 = (100 - nocta_val) / 100.0f;
		} 
		
		if(e_inc<0)
			e_inc *= dark_factor2;
		// A rise is applied in full; a drain is multiplied by energy_speed_factor, so energy falls
		// at 8% of the computed rate.
		energy += e_inc * (e_inc>0?1f:YoutuberController.energy_speed_factor);

		hunger +=h_inc* (h_inc>0?1f:YoutuberController.hunger_speed_factor);
		motivation +=m_inc * (m_inc>0?1f:YoutuberController.motivation_speed_factor);

		// Collaborators' social life does not change here.
		if(!isColaborador)
			social_life += s_inc * (s_inc>0?1f:YoutuberController.social_speed_factor);


		// The setters already clamp energy and hunger; these clamps also cover social_life and
		// motivation, whose setters do not clamp.
		energy = Mathf.Clamp(energy,0,100);
		hunger = Mathf.Clamp(hunger,0,100);
		social_life = Mathf.Clamp(social_life,0,100);
		motivation = Mathf.Clamp(motivation,0,100);
	}

	/// <summary>
	/// While player 0 is this youtuber and is eating at the freezer, or eating while leaving the
	/// house, returns that state's hungerPerSecond. Otherwise it returns the action's rate plus
	/// base speed, without the efficiency or drain factor applied in UpdateAttributes.
	/// </summary>
	public float GetCurrentSpeedFood()
	{
		if(Game.instance.player[0].youtuber == this && 
			Game.instance.player[0].currentStateEnum == EPlayerStates.PS_UseFreezer &&
			(Game.instance.player[0].currentState as PlayerUseFreezerState).isEating)
		{
			return (Game.instance.player[0].currentState as PlayerUseFreezerState).hungerPerSecond;
		}
        else if (Game.instance.player[0].youtuber == this &
            Game.instance.player[0].currentStateEnum == EPlayerStates.PS_ExitHouse &&
            (Game.instance.player[0].currentState as PlayerExitHouseState).eating)
        {
            return (Game.instance.player[0].currentState as PlayerExitHouseState).hungerPerSecond;
        }
        else
        {
            return GetHungerSpeed (action) + this.base_hunger_speed;
        }
	}

	/// <summary>
	/// With Noctambulo progress, a positive rate is returned unscaled and a negative one is scaled
	/// by (100-v)/100; without it the raw rate plus base speed is returned. The night factor, the
	/// efficiencies and the 0.08 drain factor are not included.
	/// </summary>
	public float GetCurrentSpeedEnergy()
	{
		float dark_factor2 = 1.0f; // oscuridad
		float base_speed = GetEnergySpeed (action);
		if (Engine.Get ().progress.CheckProgressElement (ProgressController.ProgressElement.Noctambulo)) {
			if(base_speed + this.base_energy_speed >0)
				return base_speed + this.base_energy_speed;
			
			int nocta_val = Engine.Get().progress.GetProgressValue (ProgressController.ProgressElement.Noctambulo);
			dark_factor2 = (100 - nocta_val) / 100.0f;			
		} 
		return (base_speed + this.base_energy_speed)*dark_factor2;
	}
	
	public float GetCurrentSpeedSocial()
	{
		// The same sum UpdateAttributes uses for social life, without the social efficiency or the
		// tutorial doubling.
		return GetSocialSpeed (action)+ this.base_social_speed + ((Game.instance.isParty || Game.instance.isPartyOutside)? this.offset_social_speed:0);
	}
	
	public float GetCurrentSpeedMoti()
	{
		// Uses moti_speed from the last UpdateAttributes call, so it reports 0 until the first
		// update has run.
		return (this.moti_speed + this.base_motivation_speed + ((Game.instance.isParty || Game.instance.isPartyOutside)? this.offset_motivation_speed:0));
	}
	
	/// <summary>
	/// Per-tick driver: advances needs over the game-day gap since the previous call, runs the
	/// completion check of the current action, runs the party countdown, and finally records
	/// current_day. The returned flag is false in every path.
	/// </summary>
	public bool UpdateStatus(float current_day,float delta_time){
		bool hasChanged = false;

		float diff_time = current_day-this.last_day;
		// The first call has no previous day to measure from, so the caller's delta_time is used
		// as the gap instead.
		if(last_day==0) //first update give the client delta time
			diff_time = delta_time;
		
		// Needs advance by diff_time, while the countdowns in the switch below subtract
		// delta_time.
		this.UpdateAttributes(diff_time);		
		
		switch(action){
		case YoutuberAction.Resting:
			// The 99.99 threshold lets a value just under 100 end the rest. Only the engine's own
			// youtuber is switched to Idle here; another player youtuber only triggers a save, and
			// in both cases the engine is told that resting is complete.
			if(this.energy>=99.99f){
				if(this==Game.instance.GetEngine().youtuber){
					Game.instance.GetEngine().save ();
					this.setAction(YoutuberAction.Idle);
                    
				}
				else if(Game.instance.IsInPlayers(this.GetID())){
					Game.instance.GetEngine().save ();
				}
				Game.instance.GetEngine().OnRestingComplete(this.GetID());				
			}			
			break;
		case YoutuberAction.Coursing:
			// The engine's youtuber takes courses at a need level equal to the average of energy
			// and hunger, while any other youtuber counts as fully satisfied (100). A need of 20
			// or less sends player 0 back to Idle and cancels the action.
			if(Engine.Get().courses.IsCourseActive(this.GetID())){				
				float any_need = (this.energy + this.hunger)/2.0f;
                if (GetID() != Engine.Get().youtuber.GetID())
                    any_need = 100;
				if(Game.instance.GetEngine().courses.Update(delta_time,any_need,this.GetID())){
					// course is finished!
					this.EndCourse();
				}
				if(any_need<=20){
					Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
					Game.instance.player[0].CancelCurrentAction(-1);
				}
			}			
			break;
		case YoutuberAction.CreateMusic:
			// When the countdown ends, player 0 returns to Idle, the composition screen opens to
			// show its result, and the engine fires its create-music event.
			createCompositionRemainingTime -= delta_time;
            
			if(createCompositionRemainingTime <= 0)
			{
				Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
				Game.instance.player[0].CancelCurrentAction(-1);
				UIComposition screen = (UIComposition)UIController.instance.GetScreen(UIController.EPopup.CreateComposition);
				UIController.instance.ShowScreen(UIController.EPopup.CreateComposition, screen.ShowResult);
				Engine.Get().Fire_OnCreateMusicFinished();
			}
			break;
			
		// Recipe discovery reuses the composition countdown and the same finished event, but acts
		// on this youtuber's own player and flags the recipe as ready.
		case YoutuberAction.CreateRecetaAuto:
			createCompositionRemainingTime -= delta_time;
			
			if(createCompositionRemainingTime <= 0)
			{
				PlayerStateManager player = Game.instance.GetPlayerFromId(GetID(), true);

				player.ChangeState(EPlayerStates.PS_Idle);
				player.CancelCurrentAction(-1);
				hasRecetaReady = true;
				isDiscoveringReceta = false;
				Engine.Get().Fire_OnCreateMusicFinished();
			}
			break;
			
		case YoutuberAction.Interaction:
			// Cinema interactions end after more than 5 units of cinema time, computed as the game
			// days since the action began times Engine.seconds_per_day_cine_actes.
			if (currEventData != null && currEventData.Type == EventDAO.Cine) {
				float time = current_day - last_action_change;
				if (time *Engine.seconds_per_day_cine_actes > 5f ) {
					Game.instance.player[0].ChangeState (EPlayerStates.PS_Idle);
					Game.instance.player[0].CancelCurrentAction (-1);
				}
			}

			break;
		case YoutuberAction.ChatingFriend:
			{
				// Chats end once more than 0.3 game days have passed since the action was
				// assigned.
				var time3 = current_day - last_action_change;
				if (time3 > 0.3f) {
					Game.instance.player[0].ChangeState (EPlayerStates.PS_Idle);
					Game.instance.player[0].CancelCurrentAction (-1);
				}

				if (futureFriendChat != null) {
					// A friend whose level has reached the next-level mark ends the chat; for an
					// Enemy a popup built from a temporary controller for that youtuber is shown.
					if (futureFriendChat.Level >= FriendData.GetNextLevel (futureFriendChat)) {
						Game.instance.player[0].ChangeState (EPlayerStates.PS_Idle);
						Game.instance.player[0].CancelCurrentAction (-1);
						if (futureFriendChat.Relation == (int)FriendData.Relations.Enemy) {
							YoutuberController yt = new YoutuberController ();
							yt.Init (YoutuberDAO.GetYoutuber ((int)futureFriendChat.Youtuber));
							UIController.instance.ShowGenericPopupHomoYoutuber (LocaleManager.getLiteral ("_no_relation_increase_until_meet_title"), 
						                                                    LocaleManager.getLiteral ("_no_relation_increase_until_meet"), 
						                                                    yt);
						}
					}

					if ((futureFriendChat.Relation == (int)FriendData.Relations.Neutral)
						|| (futureFriendChat.Relation == (int)FriendData.Relations.Boo)
						|| (futureFriendChat.Relation == (int)FriendData.Relations.Enemy)) {				

						// The increment is Unity's frame time times 50 rather than the game delta;
						// IncreaseFriendLevelRelation then scales it by the engine speed.
						IncreaseFriendLevelRelation (futureFriendChat, Time.deltaTime * 50f);

					}
				}
				break;
			}
		case YoutuberAction.WaitingForPC:
			break;
		case YoutuberAction.DoingJob:
		{
			// When the job countdown runs out, the action resets, the engine is told, and the
			// queued futureWork is awarded, so futureWork has to be set before DoingJob ends.
			float deltaTimeAux = delta_time;
			jobRemainingTime -= deltaTimeAux;

			if (jobRemainingTime <= 0) {
				this.setAction (YoutuberAction.Idle);
				Game.instance.GetEngine().OnJobFinished(0);
				AwardJob(futureWork);
			}
			break;
		}
		case YoutuberAction.Studying:
			{
				float allday = 0.5f;
				// Study time grows by half of every game day (12 hours per day). Comparing the
				// hours modulo 5 before and after detects crossing a multiple of 5 hours: from 4.9
				// to 5.05 the values 4.9 and 0.05 differ by 4.85, above 4, so one study session is
				// counted, the action is cancelled and the school mission advances.
				if(Mathf.Abs(ExamDAO.GetNext().Hours_study_week%5f - (ExamDAO.GetNext().Hours_study_week + delta_time*24f*allday)%5) > 4.0f){
					Game.instance.player[0].CancelCurrentAction(-1);
					
					ExamDAO.GetNext().Times_study_month++;
					ExamDAO.GetNext().Times_study_week++;
					ExamDAO.Save();
					Game.instance.GetEngine().missions.SetProgressByObjective("mis_go_school",1);
				}
				

				ExamDAO.GetNext().Hours_study_week += delta_time*24f*allday;

				// Weekly study is capped just above 20 hours, and reaching the cap also cancels
				// the action.
				if (ExamDAO.GetNext().Hours_study_week > 20f) {
					ExamDAO.GetNext().Hours_study_week = 20.00001f;
					Game.instance.player[0].CancelCurrentAction (-1);
					ExamDAO.Save();
				}
			}
			break;
		case YoutuberAction.Exam:

			// With no pending exam the action simply ends.
			if (ExamDAO.GetNext() == null){
				this.setAction(YoutuberAction.Idle);
				Game.instance.GetEngine().OnJobFinished(0);
				break;
			} 
			
			// The exam finishes once the game day reaches the exam's Day plus 1/12 of a day.
			if(current_day >= (ExamDAO.GetNext().Day + 1f/12f)){
				ExamDAO.ExamFinished(true);	
				this.setAction(YoutuberAction.Idle);
				Game.instance.GetEngine().OnJobFinished(0);	
			}
			break;
			
		case YoutuberAction.VideoOutside:
			// Outside videos reuse the job countdown, but end without any award.
			float deltaTimeAux3 = delta_time;
			jobRemainingTime -= deltaTimeAux3;
			
			if (jobRemainingTime <= 0) {
				this.setAction (YoutuberAction.Idle);
				Game.instance.GetEngine().OnJobFinished(0);
			}
			break;

		case YoutuberAction.RespondingComments:

			if(responseEndTime==0)
			{
				// The balance value is divided by seconds_per_day and by the current speed factor;
				// with 60, 120 and 2 that gives 0.25 game days.
				responseEndTime = DAO.DAOExcel.Game_balance.comment_report_time.Value/Engine.Get().seconds_per_day/Engine.Get().SpeedFactor;				
			}
			
			float curr_time = current_day - last_action_change;
			// Progress is the elapsed share of the duration. Once it is exceeded the duration
			// resets to 0 and is computed again on the next tick; the action itself is not ended
			// here.
			myplayerStateManager.SetStatePercentage(curr_time/responseEndTime);
			if(curr_time>responseEndTime)
			{
				responseEndTime = 0f;
			}
			
			break;
		}
		

		// While a party runs, each tick counts down the party time and raises each party friend's
		// relation. At zero the base speeds are reset, the matching party flag is cleared with its
		// teardown call, and an EventEndTimeEvent is broadcast.
		if(Game.instance.isParty || Game.instance.isPartyOutside) 
        {
            partyRemainingTime -= delta_time;
            if (currentFriendsParty != null){
                for (int i = 0; i < currentFriendsParty.Length; i++){
                    IncreaseFriendLevelRelation(currentFriendsParty[i], Time.deltaTime * 50f);
                }
			}
            if (partyRemainingTime <= 0){
				Debug.Log("End party!");
				this.base_energy_speed       = 0;
				this.base_hunger_speed       = 0;
				this.base_motivation_speed   = 0;
				this.base_social_speed       = 0;
				if (Game.instance.isParty){
					Game.instance.isParty = false;
					setAction (YoutuberAction.Idle);
					Game.instance.DismissFriendsParty();
				}
				else if (Game.instance.isPartyOutside){
					Game.instance.isPartyOutside = false;
                    setAction(YoutuberAction.Idle);
                    Game.instance.OnPartyOutsideFinished();
				}
				var e = new EventEndTimeEvent();
				EventMessagingManager.TriggerEvent(e);
			}
		}
		// Recorded after all checks so the next call's diff_time spans exactly the time since this
		// call.
		last_day = current_day;
		return hasChanged;
	}

	/// <summary>
	/// Goes through the action property, so last_action_change is also stamped.
	/// </summary>
	public void setAction(YoutuberAction ac){
		action = ac;
	}
	
	/// <summary>
	/// For the engine's youtuber the course-results popup is shown and the action is not changed
	/// here. For any other youtuber the action resets to Idle, and that youtuber's player loses its
	/// current action and order queue, with its AI told to force a move.
	/// </summary>
	public void EndCourse(){

		if (this.GetID () == Engine.Get ().youtuber.GetID ()) {
			UICourseResult.yid = Engine.Get ().youtuber.GetID ();
			UIController.instance.ShowScreen (UIController.EPopup.CourseResults, null);
		} else {
			setAction (YoutuberAction.Idle);
			PlayerStateManager pl = Game.instance.GetPlayerFromId (GetID (),true);
			if (pl != null) {
				pl.currentAction = EPlayerActions.PA_None;
				pl.currentOrderQueue = null;
				AI_Colaborator ai = pl.GetComponent<AI_Colaborator> ();
				if (ai != null) {
					ai.forceMove = true;
				}
			}
		}
	}
	
	private void AwardParty(DAO.Event p)
	{
		if(p==null)
			return;
	}

	/// <summary>
	/// Paid work adds money, mission progress and worked hours. Unpaid work counts as study: hours
	/// grow by w.time times min(0.99, (hunger+energy+25)/199), capped at 20. Hunger 60 and energy
	/// 40 give 125/199, about 0.63, so a 4-hour session adds about 2.5 hours.
	/// </summary>
	private void AwardJob(WorkData.Work w)
	{
		if(w.awardMoney > 0)
		{
            Game.instance.GetEngine().AddMoney(w.awardMoney, false);
		}

		if(w.awardMoney > 0)
		{
            Engine.Get().missions.SetProgressByObjective("mis_work", 1);
            Game.instance.GetEngine().numHoursWork += w.time;
        }
		else
		{
			float factor = Mathf.Min(0.99f, ((hunger + energy + 25f) / (199)));
			ExamDAO.GetNext().Hours_study_week += w.time*factor;
			ExamDAO.GetNext().Times_study_month += 1;
			ExamDAO.GetNext().Times_study_week += 1;

			Game.instance.GetEngine().missions.SetProgressByObjective("mis_go_school",1);
            if (ExamDAO.GetNext().Hours_study_week > 20f)
            {
                ExamDAO.GetNext().Hours_study_week = 20f;
            }
			ExamDAO.Save();
		}
		
	}

	#endregion

	#region relations methods


	/// <summary>
	/// Divides inc by 60 and, unless time is paused, multiplies it by the engine speed factor, then
	/// by a perk multiplier chosen by relation type: 120 at speed 2 with no perk gives 4. When
	/// FriendData.IncreaseLevel returns true, an active chat ends (with a popup for Enemy or
	/// Friend) and Novio, Neutral or Boo relations move on through FriendData.IncreaseRelation.
	/// </summary>
	public void IncreaseFriendLevelRelation(DAO.Friend_data f, float inc, bool autoSave = true){

		inc/=YoutuberController.expectation_video_views_per_level;
		if (!Game.instance.GetEngine().isTimePaused) {
			inc *= Game.instance.GetEngine().SpeedFactor;
		}
		float extraMult = 1.0f;
		if (f.Relation == (int)FriendData.Relations.Neutral ||
		   f.Relation == (int)FriendData.Relations.Boo){
			extraMult += Game.instance.GetEngine().lifeObjectives.GetPerkPowerup (LifeObjectivesDAO.Recompensas.FriendsProgress);
		} else if (f.Relation == (int)FriendData.Relations.Enemy ||
		          f.Relation == (int)FriendData.Relations.Friend ||
		          f.Relation == (int)FriendData.Relations.Friend_Hate) {
			extraMult += Game.instance.GetEngine().lifeObjectives.GetPerkPowerup (LifeObjectivesDAO.Recompensas.MoreThanFriendsProgress);
		}

		if(FriendData.IncreaseLevel (f, inc * extraMult, autoSave)){
			if(this.action==YoutuberAction.ChatingFriend){
				Game.instance.player[0].ChangeState (EPlayerStates.PS_Idle);
				Game.instance.player[0].CancelCurrentAction (-1);

				// Ensenyamos el mensaje diciendo que hace falta quedar con el amigo en persona
				if (f.Relation == (int)FriendData.Relations.Enemy ||
				   f.Relation == (int)FriendData.Relations.Friend) {
					YoutuberController yt = new YoutuberController ();
					yt.Init(YoutuberDAO.GetYoutuber((int)f.Youtuber));
					UIController.instance.ShowGenericPopupHomoYoutuber(
							LocaleManager.getLiteral("_no_relation_increase_until_meet_title"), 
							LocaleManager.getLiteral("_no_relation_increase_until_meet"),
							yt );
				}
			}

			if(f.Relation == (int)FriendData.Relations.Novio || 
			   f.Relation == (int)FriendData.Relations.Neutral ||
			   f.Relation == (int)FriendData.Relations.Boo){
				FriendData.IncreaseRelation (f);				
			}
		}
	}
	
	/// <summary>
	/// Returns early when HasCourse is true for this course type and youtuber; otherwise it adds
	/// the course's five skill bonuses through the setters, which clamp each skill to 1..100.
	/// </summary>
	public void AwardCourseSkills(DAO.Course_state course){
		if(Game.instance.GetEngine().courses.HasCourse((Courses.CourseType)course.Course_type,this.GetID())){
			return;
		}
		DAO.Course c = Game.instance.GetEngine().courses.GetCourse((Courses.CourseType)course.Course_type);
		this.sound += c.Audio;
		this.acting += c.Interpret;
		this.editing += c.Edition;
		this.scripting += c.Script;
		this.effects += c.Effects;
		int count = 0;
		if(sound>=100)count++;
		if(acting>=100)count++;
		if(editing>=100)count++;
		if(scripting>=100)count++;
		if(effects>=100)count++;
	}

	/// <summary>
	/// The comparison is strict, so a ratio of exactly 0.65 counts as Bad (-20).
	/// </summary>
	private void checkMotivationVideoPublished(float like_ratio){
		if(like_ratio>0.65f)
			motivationAction(YoutuberMotivationLevels.VeryGood);
		else
			motivationAction(YoutuberMotivationLevels.Bad);
	}
	
	#endregion

	#region future courses
	public void SetFutureCourse(DAO.Course _course){
		futureCourse = _course;
	}
	
	public DAO.Course GetFutureCocurse(){
		return futureCourse;
	}
	#endregion
	
	/// <summary>
	/// Any sex other than Male draws from the female list. Random.Range with int bounds excludes
	/// the upper bound, so every index it returns is valid.
	/// </summary>
	public static string GetRandomName(AvatarData.ESex sex){
		string result = string.Empty;
		
		if(sex == AvatarData.ESex.Male)
			result = YoutuberController.maleNames[Random.Range(0, YoutuberController.maleNames.Length)];
		else
			result = YoutuberController.femaleNames[Random.Range(0, YoutuberController.femaleNames.Length)];
		
		return result;
	}
	
	public int GetID(){
		return (int)this.data.Id;
	}
	
	/// <summary>
	/// Sums the social and motivation rewards of the equipped clothes and multiplies each by 24:
	/// two items with social rewards 0.5 and 1 give an offset of 1.5 * 24 = 36. The energy and
	/// hunger offsets are cleared.
	/// </summary>
	public void SetOffsetAttributes(){
		DAO.Cloth_item[] cis = ClothDAO.GetClothEquipped(this);
		float social = 0;
		float motivation = 0;
		for(int i = 0; i < cis.Length; ++i){
			social 		+= cis[i].Reward_social;
			motivation 	+= cis[i].Reward_motivation;
		}


		this.offset_energy_speed 	= 0;
		this.offset_hunger_speed 	= 0;
		this.offset_motivation_speed = motivation*24;
		this.offset_social_speed 	= social*24;
	}

	#region static

	/// <summary>
	/// Creates the comparers before the tables that use them. The instance field initializers also
	/// read myYoutuberActionComparer, and C# runs this static constructor before any instance is
	/// created, so they receive a non-null comparer. The rates are per game day: Resting restores
	/// 300 energy per day before efficiency and night scaling, while Idle drains 100, or 8 after
	/// the drain factor.
	/// </summary>
	static YoutuberController(){

		myYoutuberActionComparer = new MyYoutuberActionComparer();
		myYoutuberMotivationComparer = new MyYoutuberMotivationComparer();

		_energy_speed 					= new Dictionary<YoutuberAction, float>(20, YoutuberController.myYoutuberActionComparer);
		_energy_speed.Add(YoutuberAction.EventParty	      	, -1); 
		_energy_speed.Add(YoutuberAction.Interaction	     	, -1); 
		_energy_speed.Add(YoutuberAction.Exam			  	, -200); 
		_energy_speed.Add(YoutuberAction.Studying		    , -100); 
		_energy_speed.Add(YoutuberAction.Editing	    		, -300);  	
		_energy_speed.Add(YoutuberAction.RespondingComments	, -200);  	
		_energy_speed.Add(YoutuberAction.Tweeting 			, -50);  	
		_energy_speed.Add(YoutuberAction.Recording 	  		, -300); 
		_energy_speed.Add(YoutuberAction.Thinking 	  		, -300); 
		_energy_speed.Add(YoutuberAction.Resting 	  		, 300); 
		_energy_speed.Add(YoutuberAction.Walking 	   		, -100); 
		_energy_speed.Add(YoutuberAction.Coursing 	   		, -200); 
		_energy_speed.Add(YoutuberAction.Idle		 		, -100);
		_energy_speed.Add(YoutuberAction.ChatingFriend  	, -120); 
		_energy_speed.Add(YoutuberAction.DoingJob 	 		, -1);
		_energy_speed.Add(YoutuberAction.WaitingForPC		, -1);
		_energy_speed.Add(YoutuberAction.VideoOutside		, -100); 
		_energy_speed.Add(YoutuberAction.CreateMusic		, -200);
		_energy_speed.Add(YoutuberAction.CreateRecetaAuto		, -200);
		_energy_speed.Add(YoutuberAction.Angry		, -300);


		_hunger_speed 					= new Dictionary<YoutuberAction, float>(20, YoutuberController.myYoutuberActionComparer);
		_hunger_speed.Add(YoutuberAction.EventParty	   		, -1);
		_hunger_speed.Add(YoutuberAction.Interaction	  	, -1);
		_hunger_speed.Add(YoutuberAction.Exam			  	, -100);
		_hunger_speed.Add(YoutuberAction.Studying		  	, -100);
		_hunger_speed.Add(YoutuberAction.Editing		  	, -100);
		_hunger_speed.Add(YoutuberAction.RespondingComments , -70);
		_hunger_speed.Add(YoutuberAction.Tweeting 			, -30);
		_hunger_speed.Add(YoutuberAction.Recording 	  		, -150); 
		_hunger_speed.Add(YoutuberAction.Thinking 	  		, -110); 
		_hunger_speed.Add(YoutuberAction.Resting 	  		, -120); 
		_hunger_speed.Add(YoutuberAction.Walking 	   		, -100); 
		_hunger_speed.Add(YoutuberAction.Coursing 	   		, -100); 
		_hunger_speed.Add(YoutuberAction.Idle		 	  	, -80); 
		_hunger_speed.Add(YoutuberAction.ChatingFriend		, -95); 
		_hunger_speed.Add(YoutuberAction.DoingJob 	  		, -200); 
		_hunger_speed.Add(YoutuberAction.WaitingForPC		, -1); 
		_hunger_speed.Add(YoutuberAction.VideoOutside		, -20); 
		_hunger_speed.Add(YoutuberAction.CreateMusic		, -200);
		_hunger_speed.Add(YoutuberAction.CreateRecetaAuto		, -200);
		_hunger_speed.Add(YoutuberAction.Angry		, -110);

		
		_social_speed 					= new Dictionary<YoutuberAction, float>(20, YoutuberController.myYoutuberActionComparer);
		// EventParty leaves social life unchanged apart from the base and offset speeds.
		_social_speed.Add(YoutuberAction.EventParty	      	, -0); 
		_social_speed.Add(YoutuberAction.Interaction	     	, 600);
		_social_speed.Add(YoutuberAction.Exam			  	, -60); 
		_social_speed.Add(YoutuberAction.Studying		    , -60); 
		_social_speed.Add(YoutuberAction.Editing	    		, -120);  	
		_social_speed.Add(YoutuberAction.RespondingComments	, -120);
		_social_speed.Add(YoutuberAction.Tweeting 			, -50);
		_social_speed.Add(YoutuberAction.Recording 	  		, -120); 
		_social_speed.Add(YoutuberAction.Thinking 	  		, -120); 
		_social_speed.Add(YoutuberAction.Resting 	  		, -60); 
		_social_speed.Add(YoutuberAction.Walking 	   		, -60); 
		_social_speed.Add(YoutuberAction.Coursing 	   		, -120); 
		_social_speed.Add(YoutuberAction.Idle		 		, -60); 
		_social_speed.Add(YoutuberAction.ChatingFriend  	, 450); 
		// DoingJob takes party_chat_relation_increase (150) as a positive social rate.
		_social_speed.Add(YoutuberAction.DoingJob 	 		, party_chat_relation_increase);
		_social_speed.Add(YoutuberAction.WaitingForPC		, -1);
		_social_speed.Add(YoutuberAction.VideoOutside		, -100); 
		_social_speed.Add(YoutuberAction.CreateMusic		, -60);
		_social_speed.Add(YoutuberAction.CreateRecetaAuto		, -60);
		_social_speed.Add(YoutuberAction.Angry		, -120);
		
		
		
		// Deltas that are symmetric around zero, read by motivationAction and used by
		// checkMotivationVideoPublished.
		YoutuberController.motivation_levels 		= new Dictionary<YoutuberMotivationLevels, float>(6, YoutuberController.myYoutuberMotivationComparer);
		YoutuberController.motivation_levels.Add(YoutuberMotivationLevels.UltraBad  , -60);
		YoutuberController.motivation_levels.Add(YoutuberMotivationLevels.VeryBad  	, -40);
		YoutuberController.motivation_levels.Add(YoutuberMotivationLevels.Bad  		, -20);
		YoutuberController.motivation_levels.Add(YoutuberMotivationLevels.Good   	, 20);
		YoutuberController.motivation_levels.Add(YoutuberMotivationLevels.VeryGood  , 40);
		YoutuberController.motivation_levels.Add(YoutuberMotivationLevels.UltraGood , 60);
       
	}

	#endregion

}
