/*
 * Drives a test scene that plays one chosen entry from a fixed table of animation cycles on a
 * character animator, and on a second character for paired entries. Start fills a UI dropdown with
 * the table's keys. buttonPlay turns the selected option text back into a table lookup, so option
 * text and key must match exactly. A cycle plays its in state on the first animator. Its out state
 * goes either to the second animator at once, when the cycle needs two players, or to the first
 * animator after the cycle's delay through Invoke and playNextStep. The chosen key is kept in a
 * field so the delayed call can find the same entry later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharAnimTest : MonoBehaviour {
	
	/// <summary>
	/// One table entry: the animator state names to play and how the optional second state is
	/// scheduled.
	/// </summary>
	private class AnimationCycle
	{
		/// <summary>
		/// State played first on anim, restarted from its start; an empty string marks a dropdown
		/// separator row that buttonPlay ignores.
		/// </summary>
		public string in_anim;
		/// <summary>
		/// Second state; null, the default, means the cycle has only the in state. With two_players
		/// it is played on anim_player2, otherwise on anim after delay.
		/// </summary>
		public string out_anim;
		/// <summary>
		/// Seconds between in and out on the same animator, read only when out_anim is set and
		/// two_players is false; "Estudiar" plays anim_study_in, then anim_study_out 4 seconds
		/// later.
		/// </summary>
		public float delay;
		/// <summary>
		/// When true the second character is shown and starts out_anim in the same frame that anim
		/// starts in_anim, as in the "Romance abrazar" entry.
		/// </summary>
		public bool two_players;

		public AnimationCycle(string _in, string _out = null, float _d = 0f, bool _two = false)
		{
			in_anim = _in;
			out_anim = _out;
			delay = _d;
			two_players = _two;
		}
	}

	public Animator anim;
	/// <summary>
	/// Animator of the second character, whose GameObject is hidden unless the current cycle has
	/// two_players set.
	/// </summary>
	public Animator anim_player2; 
	/// <summary>
	/// Dropdown listing the table keys; the text of its selected option is the lookup key.
	/// </summary>
	public Dropdown desplegable;


	/// <summary>
	/// Maps dropdown labels to cycles. Labels must be unique because the collection initializer
	/// adds each pair with Add, which throws on a repeated key. Rows headed "Personajes:" have an
	/// empty in state; they only group the list and play nothing.
	/// </summary>
	private Dictionary<string, AnimationCycle> animations = new Dictionary<string, AnimationCycle>()
	{ 
		{ "Idle Masc", new AnimationCycle("anim_stand_idle") },
		{ "Idle Fem", new AnimationCycle("anim_stand_idle_fem") },
		{ "Limpiar", new AnimationCycle("anim_clean_takegarbage") },
		{ "Estudiar", new AnimationCycle("anim_study_in", "anim_study_out", 4f) },
		{ "Colaborador en PC", new AnimationCycle("anim_colaborator_pc_ini_active", "anim_colaborator_pc_ini_pasive", 0F, true) },
		{ "Colaborador en consola portatil", new AnimationCycle("anim_colaborator_portable_active", "anim_colaborator_portable_pasive", 0F, true) },
		{ "Colaborador en tablet", new AnimationCycle("anim_colaborator_tablet_active", "anim_colaborator_tablet_pasive", 0F, true) },
		{ "Colaborador en consola", new AnimationCycle("anim_colaborator_console_active", "anim_colaborator_console_pasive", 0F, true) },
		{ "Colaborador en movil", new AnimationCycle("anim_colaborator_mobile_active", "anim_colaborator_mobile_pasive", 0F, true) },
		{ "Colaborador acuerdo", new AnimationCycle("anim_colaborator_shakeHands_active", "anim_colaborator_shakeHands_pasive", 0F, true) },
		{ "Colaborador romper", new AnimationCycle("anim_colaborator_break_active", "anim_colaborator_break_pasive", 0F, true) },
		{ "Cocinar", new AnimationCycle("anim_cook_idle") },
		{ "Bailar chachacha", new AnimationCycle("anim_dancing_chacha") },
		{ "Bailar light", new AnimationCycle("anim_dance_light") },
		{ "Bailar disco", new AnimationCycle("anim_dancing_disco")},
		{ "Bailar con vaso", new AnimationCycle("anim_dance_light_glass")},
		{ "Bailar Gangnam Style", new AnimationCycle("anim_gangnamstyle")},
		{ "Bailar light 2", new AnimationCycle("anim_dance_new") },
		{ "Vestidor Idle Masc", new AnimationCycle("anim_dressing_idle") },
		{ "Vestidor Idle Fem", new AnimationCycle("anim_dressing_idle_fem") },
		{ "Vestidor cambiar pants Masc", new AnimationCycle("anim_changeLegs") },
		{ "Vestidor cambiar pants Fem", new AnimationCycle("anim_changeLegs_fem") },
		{ "Vestidor cambiar zapatos Masc", new AnimationCycle("anim_changeShoes") },
		{ "Vestidor cambiar zapatos Fem", new AnimationCycle("anim_changeShoes_fem") },
		{ "Vestidor cambiar pelo Masc", new AnimationCycle("anim_changeHair") },
		{ "Vestidor cambiar pelo Fem", new AnimationCycle("anim_changeHair_fem") },
		{ "Vestidor cambiar camiseta Masc", new AnimationCycle("anim_changeTorso") },
		{ "Vestidor cambiar camiseta Fem", new AnimationCycle("anim_changeTorso_fem") },
		{ "Gimnasio", new AnimationCycle("anym_gym_idle") },
		{ "Tocar sentarse", new AnimationCycle("anim_SitMusic_in") },
		{ "Tocar Bajo", new AnimationCycle("anim_SitMusic_bass_idle") },
		{ "Tocar Bajo hard", new AnimationCycle("anim_SitMusic_bass_hard_idle") },
		{ "Tocar Harmonica", new AnimationCycle("anim_SitMusic_harmonica_Idle") },
		{ "Tocar Harmonica hard", new AnimationCycle("anim_SitMusic_harmonica_hard_Idle") },
		{ "Tocar Violin", new AnimationCycle("anim_SitMusic_violin_idle") },
		{ "Tocar Violin hard", new AnimationCycle("anim_SitMusic_violin_hard_idle") },
		{ "Tocar Micro", new AnimationCycle("anim_SitMusic_micro_idle") },
		{ "Tocar Micro hard", new AnimationCycle("anim_SitMusic_micro_hard_idle") },
		{ "Tocar DJ", new AnimationCycle("anim_SitMusic_DJ_Idle") },
		{ "Tocar DJ hard", new AnimationCycle("anim_SitMusic_DJ_hard_Idle") },
		{ "Tocar Jambe", new AnimationCycle("anim_SitMusic_jambe_idle") },
		{ "Tocar Jambe hard", new AnimationCycle("anim_SitMusic_jambe_hard_idle") },
		{ "Tocar Piano", new AnimationCycle("anim_SitMusic_piano_idle") },
		{ "Tocar Piano hard", new AnimationCycle("anim_SitMusic_piano_hard_idle") },
		{ "Tocar Drums", new AnimationCycle("anim_SitMusic_drums_idle") },
		{ "Tocar Drums hard", new AnimationCycle("anim_SitMusic_drums_hard_idle") },
		{ "Tocar Guitarra", new AnimationCycle("anim_SitMusic_guitar_idle") },
		{ "Tocar Guitarra hard", new AnimationCycle("anim_SitMusic_guitar_hard_idle") },
		{ "Tocar Guitarra electrica hard", new AnimationCycle("anim_SitMusic_guitar_electric_hard_idle") },
		{ "Tocar Trompeta", new AnimationCycle("anim_SitMusic_trumpet_idle") },
		{ "Tocar Trompeta hard", new AnimationCycle("anim_SitMusic_trumpet_hard_idle") },
		{ "Comer nevera", new AnimationCycle("anim_nevera_in") },
		{ "Comer nevera grande", new AnimationCycle("anim_neveraBig_in") },
		{ "Beber nevera", new AnimationCycle("anim_neveraDrink_in") },
		{ "Beber nevera grande", new AnimationCycle("anim_neveraDrinkBig_in") },
		{ "Telefono", new AnimationCycle("anim_phonecall_in") },
		{ "Jugar PC Masc", new AnimationCycle("anim_playPC_in") },
		{ "Jugar PC Fem", new AnimationCycle("anim_playPC_in_fem") },
		{ "Jugar Movil Masc", new AnimationCycle("anim_mobil_in02") },
		{ "Jugar Movil Fem", new AnimationCycle("anim_mobil_in_fem") },
		{ "Jugar Movil sin manos", new AnimationCycle("anim_mobil_idle_noArm") },
		{ "Jugar consola Masc", new AnimationCycle("anim_play_in") },
		{ "Jugar consola Fem", new AnimationCycle("anim_play_in_fem") },
		{ "Jugar consola cansado Masc", new AnimationCycle("anim_play_idle_tired") },
		{ "Jugar consola cansada Fem", new AnimationCycle("anim_play_idle_tired_fem") },
		{ "Jugar consola celebrar Masc", new AnimationCycle("anim_play_celebration") },
		{ "Jugar consola celebrar Fem", new AnimationCycle("anim_play_celebration_fem") },
		{ "Jugar tablet Masc", new AnimationCycle("anim_tablet_in") },
		{ "Jugar tablet Fem", new AnimationCycle("anim_tablet_in_fem") },
		{ "Jugar consola portatil Masc", new AnimationCycle("anim_portable_in") },
		{ "Jugar consola portatil Fem", new AnimationCycle("anim_play_portable_in_fem") },
		{ "Convencion sentarse butaca", new AnimationCycle("anim_butaca_sit_in") },
		{ "Convencion sentarse silla", new AnimationCycle("anim_chair_sit_in") },
		{ "Convencion jugar consola", new AnimationCycle("anim_convention_play_idle") },
		{ "Convencion speaker A", new AnimationCycle("anim_convention_speakerA_idle") },
		{ "Convencion speaker B", new AnimationCycle("anim_convention_speakerB_idle") },
		{ "Convencion speaker C", new AnimationCycle("anim_convention_speakerC_idle") },
		{ "Convencion hablar en publico", new AnimationCycle("anim_publicspeech") },
		{ "Romance pedir cita NO", new AnimationCycle("anim_romance_askDate_no_active", "anim_romance_askDate_no_pasive", 0F, true) },
		{ "Romance pedir cita SI", new AnimationCycle("anim_romance_askDate_yes_active", "anim_romance_askDate_yes_pasive", 0F, true) },
		{ "Romance pedir matrimonio NO", new AnimationCycle("anim_romance_askEngage_no_active", "anim_romance_askEngage_no_pasive", 0F, true) },
		{ "Romance pedir matrimonio SI", new AnimationCycle("anim_romance_askEngage_yes_active", "anim_romance_askEngage_yes_pasive", 0F, true) },
		{ "Romance romper", new AnimationCycle("anim_romance_break_active", "anim_romance_break_pasive", 0F, true) },
		{ "Romance flirtear NO", new AnimationCycle("anim_romance_flirt_no_active", "anim_romance_flirt_no_pasive", 0F, true) },
		{ "Romance flirtear SI", new AnimationCycle("anim_romance_flirt_yes_active", "anim_romance_flirt_yes_pasive", 0F, true) },
		{ "Romance regalar flores", new AnimationCycle("anim_romance_flowers_active", "anim_romance_flowers_pasive", 0F, true) },
		{ "Romance abrazar", new AnimationCycle("anim_romance_hugh_active", "anim_romance_hugh_pasive", 0F, true) },
		{ "Romance besar NO", new AnimationCycle("anim_romance_kiss_no_active", "anim_romance_kiss_no_pasive", 0F, true) },
		{ "Romance besar SI", new AnimationCycle("anim_romance_kiss_yes_active", "anim_romance_kiss_yes_pasive", 0F, true) },
		{ "Romance besar pasion", new AnimationCycle("anim_romance_kisspassion_active", "anim_romance_kisspassion_pasive", 0F, true) },
		{ "Romance boda 1", new AnimationCycle("anim_romance_marry01_active", "anim_romance_marry01_pasive", 0F, true) },
		{ "Romance boda 2", new AnimationCycle("anim_romance_marry02_active", "anim_romance_marry02_pasive", 0F, true) },
		{ "PC Sentarse", new AnimationCycle("anim_sit_in")},
		{ "Tecleando normal", new AnimationCycle("anim_sit_typing_v2")},
		{ "Tecleando intenso", new AnimationCycle("anim_sit_typing_intense")},
		{ "Tecleando on fire", new AnimationCycle("anim_sit_typing_boosted")},
		{ "Tecleando cansado", new AnimationCycle("anim_sit_typing_tired")},
		{ "Tecleando dormido", new AnimationCycle("anim_sit_typing_sleeping")},
		{ "PC Pensando", new AnimationCycle("anim_sit_think_idle")},
		{ "Tecleando exito", new AnimationCycle("anim_sit_hurra")},
		{ "Tecleando decepcion", new AnimationCycle("anim_sit_disapoint")},
		{ "Tecleando chat", new AnimationCycle("anim_sit_chat")},
		{ "Dormir", new AnimationCycle("youtuber_28_goToSleep_OK")},
		{ "Beber vaso", new AnimationCycle("anim_stand_glass_drink")},
		{ "Con vaso de pie", new AnimationCycle("anim_stand_glass_idle")},
		{ "Selfie", new AnimationCycle("anim_stand_selfie_in")},
		{ "Tomar foto", new AnimationCycle("anim_stand_takephoto")},
		{ "Exito", new AnimationCycle("anim_stand_target_done")},
		{ "Pensando", new AnimationCycle("anim_stand_think_idle")},
		{ "Hablar acalorado", new AnimationCycle("anim_talking_heated")},
		{ "Hablar risas", new AnimationCycle("anim_talking_laughing")},
		{ "Hablar neutral", new AnimationCycle("anim_talking_neutral")},
		{ "Desempaquetar", new AnimationCycle("anim_box_in")},
		{ "Caminar Masc", new AnimationCycle("anim_walk")},
		{ "Caminar Fem", new AnimationCycle("anim_walk_fem")},
		{ "Caminar Cansado Masc", new AnimationCycle("anim_walk_tired")},
		{ "Caminar Cansada Fem", new AnimationCycle("anim_walk_tired_fem")},
		
		{ "Personajes: Arrow ------------------------", new AnimationCycle("")},
		{ "Arrow Entrar", new AnimationCycle("anim_arrow_in")},
		{ "Arrow Salir", new AnimationCycle("anim_arrow_out")},
		{ "Arrow Disparar flecha", new AnimationCycle("anim_arrow_shot")},
		{ "Arrow Correr", new AnimationCycle("anim_arrow_run_conArco")},
		
		{ "Personajes: Asistenta ------------------------", new AnimationCycle("")},
		{ "Caminar con aspirador", new AnimationCycle("anim_chacha_aspire_walk2")},
		{ "Parada aspirador", new AnimationCycle("anim_chacha_aspire_idle2")},
		{ "Ruido molesto", new AnimationCycle("anim_noiseStunned")},
		
		{ "Personajes: DJ ------------------------", new AnimationCycle("")},
		{ "DJ pinchando", new AnimationCycle("anim_DJ")},
		
		{ "Personajes: Bombero ------------------------", new AnimationCycle("")},
		{ "Terror fuego", new AnimationCycle("anim_fire_scared")},
		{ "Bombero con manguera", new AnimationCycle("anim_fireman_fireout")},
		{ "Bombero tirar puerta", new AnimationCycle("anim_fireman_kickdoor")},
		{ "Bombero correr", new AnimationCycle("anim_fireman_run")},
		
		{ "Personajes: Fantasma ------------------------", new AnimationCycle("")},
		{ "Fantasma aparece", new AnimationCycle("anim_ghost_appears")},
		{ "Miedo Fantasma aparece", new AnimationCycle("anim_ghost_scared")},
		{ "Miedo Fantasma idle", new AnimationCycle("anim_ghost_scared_idle")},
		
		{ "Personajes: Madre ------------------------", new AnimationCycle("")},
		{ "Madre idle", new AnimationCycle("anim_mom_idle")},
		{ "Madre caminar", new AnimationCycle("anim_mom_walk")},
		{ "Madre bronca", new AnimationCycle("anim_mom_nag", "anim_humiliated", 0F, true)},
		{ "Madre felicita", new AnimationCycle("anim_mom_congratulate", "anim_mom_congratulate_Pasive", 0F, true)},
		{ "Madre regalo", new AnimationCycle("anim_mom_givePresent_active", "anim_mom_givePresent_pasive", 0F, true)},
		{ "Madre paga", new AnimationCycle("anim_mom_pay", "anim_payedByMom", 0F, true)},
		{ "Madre castigo quitar monitor", new AnimationCycle("anim_mom_TakeMonitor_PC02")},
		
		{ "Personajes: Policia ------------------------", new AnimationCycle("")},
		{ "Multa", new AnimationCycle("anim_police_fee")},
		{ "Policia correr", new AnimationCycle("anim_police_run")}
	};
	/// <summary>
	/// Label of the cycle last picked by buttonPlay; playNextStep reads it when the Invoke fires
	/// instead of taking it as an argument.
	/// </summary>
	private string key = string.Empty;
	// Use this for initialization
	void Start () {
		// Hidden until a two-player cycle is played.
		anim_player2.gameObject.SetActive(false);
		// Any options set up on the dropdown beforehand are replaced by one option per table
		// entry, added in the dictionary's enumeration order.
		desplegable.options.Clear ();
		foreach(KeyValuePair<string, AnimationCycle> me in animations)
		{
			desplegable.options.Add (new Dropdown.OptionData() { text = me.Key});
			  
		}
		
		// The caption is written directly, not through the dropdown's value, so the shown text can
		// differ from the option buttonPlay will read until the user picks one.
		desplegable.captionText.text = "Idle";
		// This state name appears in no table entry, so no dropdown option returns to it.
		anim.Play("anim_stand_idle_fem 0");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Plays the selected cycle. Separator rows return before anything changes. Otherwise any
	/// pending delayed out state is cancelled and the second character is shown or hidden. Then
	/// in_anim restarts on anim, and out_anim is played on anim_player2 or scheduled on anim.
	/// </summary>
	public void buttonPlay()
	{
		// The selected index picks an option whose text is used as the key; an option text missing
		// from the table would throw KeyNotFoundException on the next line.
		key = desplegable.options [desplegable.value].text;
		// Separator rows stop here and leave both characters as they are.
		if(animations[key].in_anim == string.Empty)
			return;

		// Drops every pending Invoke on this component, so a playNextStep left from an earlier
		// pick cannot interrupt the cycle about to start.
		CancelInvoke ();
		// Shows the second character only for paired cycles, so switching from a paired cycle to a
		// single one hides it again.
		if (animations [key].two_players 
		    		) {
			anim_player2.gameObject.SetActive (true);
		} else {
			anim_player2.gameObject.SetActive (false);
		}
		// Layer 0 and normalized time 0 restart the state from its first frame even when anim is
		// already in it, so pressing play twice replays the cycle.
		anim.Play (animations [key].in_anim, 0, 0);
		// Single-state cycles end here; the braceless nested if below, with its else, belongs
		// wholly to this check, so the Invoke branch only runs when out_anim is set.
		if(animations [key].out_anim != null)
			if (animations [key].two_players) {
				anim_player2.gameObject.SetActive (true);
				// Both states start in the same frame, so the two characters begin together; delay
				// is not used for paired cycles.
				anim_player2.Play (animations [key].out_anim, 0, 0);
			} else {
				// Invoke finds playNextStep by its name string, so renaming that method requires
				// changing this string too.
				Invoke ("playNextStep", animations [key].delay);
			}
	}
	
	void playNextStep()
	{
		// Reads the key field set by buttonPlay, so it plays the out state of the cycle selected
		// when that field was last written.
		anim.Play (animations [key].out_anim, 0, 0);
	}
}
