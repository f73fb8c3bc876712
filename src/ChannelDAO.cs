/*
 * Keeps the game's channels in static state and runs their simulation: loading, ranking, audience
 * make-up, moral status, subscriber loss and growth of non-player channels. The list of every
 * channel in the savegame is loaded once, on first access, and shared by all queries. Init then
 * picks out the player's channels into a by-type map and an array whose first entry is treated as
 * the main channel, and refreshes the moral ranges and running totals from that state. Subscriber
 * and view changes go through the Set/Increase helpers, which rescale the five audience segments
 * and, for the player's channels, refresh the totals and raise events. The ranking queries sort
 * the shared list in place, so its order changes for every caller.
 */
using UnityEngine;
using System.Collections.Generic;
using DAO;

public class ChannelDAO
{
	/// <summary>
	/// Count of numbered fields per audience dimension (Seriuous0..4, Know0..4, Age0..4, Sex0..4).
	/// The loops in UpdateChannelPublicProfile run up to this count, and the get/set accessors only
	/// map indices 0 to 4, so the two must stay in step.
	/// </summary>
	public const int AUDIENCE_SEGMENTS = 5;
    private static Video_adecuantion_hints _videoAdecuationHints;
    /// <summary>
    /// Hint rows for the current channel type, loaded on first read. Init and addHint set the
    /// backing field to null, so the next read queries storage again and picks up new rows.
    /// </summary>
    public static Video_adecuantion_hints VideoAdecuationHints
    {
        get
        {
            if (_videoAdecuationHints == null)
            {
                _videoAdecuationHints = new Video_adecuantion_hints();
                _videoAdecuationHints.FillData(o => o.Id_channel == (int)Engine.GetChannelType());
            }
            return _videoAdecuationHints;
        }
    }

	/// <summary>
	/// The player's channels keyed by type; only the first channel found for each type is kept.
	/// getChannel(ChannelType) reads it without a null check, so Init or createChannel must have
	/// run first.
	/// </summary>
	private static Dictionary<ChannelType, Channel> myChannels;
	
	/// <summary>
	/// The player's channels in load order; entry 0 is what getChannel() returns as the main
	/// channel. Save, updateBufsDuration, updateSubscribersStatus and updateChannelsStats all loop
	/// over it.
	/// </summary>
	private static Channel[] _myChannelsArray;
	//reference to the list of all channels in the savegame
	private static List<Channel> allChannels
	{
		// Filled from storage only while the backing field is null, so the same list instance is
		// returned until Init clears it. Channels saved later by createChannel are not added to
		// this list.
		get {
			if(_allChannels == null)
			{
				Channels allDbChannels = new Channels();
				allDbChannels.FillData(o => o.Id_savegame == Engine.GetSavegame());
				
				_allChannels = new List<Channel>(allDbChannels);
			}
			return _allChannels;
		}
	}
	private static List<Channel> _allChannels = null;

	/// <summary>
	/// Total count of struck videos over all the player's channels, including duplicate-type
	/// channels. Init resets it and sums it again.
	/// </summary>
	public static int num_strikes = 0;
	
	/// <summary>
	/// Values are cast to and from Channel.Type. The lowercased name builds resource keys: Gaming
	/// gives "channel_gaming" for the locale text and "GUI2.0/channelTypes/icon_128_gaming" for the
	/// sprite.
	/// </summary>
	public enum ChannelType
	{
		Undefined = -1,
        Gaming = 0,
        Fashion = 1,
        Life = 2,
        Cocina = 3,
        Music = 4
	}

	/// <summary>
	/// Value key made of a channel id, an entity id and a video type. Equality compares all three
	/// fields.
	/// </summary>
	private class ChannelEntityType_Trio : System.IEquatable<ChannelDAO.ChannelEntityType_Trio >
	{
		public long id_channel;
		public long id_game;
		public VideoMaker.VideoType type;
		public ChannelEntityType_Trio(long c, long g, VideoMaker.VideoType t){
			id_channel = c;
			id_game = g;
			type = t;
		}
		
		/// <summary>
		/// Packs the fields into one number and truncates it to int: channel 2, game 15, type 3
		/// gives 2000000 + 1500 + 3 = 2001503. Two keys that share a hash still differ through
		/// Equals, so a shared hash only slows lookups.
		/// </summary>
		public override int GetHashCode()
		{
			return  (int) ( 1000000* id_channel + id_game *100+ (int)type );
		}

		public override bool Equals(System.Object obj)
		{
			return Equals(obj as ChannelDAO.ChannelEntityType_Trio);
		}
		
		public bool Equals(ChannelDAO.ChannelEntityType_Trio obj) 
		{
			return obj != null && obj.id_channel == id_channel && obj.id_game == id_game && obj.type == type;
		}

		public override string ToString() 
		{
			return id_channel + "/"+ id_game + "/"+ type;
		}
	}
	
	/// <summary>
	/// Decay ranges from MoralSystemDAO chosen by the main channel's subscriber count. They are set
	/// in Init and in UpdateDailyChannelStats, and updateHourStatus divides by their Duration.
	/// </summary>
	private static DAO.Moral_system_data moralContent = null;
	private static DAO.Moral_system_data moralPublication = null;
	private static DAO.Moral_system_data moralExpose = null;

	/// <summary>
	/// Must run after a savegame and youtuber are loaded and before the per-player queries.
	/// Clearing both caches first forces them to be reloaded for the current savegame.
	/// </summary>
	public static void Init (){

		_allChannels = null;
		_videoAdecuationHints = null;

		myChannels = new Dictionary<ChannelType, Channel >();

		
		// The filter also checks the savegame id, although the cached list was loaded for the same
		// savegame.
		List <Channel> my_list = allChannels.FindAll(ch=>ch.Id_youtuber == Engine.Get().youtuber.GetID() && ch.Id_savegame == Engine.GetSavegame());
		
		num_strikes = 0;
		
		// The array is sized for every match and then trimmed to the number actually kept once the
		// loop ends.
		_myChannelsArray = new Channel[my_list.Count];
		int count = 0;
		for(int i=0; i < my_list.Count; i++){
			ChannelType t = (ChannelType) my_list[i].Type;
			// A second channel of the same type is kept out of the map and out of
			// _myChannelsArray, yet its strikes are still counted.
			if(!myChannels.ContainsKey(t)){
				myChannels.Add ( t, my_list[i]);
				_myChannelsArray[count++]=(my_list[i]);
			}
			num_strikes+=GetStrikedVideos(my_list[i].Id).Count;
		}
		System.Array.Resize(ref _myChannelsArray, count);
		
		// The player must own at least one channel at this point; getChannel() returns null
		// otherwise and reading Subscribers would throw.
		Channel mainChannel = getChannel();
		// moral system moral
		moralContent = MoralSystemDAO.GetMoralDecreaseRange(MoralSystemDAO.Type.content, mainChannel.Subscribers);
		moralPublication = MoralSystemDAO.GetMoralDecreaseRange(MoralSystemDAO.Type.publication, mainChannel.Subscribers);
		moralExpose = MoralSystemDAO.GetMoralDecreaseRange(MoralSystemDAO.Type.expose, mainChannel.Subscribers);
		
		// Runs last, because the totals are computed from the _myChannelsArray filled above.
		updateChannelsStats();
	}

	/// <summary>
	/// Called before Init, while the array is still null, this does nothing. Only the player's
	/// channels are written; other channels go through SaveOtherChannelChanges.
	/// </summary>
	public static void Save()
	{
		if(_myChannelsArray==null)
		{
			return;
		}
		for(int i = 0; i < _myChannelsArray.Length; i++)
		{
			_myChannelsArray[i].Save();
		}
	}
		
	public static string GetChannelTypeName(ChannelType type)
	{
		return LocaleManager.getLiteral ("channel_" + type.ToString().ToLower());
	}

	public static Sprite GetChannelTypeSprite(ChannelType type)
	{
		return Resources.Load<Sprite>("GUI2.0/channelTypes/icon_128_"+type.ToString().ToLower());
	}

	/// <summary>
	/// A video counts as struck while Strike is positive and Strike_fixed is below 3; once
	/// Strike_fixed reaches 3 it drops out of the result.
	/// </summary>
	public static Videos GetStrikedVideos(long id_channel){
		Videos my_list = new Videos();
		my_list.FillData (o => o.Strike > 0 && o.Strike_fixed < 3 && o.Id_channel == id_channel);
		return my_list;
	}

	/// <summary>
	/// Matches videos on this channel whose Id_youtuber differs from the player's own id.
	/// </summary>
	public static Videos GetCollaboratedVideos(long id_channel){
		Videos my_list = new Videos();
		my_list.FillData (o => o.Id_youtuber != Engine.Get().youtuber.GetID() && o.Id_channel == id_channel);
		return my_list;
	}

	/// <summary>
	/// Picks a uniform entry from randomNames with Unity's Random, whose int overload excludes the
	/// upper bound, so every index from 0 to Length-1 can come out.
	/// </summary>
	public static string GetRandomChannelName()
	{
		string [] all_chars = randomNames;
		string new_name = all_chars [ Random.Range (0, all_chars.Length)];
		return new_name;
	}

	private static Dictionary<ChannelType,string[]> randomNamesPart1 = new Dictionary<ChannelType, string[]> ();
	
	private static string[] randomNames = {
		"CowardlyTuber",
		"SharpShows",
		"ActuallyTv",
		"MadlyVlogger",
		"LanguidDirector",
		"NineVids",
		"High-pitchedTelevision",
		"GeneralChannel",
		"DeadpanPictures",
		"HushedProgram",
		"ThirdBroadcast",
		"BigFilms",
		"HulkingVideos",
		"ScreechingTuber",
		"MoaningShows",
		"ThankfulTv",
		"TypicalVlogger",
		"ConsciousDirector",
		"SuccinctVids",
		"GrumpyTelevision",
		"WaggishChannel",
		"LittlePictures",
		"TellingProgram",
		"ObtainableBroadcast",
		"CoherentFilms",
		"RedVideos",
		"MarkedTuber",
		"SteadyShows",
		"SqueamishTv",
		"FamousVlogger",
		"TediousDirector",
		"TruthfulVids",
		"SincereTelevision",
		"AbusiveChannel",
		"MaturePictures",
		"ShortProgram",
		"SilentTelecast",
		"NeedyBroadcast",
		"CaringFilms",
		"GracefulVideos",
		"UnusualTuber",
		"ChunkyShows",
		"DraconianTv",
		"DullVlogger",
		"GlibDirector",
		"ProbableVids",
		"HorribleTelevision",
		"HalfChannel",
		"AccessiblePictures",
		"RuthlessTuber",
		"FretfulShows",
		"QuizzicalTv",
		"OverconfidentVlogger",
		"JuicyDirector",
		"BraveVids",
		"ImminentTelevision",
		"FranticChannel",
		"UselessPictures",
		"OverratedProgram",
		"YummyBroadcast",
		"DeliciousFilms",
		"RabidVideos",
		"PerpetualTuber",
		"EnormousShows",
		"GiftedTv",
		"StandingVlogger",
		"OutgoingDirector",
		"TidyVids",
		"FuturisticTelevision",
		"Ill-informedChannel",
		"PatheticPictures",
		"EmptyProgram",
		"CharmingBroadcast",
		"VerdantFilms",
		"FierceVideos",
		"UtopianTuber",
		"AutomaticShows",
		"HelpfulTv",
		"FrighteningVlogger",
		"DirefulDirector",
		"TriteVids",
		"ExultantTelevision",
		"MundaneChannel",
		"NextPictures",
		"MessyTuber",
		"DifferentShows",
		"ForegoingTv",
		"SpiritualVlogger",
		"AbjectDirector",
		"DivergentVids",
		"SupremeTelevision",
		"ReflectiveChannel",
		"InvinciblePictures",
		"SkillfulProgram",
		"HospitableBroadcast",
		"DryFilms",
		"FoolishVideos",
		"SteadfastTuber",
		"ClassyShows",
		"GrayTv",
		"ComfortableVlogger",
		"ImportedDirector",
		"CreepyVids",
		"BrownTelevision",
		"ShallowChannel",
		"SeparatePictures",
		"FourProgram",
		"HatefulBroadcast",
		"EndurableFilms",
		"FaintVideos",
		"RusticTuber",
		"MiscreantShows",
		"DynamicTv",
		"AttractiveVlogger",
		"ReconditeDirector",
		"DangerousVids",
		"ShinyTelevision",
		"DirtyChannel",
		"BashfulPictures",
		"GlamorousProgram",
		"UttermostTelecast",
		"AnnoyingBroadcast",
		"SmilingFilms",
		"AlcoholicVideos",
		"ScaredTuber",
		"ShrillShows",
		"FlakyTv",
		"CruelVlogger",
		"FabulousDirector",
		"SpikyVids",
		"AmbiguousTelevision",
		"NarrowChannel",
		"NeighborlyPictures",
		"OmniscientTuber",
		"CrowdedShows",
		"SeriousTv",
		"DepressedVlogger",
		"LethalDirector",
		"HaplessVids",
		"AdhocTelevision",
		"CoolChannel",
		"VictoriousPictures",
		"FullProgram",
		"AwareBroadcast",
		"DevilishFilms",
		"GloriousVideos",
		"AmusingTuber",
		"ValuableShows",
		"NaughtyTv",
		"CowardlyVlogger",
		"SharpDirector",
		"ActuallyVids",
		"MadlyTelevision",
		"LanguidChannel",
		"NinePictures",
		"High-pitchedProgram",
		"GeneralBroadcast",
		"DeadpanFilms",
		"HushedVideos",
		"ThirdTuber",
		"BigShows",
		"HulkingTv",
		"ScreechingVlogger",
		"MoaningDirector",
		"ThankfulVids",
		"TypicalTelevision",
		"ConsciousChannel",
		"SuccinctPictures",
		"GrumpyProgram",
		"WaggishTelecast",
		"LittleBroadcast",
		"TellingFilms",
		"ObtainableVideos",
		"CoherentTuber",
		"RedShows",
		"MarkedTv",
		"SteadyVlogger",
		"SqueamishDirector",
		"FamousVids",
		"TediousTelevision",
		"TruthfulChannel",
		"SincerePictures",
		"StormyTuber",
		"RemarkableShows",
		"SpookyTv",
		"StripedVlogger",
		"DebonairDirector",
		"MarriedVids",
		"CondemnedTelevision",
		"UsedChannel",
		"CulturedPictures",
		"EvenProgram",
		"GreenBroadcast",
		"ThoughtlessFilms",
		"SparklingVideos",
		"FeebleTuber",
		"EqualShows",
		"LaboredTv",
		"RareVlogger",
		"PossibleDirector",
		"FadedVids",
		"GustyTelevision",
		"FantasticChannel",
		"LiteratePictures",
		"EatableProgram",
		"BoorishBroadcast",
		"FlawlessFilms",
		"LegalVideos",
		"JoyousTuber",
		"CrazyShows",
		"SuccessfulTv",
		"PermissibleVlogger",
		"AbortiveDirector",
		"GullibleVids",
		"MagentaTelevision",
		"HystericalChannel",
		"FallaciousPictures",
		"TabooProgram",
		"SolidTelecast",
		"LivelyBroadcast",
		"HideousFilms",
		"MaddeningVideos",
		"FreezingTuber",
		"ObeseShows",
		"AmbitiousTv",
		"PoliticalVlogger",
		"LovelyDirector",
		"FlippantVids",
		"PicayuneTelevision",
		"Well-madeChannel",
		"BlushingPictures",
		"UnusedTuber",
		"EducatedShows",
		"EarthyTv",
		"IllegalVlogger",
		"AcridDirector",
		"CommonVids",
		"AddictedTelevision",
		"QuestionableChannel",
		"LushPictures",
		"TrashyProgram",
		"PrettyBroadcast",
		"FilthyFilms",
		"MountainousVideos",
		"PrivateTuber",
		"CuteShows",
		"MarvelousTv",
		"SourVlogger",
		"UnbecomingDirector",
		"ShyVids",
		"LastTelevision",
		"GorgeousChannel",
		"RebelPictures",
		"HandyProgram",
		"AgreeableBroadcast",
		"MagnificentFilms",
		"WorkableVideos",
		"GreyTuber",
		"DisastrousShows",
		"SkinnyTv",
		"FrightenedVlogger",
		"ZestyDirector",
		"HeadyVids",
		"Well-to-doTelevision",
		"BadChannel",
		"NauseatingPictures",
		"RitzyProgram",
		"BoredTelecast",
		"BentBroadcast",
		"UnsuitableFilms",
		"DecorousVideos",
		"DiscreetTuber",
		"RomanticShows",
		"PetiteTv",
		"VersedVlogger",
		"EnergeticDirector",
		"AbrasiveVids",
		"UnhealthyTelevision",
		"RoastedChannel",
		"VigorousPictures",
		"FastTuber",
		"FlutteringShows",
		"PlausibleTv",
		"SuperVlogger",
		"RobustDirector",
		"AwfulVids",
		"GapingTelevision",
		"LargeChannel",
		"SorePictures",
		"DazzlingProgram",
		"PurpleBroadcast",
		"GrouchyFilms",
		"WorthlessVideos",
		"DispensableTuber",
		"UnarmedShows",
		"OrdinaryTv",
		"DelicateVlogger",
		"AcousticDirector",
		"AssortedVids",
		"LoutishTelevision",
		"BelligerentChannel",
		"GainfulPictures",
		"HighProgram",
		"ShiveringBroadcast",
		"JumpyFilms",
		"AmusedVideos",
		"DidacticTuber",
		"DetailedShows",
		"HarmoniousTv",
		"BlueVlogger",
		"FascinatedDirector",
		"JudiciousVids",
		"PhysicalTelevision",
		"MiniatureChannel",
		"BumpyPictures",
		"OpenProgram",
		"ElectricTelecast",
		"KaputBroadcast",
		"JollyFilms",
		"HistoricalVideos",
		"PhobicTuber",
		"ClosedShows",
		"SmallTv",
		"PanoramicVlogger",
		"AggressiveDirector",
		"PleasantVids",
		"GiganticTelevision",
		"AxiomaticChannel",
		"ExclusivePictures",
		"DefeatedTuber",
		"CheapShows",
		"UnbiasedTv",
		"DeliciousTuber",
		"RabidShows",
		"PerpetualTv",
		"EnormousVlogger",
		"GiftedDirector",
		"StandingVids",
		"OutgoingTelevision",
		"TidyChannel",
		"FuturisticPictures",
		"Ill-informedProgram",
		"PatheticBroadcast",
		"EmptyFilms",
		"CharmingVideos",
		"VerdantTuber",
		"FierceShows",
		"UtopianTv",
		"AutomaticVlogger",
		"HelpfulDirector",
		"FrighteningVids",
		"DirefulTelevision",
		"TriteChannel",
		"ExultantPictures",
		"MundaneProgram",
		"NextBroadcast",
		"DoubtfulFilms",
		"SameVideos",
		"FortunateTuber",
		"TestyShows",
		"DependentTv",
		"WideVlogger",
		"GaudyDirector",
		"MilkyVids",
		"DeterminedTelevision",
		"GratisChannel",
		"LamePictures",
		"BrokenProgram",
		"CurlyTelecast",
		"Wide-eyedBroadcast",
		"AbashedFilms",
		"PublicVideos",
		"FlimsyTuber",
		"SuperficialShows",
		"GabbyTv",
		"AblazeVlogger",
		"CuriousDirector",
		"CalculatingVids",
		"IcyTelevision",
		"PreviousChannel",
		"PushyPictures",
		"PetiteTuber",
		"SpottyShows",
		"UbiquitousTv",
		"BustlingVlogger",
		"WryDirector",
		"SquealingVids",
		"AdhesiveTelevision",
		"HissingChannel",
		"SloppyPictures",
		"HangingProgram",
		"FumblingBroadcast",
		"BriefFilms",
		"LeanVideos",
		"GiantTuber",
		"CapriciousShows",
		"UniqueTv",
		"ObeisantVlogger",
		"VacuousDirector",
		"AloofVids",
		"PreciousTelevision",
		"DefectiveChannel",
		"VastPictures",
		"AheadProgram",
		"ResonantBroadcast",
		"ThreeFilms",
		"TanVideos",
		"Teeny-tinyTuber",
		"ResoluteShows",
		"VengefulTv",
		"SpotlessVlogger",
		"GoodDirector",
		"CravenVids",
		"EquableTelevision",
		"BrightChannel",
		"GreedyPictures",
		"KnowledgeableProgram",
		"CooingTelecast",
		"VioletBroadcast",
		"ToughFilms",
		"LuckyVideos",
		"DeepTuber",
		"PaleShows",
		"EminentTv",
		"EvasiveVlogger",
		"Second-handDirector",
		"SickVids",
		"ExcitingTelevision",
		"AshamedChannel",
		"DysfunctionalPictures",
		"TackyTuber",
		"DiligentShows",
		"SpiffyTv",
		"LackadaisicalVlogger",
		"SnottyDirector",
		"MelodicVids",
		"TinyTelevision",
		"MessyChannel",
		"DifferentPictures",
		"ForegoingProgram",
		"SpiritualBroadcast",
		"AbjectFilms",
		"DivergentVideos",
		"SupremeTuber",
		"ReflectiveShows",
		"InvincibleTv",
		"SkillfulVlogger",
		"HospitableDirector",
		"DryVids",
		"FoolishTelevision",
		"SteadfastChannel",
		"ClassyPictures",
		"GrayProgram",
		"ComfortableBroadcast",
		"ImportedFilms",
		"CreepyVideos",
		"BrownTuber",
		"ShallowShows",
		"SeparateTv",
		"FourVlogger",
		"HatefulDirector",
		"EndurableVids",
		"FaintTelevision",
		"RusticChannel",
		"MiscreantPictures",
		"DynamicProgram",
		"AttractiveTelecast",
		"ReconditeBroadcast",
		"DangerousFilms",
		"ShinyVideos",
		"DirtyTuber",
		"BashfulShows",
		"GlamorousTv",
		"UttermostVlogger",
		"AnnoyingDirector",
		"SmilingVids",
		"AlcoholicTelevision",
		"ScaredChannel",
		"ShrillPictures",
		"GeneralTuber",
		"DeadpanShows",
		"HushedTv",
		"ThirdVlogger",
		"BigDirector",
		"HulkingVids",
		"ScreechingTelevision",
		"MoaningChannel",
		"ThankfulPictures",
		"TypicalProgram",
		"ConsciousBroadcast",
		"SuccinctFilms",
		"GrumpyVideos",
		"WaggishTuber",
		"LittleShows",
		"TellingTv",
		"ObtainableVlogger",
		"CoherentDirector",
		"RedVids",
		"MarkedTelevision",
		"SteadyChannel",
		"SqueamishPictures",
		"FamousProgram",
		"TediousBroadcast",
		"TruthfulFilms",
		"SincereVideos",
		"AbusiveTuber",
		"MatureShows",
		"ShortTv",
		"SilentVlogger",
		"NeedyDirector",
		"CaringVids",
		"GracefulTelevision",
		"UnusualChannel",
		"ChunkyPictures",
		"DraconianProgram",
		"DullTelecast",
		"GlibBroadcast",
		"ProbableFilms",
		"HorribleVideos",
		"HalfTuber",
		"AccessibleShows",
		"GlossyTv",
		"NosyVlogger",
		"WittyDirector",
		"OverjoyedVids",
		"WickedTelevision",
		"ProudChannel",
		"UnadvisedPictures",
		"ThunderingTuber",
		"RightShows",
		"PetiteTv",
		"SpottyVlogger",
		"UbiquitousDirector",
		"BustlingVids",
		"WryTelevision",
		"SquealingChannel",
		"AdhesivePictures",
		"HissingProgram",
		"SloppyBroadcast",
		"HangingFilms",
		"FumblingVideos",
		"BriefTuber",
		"LeanShows",
		"GiantTv",
		"CapriciousVlogger",
		"UniqueDirector",
		"ObeisantVids",
		"VacuousTelevision",
		"AloofChannel",
		"PreciousPictures",
		"DefectiveProgram",
		"VastBroadcast",
		"AheadFilms",
		"ResonantVideos",
		"ThreeTuber",
		"TanShows",
		"Teeny-tinyTv",
		"ResoluteVlogger",
		"VengefulDirector",
		"SpotlessVids",
		"GoodTelevision",
		"CravenChannel",
		"EquablePictures",
		"BrightProgram",
		"GreedyTelecast",
		"KnowledgeableBroadcast"
	};
	
	/// <summary>
	/// Draws from the same name list as the overload without arguments, but through
	/// MathFuncs.RandomRange.
	/// </summary>
	public static string GetRandomChannelName(Youtuber yt, ChannelType t){
		string[] part1 = randomNames;
		
	
		string new_name = string.Empty;
		
		
		new_name += part1[MathFuncs.RandomRange(0, part1.Length)];
		
		return new_name;
	}
	
	
	/// <summary>
	/// Builds, saves and possibly registers a new channel. With random_values above 0 the start
	/// values are random; for example, 10 gives views in 5000..9999 and subscribers in 50..999,
	/// because Unity's int Range excludes the upper bound. With 0 the channel starts empty. Status,
	/// Video_needed and the three desire values start at 100.
	/// </summary>
	public static Channel createChannel(ChannelType t, MarketData.MarketLanguages l, long id_youtuber, string name,int random_values=0){
		Channel a = new Channel();
		a.Name = name;
		
		a.Type = (int)t;
		
		if(random_values>0){
			a.Views = Random.Range(random_values * 500, random_values * 1000);
			SetChannelSubscribers(a, Random.Range(random_values * 5, random_values * 100));	
		}else{
			a.Views = 0;
			SetChannelSubscribers(a, 0);
		}
		a.Status = 100;
		a.Video_needed = 100;
		a.Id_savegame = Engine.GetSavegame();
		a.Language = (int)l;
		a.Seriuous0 = 0;
		a.Seriuous1 = 0;
		a.Seriuous2 = 0;
		a.Seriuous3 = 0;
		a.Seriuous4 = 0;
		a.Know0 = 0;
		a.Know1 = 0;
		a.Know2 = 0;
		a.Know3 = 0;
		a.Know4 = 0;
		a.Age0 = 0; 
		a.Age1 = 0; 
		a.Age2 = 0; 
		a.Age3 = 0; 
		a.Age4 = 0;
		a.Sex0 = 0; 
		a.Sex1 = 0; 
		a.Sex2 = 0; 
		a.Sex3 = 0; 
		a.Sex4 = 0;
		a.ContentDesire = 100;
		a.PublicationDesire = 100;
		a.ExposureDesire = 100;
		a.Id_youtuber = id_youtuber;
		a.Num_videos = 0;
	
		// Falls back to day 0 when no game or engine exists yet, so channels can be created while
		// loading.
		if (Game.instance != null && Game.instance.GetEngine() != null)
		{
			a.Creation_date = Game.instance.GetEngine().current_day;
		}
		else
		{
			a.Creation_date = 0f;
		}
		// The channel is saved before it is registered, so it is stored even when it belongs to
		// another youtuber.
		a.Save();
		if(myChannels == null ) myChannels = new Dictionary<ChannelType, Channel >();

		// A channel is registered only if it belongs to the player and its type is still free in
		// the map. In that case _myChannelsArray is replaced by a new one-element array that holds
		// only this channel, so it becomes the main channel.
		if ( id_youtuber == Engine.Get().youtuber.GetID() && ! myChannels.ContainsKey(t))
		{
			myChannels.Add(t, a);
			_myChannelsArray = new Channel[1];
			_myChannelsArray[0] = a;
		}
			
		return a;
	}

	/// <summary>
	/// The label comes from the shared average_status, not from fields of the channel passed in.
	/// The 0-100 average is cut into five bands and clamped to 0..4: 73 gives floor(3.65) = 3,
	/// which is "_fans_state_4", and 100 gives 5, which is clamped to 4. With no subscribers, index
	/// 5 is used and getStatus returns an empty string.
	/// </summary>
	public static string GetStatusString(Channel channel)
	{
		int segmentsStatus = 5;
		int status = Mathf.Clamp((int)Mathf.Floor(average_status / 100f * (segmentsStatus)), 0, segmentsStatus - 1);
		if (total_subscribers == 0f)
		{
			status = segmentsStatus;
		}
		return getStatus(status);
	}

	/// <summary>
	/// Maps only the sign of the value: positive, zero and negative each give one fixed literal.
	/// </summary>
	public static string GetStatusStringModifier(float status)
	{
		if (status > 0f)
		{
			return LocaleManager.getLiteral("_fans_state_2");
		}
		else if (status == 0f)
		{
			return LocaleManager.getLiteral("_fans_state_3");
		}
		else
		{
			return LocaleManager.getLiteral("_fans_state_4");
		}
	}

	/// <summary>
	/// Indices 0 to 4 map to the five fan-state literals; any other index gives an empty string.
	/// </summary>
	private static string getStatus(int status)
	{
		if (status == 0)
		{
			return LocaleManager.getLiteral("_fans_state_1");
		}
		else if (status == 1)
		{
			return LocaleManager.getLiteral("_fans_state_2");
		}
		else if (status == 2)
		{
			return LocaleManager.getLiteral("_fans_state_3");
		}
		else if (status == 3)
		{
			return LocaleManager.getLiteral("_fans_state_4");
		}
		else if (status == 4)
		{
			return LocaleManager.getLiteral("_fans_state_5");
		}
		return string.Empty;
	}

	/// <summary>
	/// Index i selects one of the five numbered fields; an index outside 0..4 reads as 0. The get,
	/// set and inc helpers below follow the same mapping, and set and inc do nothing for an
	/// out-of-range index.
	/// </summary>
	public static long getChannelSerious(Channel channel, int i){
		if(i==0) return channel.Seriuous0;
		if(i==1) return channel.Seriuous1;
		if(i==2) return channel.Seriuous2;
		if(i==3) return channel.Seriuous3;
		if(i==4) return channel.Seriuous4;
		return 0;
	}

	public static long getChannelKnow(Channel channel, int i){
		if(i==0) return channel.Know0;
		if(i==1) return channel.Know1;
		if(i==2) return channel.Know2;
		if(i==3) return channel.Know3;
		if(i==4) return channel.Know4;
		return 0;
	}

	public static long getChannelAge(Channel channel, int i){
		if(i==0) return channel.Age0;
		if(i==1) return channel.Age1;
		if(i==2) return channel.Age2;
		if(i==3) return channel.Age3;
		if(i==4) return channel.Age4;
		return 0;
	}

	public static long getChannelSex(Channel channel, int i){
		if(i==0) return channel.Sex0;
		if(i==1) return channel.Sex1;
		if(i==2) return channel.Sex2;
		if(i==3) return channel.Sex3;
		if(i==4) return channel.Sex4;
		return 0;
	}

	public static void setChannelSerious(Channel channel, int i, long val){
		if(i==0) channel.Seriuous0 = val;
		else if(i==1) channel.Seriuous1 = val;
		else if(i==2) channel.Seriuous2 = val;
		else if(i==3) channel.Seriuous3 = val;
		else if(i==4) channel.Seriuous4 = val;
	}

	public static void setChannelKnow(Channel channel, int i, long val){
		if(i==0) channel.Know0 = val;
		else if(i==1) channel.Know1 = val;
		else if(i==2) channel.Know2 = val;
		else if(i==3) channel.Know3 = val;
		else if(i==4) channel.Know4 = val;
	}

	public static void setChannelAge(Channel channel, int i, long val){
		if(i==0) channel.Age0 = val;
		else if(i==1) channel.Age1 = val;
		else if(i==2) channel.Age2 = val;
		else if(i==3) channel.Age3 = val;
		else if(i==4) channel.Age4 = val;
	}

	public static void setChannelSex(Channel channel, int i, long val){
		if(i==0) channel.Sex0 = val;
		else if(i==1) channel.Sex1 = val;
		else if(i==2) channel.Sex2 = val;
		else if(i==3) channel.Sex3 = val;
		else if(i==4) channel.Sex4 = val;
	}

	public static void incChannelSerious(Channel channel, int i, long inc){
		if(i==0) channel.Seriuous0 += inc;
		else if(i==1) channel.Seriuous1 += inc;
		else if(i==2) channel.Seriuous2 += inc;
		else if(i==3) channel.Seriuous3 += inc;
		else if(i==4) channel.Seriuous4 += inc;
	}

	public static void incChannelKnow(Channel channel, int i, long inc){
		if(i==0) channel.Know0 += inc;
		else if(i==1) channel.Know1 += inc;
		else if(i==2) channel.Know2 += inc;
		else if(i==3) channel.Know3 += inc;
		else if(i==4) channel.Know4 += inc;
	}

	public static void incChannelAge(Channel channel, int i, long inc){
		if(i==0) channel.Age0 += inc;
		else if(i==1) channel.Age1 += inc;
		else if(i==2) channel.Age2 += inc;
		else if(i==3) channel.Age3 += inc;
		else if(i==4) channel.Age4 += inc;
	}

	public static void incChannelSex(Channel channel, int i, long inc){
		if(i==0) channel.Sex0 += inc;
		else if(i==1) channel.Sex1 += inc;
		else if(i==2) channel.Sex2 += inc;
		else if(i==3) channel.Sex3 += inc;
		else if(i==4) channel.Sex4 += inc;
	}

	/// <summary>
	/// Every channel not owned by the player, sorted by subscribers from most to least; negating
	/// CompareTo reverses the order. The result is a new list, so the shared cache keeps its order.
	/// </summary>
	public static List<Channel> getOthersChannelsList(){
		long idyoutuberme = Engine.Get().youtuber.GetID();
		List<Channel> chs = allChannels.FindAll(ch => ch.Id_youtuber != idyoutuberme);
		
		chs.Sort (delegate(Channel o1, Channel o2) {
			return -o1.Subscribers.CompareTo(o2.Subscribers);
		});
		
		return chs;
	}
	
	/// <summary>
	/// A new list copied from _myChannelsArray; the array must already exist, because List's
	/// constructor throws on null.
	/// </summary>
	public static List<Channel> getChannelsList(){
		return new List<Channel>(_myChannelsArray);
	}
	
	/// <summary>
	/// Returns the shared cached list itself. Changes made through it, and the in-place sorts done
	/// by the ranking methods, are seen by every other caller.
	/// </summary>
	public static List<Channel> GetAllChannelsList(){
		return allChannels;
	}
	
	/// <summary>
	/// One youtuber's channels ordered by ascending Type value, so Gaming (0) comes before Music
	/// (4).
	/// </summary>
	public static List<Channel> getChannelsList(long youtuberID){
		List<Channel> chs = allChannels.FindAll(ch => ch.Id_youtuber == youtuberID);
		
		chs.Sort (delegate(Channel o1, Channel o2) {
			return o1.Type.CompareTo(o2.Type);
		});
		
		return chs;
	}

	/// <summary>
	/// Keeps the first channel with the highest subscriber count; the strict &lt; comparison leaves
	/// a tie with the channel found earlier. With no match the result is null.
	/// </summary>
	public static Channel getBestChannelYoutuber(long youtuberID)
	{
		if (allChannels == null)
		{
			return null;
		}
		List<Channel> chs = allChannels.FindAll(ch => ch != null && ch.Id_youtuber == youtuberID);
		if (chs == null)
		{
			return null;
		}
		Channel bestCh = null;
		for (int i = 0; i < chs.Count; i++)
		{
			if (chs[i] != null && (bestCh == null || bestCh.Subscribers < chs[i].Subscribers))
			{
				bestCh = chs[i];
			}
		}
		return bestCh;
	}

	/// <summary>
	/// One pass over the shared list, keeping the channel with the most subscribers per youtuber
	/// id. Ties keep the channel seen first.
	/// </summary>
	public static Dictionary<long, Channel> getAllBestChannels()
	{
		Dictionary<long, Channel> bestChannels = new Dictionary<long, Channel>();
		for (int i = 0; i < allChannels.Count; i++)
		{
			if (bestChannels.ContainsKey(allChannels[i].Id_youtuber))
			{
				if (bestChannels[allChannels[i].Id_youtuber].Subscribers < allChannels[i].Subscribers)
				{
					bestChannels[allChannels[i].Id_youtuber] = allChannels[i];
				}
			}
			else
			{
				bestChannels.Add(allChannels[i].Id_youtuber, allChannels[i]);
			}
		}
		return bestChannels;
	}

	/// <summary>
	/// Position is 1-based: 1 reads index 0 of the list sorted by subscribers, most first. A
	/// position of 0 or less, or past the end, gives -1. The ranking is by channel, so one youtuber
	/// can hold several positions.
	/// </summary>
	public static long GetYoutuberAtRanking(int position)
	{
		// Sorts the shared list in place, which also changes the order seen through
		// GetAllChannelsList and the first-match lookups.
		allChannels.Sort(delegate(Channel o1, Channel o2) {
				return -o1.Subscribers.CompareTo(o2.Subscribers);
			});
		if (position > 0 && position <= allChannels.Count)
		{
			Channel ch = allChannels[position - 1];
			if (ch != null)
			{
				return ch.Id_youtuber;
			}
		}
		return -1;
	}

	public static List<Channel> getRankingChannels()
	{
		allChannels.Sort(delegate(Channel o1, Channel o2) {
				return -o1.Subscribers.CompareTo(o2.Subscribers);
			});
		return allChannels;
	}

	/// <summary>
	/// A negative start is raised to 0, but the length is not checked. GetRange throws when the
	/// range passes the end (for example 50 channels, fromPos 45, length 10) or when length is
	/// negative; the exception is logged and null is returned.
	/// </summary>
	public static List<Channel> GetBestChannelsList(int fromPos, int length)
	{
		if (fromPos < 0)
		{
			fromPos = 0;
		}
		List<Channel> allChs = getRankingChannels();
		if (allChs != null)
		{
			try
			{
				return allChs.GetRange(fromPos, length);
			}
			catch (System.Exception ex)
			{
				Debug.Log(ex.Message);
			}
		}
		return null;
	}

	/// <summary>
	/// The player's place is the 1-based position of their best channel in the sorted list; 0 means
	/// the youtuber has no channel.
	/// </summary>
	public static int GetRanking(Youtuber y)
	{
		int ranking = 0;
		Channel bestCh = getBestChannelYoutuber(y.Id);
		if (bestCh != null)
		{
			allChannels.Sort(delegate(Channel o1, Channel o2) {
					return -o1.Subscribers.CompareTo(o2.Subscribers);
				});
			return allChannels.IndexOf(bestCh) + 1;
		}
		return ranking;
	}
	
	/// <summary>
	/// Counts each channel's boost time down by delta_time. Once the time is at or below 0, it is
	/// set to the -100 marker and one event is raised; later calls see the marker and raise
	/// nothing. For example 0.5 becomes 0.2, then -0.1, and on the next call it becomes -100 and
	/// the event fires.
	/// </summary>
	public static void updateBufsDuration(float delta_time)
	{
		for(int i = 0; i < _myChannelsArray.Length; i++)
		{
			Channel channel = _myChannelsArray[i];
			if (channel.Bufduration > 0)
			{
				channel.Bufduration -= delta_time;				
			}
			else
			{
				if (channel.Bufduration != -100)
				{
					channel.Bufduration = -100f;
					EventBufChange _ev = new EventBufChange(channel.Bufduration, channel.Bufmodificator);
					EventMessagingManager.TriggerEvent(_ev);
				}
			}
		}
	}

	/// <summary>
	/// Writes one Channel_stats row per channel in the type map for the current day. Likes,
	/// dislikes and money come from the channel's finished videos; views and subscribers come from
	/// the channel's running totals.
	/// </summary>
	public static void UpdateDailyChannelStats(int savegame, long id_youtuber, float delta_time)
	{
		foreach(var ch in myChannels.Values)
		{
			var channelId = ch.Id;
			Videos videos = new Videos();
			videos.FillData(
				o => o.Id_savegame == Engine.GetSavegame()
					&& o.Id_channel == channelId
					&& o.Status >= (int)VideoMaker.VideoStatus.End
				);
			float money = 0;
			long likes = 0;
			long dislikes = 0;
			long views = 0;
			long subs = 0;
			
			foreach(var video in videos)
			{
				// Each video adds at least 1 and is truncated to a whole number: money 0.3 adds 1
				// and 12.7 adds 12.
				money += (int)Mathf.Max(video.Money, 1f);
				likes += video.Likes;
				dislikes += video.Dislikes;
				views += video.Views;
				subs += video.Subscribers;
			}
			
			var stats = new Channel_stats();
			stats.Id_channel = channelId;
			stats.Day = (int)Game.instance.GetEngine().current_day;
			
			stats.Views = ch.Views;
			stats.Subs = ch.Subscribers;
			stats.Likes = likes;
			stats.Dislikes = dislikes;
			stats.Money = money;
			
			stats.Status = ch.Status;
			
			stats.Save();
		}
		
		// The moral ranges are picked again because the subscriber count may have changed since
		// Init. The subscriber-loss step runs after the stats rows are written.
		Channel mainChannel = getChannel();

		// moral system moral
		moralContent = MoralSystemDAO.GetMoralDecreaseRange(MoralSystemDAO.Type.content, mainChannel.Subscribers);
		moralPublication = MoralSystemDAO.GetMoralDecreaseRange(MoralSystemDAO.Type.publication, mainChannel.Subscribers);
		moralExpose = MoralSystemDAO.GetMoralDecreaseRange(MoralSystemDAO.Type.expose, mainChannel.Subscribers);
		
		updateSubscribersStatus(savegame, id_youtuber, delta_time);
	}

    /// <summary>
    /// Lowers the moral desires over time. Each desire drops by delta_time / Duration * 100 points,
    /// so a Duration of 10 and a delta of 0.5 take off 5 points. The ranges are loaded here if Init
    /// has not set them.
    /// </summary>
    public static void updateHourStatus(int savegame, long id_youtuber, float delta_time)
    {
		Channel channel = getChannel();
		
		if (moralContent == null)
		{
			moralContent = MoralSystemDAO.GetMoralDecreaseRange(MoralSystemDAO.Type.content, channel.Subscribers);
			moralPublication = MoralSystemDAO.GetMoralDecreaseRange(MoralSystemDAO.Type.publication, channel.Subscribers);
			moralExpose = MoralSystemDAO.GetMoralDecreaseRange(MoralSystemDAO.Type.expose, channel.Subscribers);
		}
		
		float contentDelta = delta_time / moralContent.Duration * 100f;
		float publicationDelta = delta_time / moralPublication.Duration * 100f;
		float exposeDelta = delta_time / moralExpose.Duration * 100f;
		
		// Publication only decays while the Blackberry mobile is owned, and exposure only while
		// the narrative allows the Ferias; this matches which components updateGlobalStatus
		// counts.
		if (!TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Blackberry))
		{
			publicationDelta = 0f;
		}
		if (!Engine.Get().narrativa.CanAccessFerias())
		{
			exposeDelta = 0f;
		}
		
		PlayerStateManager player = Game.instance.player[0];
		if (player != null)
		{
			// Outside the house exposure does not decay; inside, all three components do.
			if (!Loader.IsInHouse())
			{
				UpdateMoral(channel, -contentDelta, -publicationDelta, 0f, false);
			}
			else
			{
				UpdateMoral(channel, -contentDelta, -publicationDelta, -exposeDelta, false);
			}
		}
    }

	/// <summary>
	/// Looks up the action's effect on each of the three components for the channel's subscriber
	/// count; a component with no row changes by 0. The multiplier scales the change applied to the
	/// channel.
	/// </summary>
	public static void UpdateMoral(Channel ch, MoralSystemDAO.Action action, float multiplier = 1f)
	{
		Moral_system_actions_data content = MoralSystemDAO.GetMoralAction(MoralSystemDAO.Type.content, action, ch.Subscribers);
		Moral_system_actions_data publication = MoralSystemDAO.GetMoralAction(MoralSystemDAO.Type.publication, action, ch.Subscribers);
		Moral_system_actions_data expose = MoralSystemDAO.GetMoralAction(MoralSystemDAO.Type.expose, action, ch.Subscribers);
		
		float contentDelta = 0f;
		float publicationDelta = 0f;
		float exposeDelta = 0f;
		if (content != null)
		{
			contentDelta = content.Add;
		}
		if (publication != null)
		{
			publicationDelta = publication.Add;
		}
		if (expose != null)
		{
			exposeDelta = expose.Add;
		}
		
		updateGlobalStatus(ch, contentDelta * multiplier, publicationDelta * multiplier, exposeDelta * multiplier);
		if (Game.instance.player[0] != null)
		{
			EventChangeChannelStatus _ev = new EventChangeChannelStatus(contentDelta, publicationDelta, exposeDelta, Game.instance.player[0].transform.position, ch.ContentDesire, ch.PublicationDesire, ch.ExposureDesire, true);
			EventMessagingManager.TriggerEvent(_ev);
		}
	}

	/// <summary>
	/// No lookup here: the deltas are applied as given, and fx is passed on to the event.
	/// </summary>
	public static void UpdateMoral(Channel ch, float contentDelta, float publicationDelta, float exposureDelta, bool fx = true)
	{
		updateGlobalStatus(ch, contentDelta, publicationDelta, exposureDelta);
		if (Game.instance.player[0] != null)
		{
			EventChangeChannelStatus _ev = new EventChangeChannelStatus(contentDelta, publicationDelta, exposureDelta, Game.instance.player[0].transform.position, ch.ContentDesire, ch.PublicationDesire, ch.ExposureDesire, fx);
			EventMessagingManager.TriggerEvent(_ev);
		}
	}

	/// <summary>
	/// Adds the deltas, clamps each desire to 0..100 and makes Status a weighted mean over the
	/// components in play. Content always counts; publication only with the Blackberry, and
	/// exposure only with Ferias access. With weights 2/1/1, the Blackberry owned and no Ferias,
	/// content 90 and publication 60 give 90*2/3 + 60*1/3 = 80.
	/// </summary>
	private static void updateGlobalStatus(Channel ch, float modcvalue, float modpvalue, float modevalue)
	{
			ch.ContentDesire = ch.ContentDesire + modcvalue;
			ch.ContentDesire = Mathf.Clamp(ch.ContentDesire, 0f, 100f);
			ch.ExposureDesire = ch.ExposureDesire + modevalue;
			ch.ExposureDesire = Mathf.Clamp(ch.ExposureDesire, 0f, 100f);
			ch.PublicationDesire = ch.PublicationDesire + modpvalue;
			ch.PublicationDesire = Mathf.Clamp(ch.PublicationDesire, 0f, 100f);

			float contentWeight = DAOExcel.Game_balance.moral_system_content_weight.Value;
			float publicationWeight = DAOExcel.Game_balance.moral_system_publication_weight.Value;
			float exposeWeight = DAOExcel.Game_balance.moral_system_expose_weight.Value;
			bool mobileBB = TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Blackberry);
			bool canExpose = Engine.Get().narrativa.CanAccessFerias();

			float totalWeight = contentWeight;
			if (mobileBB)
			{
				totalWeight += publicationWeight;
			}
			if (canExpose)
			{
				totalWeight += exposeWeight;
			}

			ch.Status = ch.ContentDesire * (contentWeight / totalWeight);
			if (mobileBB)
			{
				ch.Status += ch.PublicationDesire * (publicationWeight / totalWeight);
			}
			if (canExpose)
			{
				ch.Status += ch.ExposureDesire * (exposeWeight / totalWeight);
			}

			// is rising or falling?
			float lowvalue = DAOExcel.Game_balance.moral_trendeing_low_value.Value;
			float highvalue = DAOExcel.Game_balance.moral_trendeing_high_value.Value;
			float up = ch.Status_up;
			float down = ch.Status_down;
			update_cooldown(ch.Status, ref up, ref down, lowvalue, highvalue);
			ch.Status_up = up;
			ch.Status_down = down;
			up = ch.Content_up;
			down = ch.Content_down;
			update_cooldown(ch.Status, ref up, ref down, lowvalue, highvalue);
			ch.Content_up = up;
			ch.Content_down = down;
			up = ch.Exposure_up;
			down = ch.Exposure_down;
			update_cooldown(ch.Status, ref up, ref down, lowvalue, highvalue);
			ch.Exposure_up = up;
			ch.Exposure_down = down;
			up = ch.Publication_up;
			down = ch.Publication_down;
			update_cooldown(ch.Status, ref up, ref down, lowvalue, highvalue);
			ch.Publication_up = up;
			ch.Publication_down = down;
	}
	
	/// <summary>
	/// A 0 in up or down means no streak is running. At or below low, up is cleared and down gets
	/// the current day unless a streak is already running. At or above high, up gets the day if it
	/// is not already set and down is left as it is. Between the two thresholds, both are cleared.
	/// </summary>
	private static void update_cooldown(float status, ref float up, ref float down, float lowvalue, float highvalue)
	{
		float currentdayfloat = Game.instance.GetEngine().current_day;
		if (status <= lowvalue)
		{
			up = 0f;
			if (down == 0f)
			{
				down = currentdayfloat;
			}
		}
		else if (status >= highvalue)
		{
			if (up == 0f)
			{
				up = currentdayfloat;
			}
		}
		else
		{
			up = 0f;
			down = 0f;
		}
	}

    /// <summary>
    /// Video_needed falls by 12.5 points per unit of delta_time and is clamped to 0..100, so with
    /// delta 1 it goes from 100 to 0 after 8 calls. Channels with no subscribers are skipped.
    /// </summary>
    public static void updateSubscribersStatus(int savegame, long id_youtuber, float delta_time)
    {
		for (int i = 0; i < _myChannelsArray.Length; i++) 
		{
			Channel ch = _myChannelsArray[i];

			if (ch.Subscribers > 0)
			{
				ch.Video_needed -= (0.125f * 100) * delta_time;
				ch.Video_needed = Mathf.Clamp(ch.Video_needed, 0f, 100f);

				//Downs the number of subscribers
				if (ch.Video_needed == 0)
				{
					// The need is reset to full, and subscribers are lost in proportion to how low
					// Status is. With 10000 subscribers, delta 1 and Status 60: 5% is 500, and 500
					// * (100-60)/100 = 200 subscribers lost. A Status of 100 loses none.
					ch.Video_needed = 100f;

					float total = ch.Subscribers * 5f / 100f;
					float down = total * delta_time;
					float remaining = down * ((100 - ch.Status) / 100);
					// Losses between 0.4 and 1 are raised to one subscriber. Smaller losses round
					// to 0, which shows the warning instead of the unsubscribing message.
					if(remaining < 1f && remaining > 0.4f)
						remaining = 1f;
					
					long crem = (int)Mathf.Round(remaining);
					
					if(crem >= 1){
						UINotification.Data not = new UINotification.Data(UINotification.EType.CHANNEL_ALERT);
						not.des = LocaleManager.getLiteral("subscribers_message_unsubscribing");
						UIController.instance.uiNotificationsManager.EnqueueNotification(not);
					}else{
						UINotification.Data not = new UINotification.Data(UINotification.EType.CHANNEL_ALERT);
						not.des = LocaleManager.getLiteral("subscribers_message_warning");
						UIController.instance.uiNotificationsManager.EnqueueNotification(not);
					}

					IncreaseChannelSubscribers(ch, -crem);
				}
			}
		}
    }

	public static void checkChannelScores(Channel channel)
	{
		// Pushes the channel's current views and subscriber count into the life objectives,
		// replacing their values.
		Game.instance.GetEngine().lifeObjectives.SetValueObjective("obj_visualizaciones", channel.Views);
		Game.instance.GetEngine().lifeObjectives.SetValueObjective("obj_subscriptores", channel.Subscribers);
	}
	
	//Return the player channel ... 
	public static Channel getChannel()
	{
		// The main channel is the first entry of the array; the result is null before Init or when
		// the player owns no channel.
		if (_myChannelsArray != null)
		{
			if (_myChannelsArray.Length > 0)
			{
				return _myChannelsArray[0];
			}
			return null;
		}
		return null;
	}

	public static Channel getChannel(long id)
	{
		if (_myChannelsArray != null)
		{
			for (int i = 0; i < _myChannelsArray.Length; i++)
			{
				if (_myChannelsArray[i].Id == id)
				{
					return _myChannelsArray[i];
				}
			}
			return null;
		}
		Debug.LogWarning("_myChannelsArray null on ChannelDAO getChannel(id)");
		return null;
	}

	/// <summary>
	/// Only looks in the player's type map; it throws if the map is still null.
	/// </summary>
	public static Channel getChannel(ChannelType t)
	{
		if(myChannels.ContainsKey(t)){
			return myChannels[t];
		}
		return null;
	}
	
	/// <summary>
	/// Searches every saved channel and returns the first match in the shared list's current order,
	/// which the ranking sorts change.
	/// </summary>
	public static Channel getChannel(ChannelType t,long id_youtuber)
	{
		return allChannels.Find(ch => ch.Type == (int) t && ch.Id_youtuber == id_youtuber);
	}
	
	public static Channel getYoutuberChannel(long id_youtuber){
		return allChannels.Find(ch => ch.Id_youtuber == id_youtuber);
	}
	
	/// <summary>
	/// Picks a random channel of the given type that the player does not own. A maxLevel above 1
	/// keeps only youtubers whose Main_level is at least maxLevel and drops channels whose youtuber
	/// cannot be found. With nothing left, the result is null.
	/// </summary>
	public static Channel GetRandomOtherChannel(ChannelType desiredType, float maxLevel = 0f)
	{
		List<Channel> channels = allChannels.FindAll(ch => ch.Type == (int) desiredType && ch.Id_youtuber != Engine.Get().youtuber.GetID());
		if (channels == null || channels.Count < 1)
		{
			return null;
		}

		if (maxLevel > 1f)
		{
			int i = 0;
			// i only moves forward when the entry is kept, because RemoveAt shifts the next entry
			// into slot i.
			while (i < channels.Count)
			{
				Youtuber y = YoutuberDAO.GetYoutuber(channels[i].Id_youtuber); 
				if (y == null || y.Main_level < maxLevel)
				{
					channels.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
		
		if (channels.Count < 1)
		{
			return null;
		}
		
		return channels[UnityEngine.Random.Range(0 , channels.Count)];
	}
	
	/// <summary>
	/// Like GetRandomOtherChannel, but first limits the choice to youtubers listed in the player's
	/// friend data under the given relation.
	/// </summary>
	public static Channel GetChannelFromRelation(ChannelType desiredType, FriendData.EFriendRelation desiredRelation, float maxLevel)
	{
		List<Channel> channels = allChannels.FindAll(ch => ch.Type == (int) desiredType && ch.Id_youtuber != Engine.Get().youtuber.GetID());
		if (channels == null || channels.Count < 1)
		{
			return null;
		}
		
		List<DAO.Friend_data> relations = FriendData.FindFriends(desiredRelation);
		channels = channels.FindAll(ch => relations.Exists(r => r.Youtuber == ch.Id_youtuber));
		if (channels == null || channels.Count < 1)
		{
			return null;
		}
		
		if (maxLevel > 1f)
		{
			int i = 0;
			while (i < channels.Count)
			{
				Youtuber y = YoutuberDAO.GetYoutuber(channels[i].Id_youtuber); 
				if (y == null || y.Main_level < maxLevel)
				{
					channels.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
		
		if (channels.Count < 1)
		{
			return null;
		}
		
		return channels[UnityEngine.Random.Range(0 , channels.Count)];
	}
	
	/// <summary>
	/// Counts videos per (entity id, video type) pair for entities the player owns in the current
	/// channel type. Gaming uses owned games, Music owned songs and Cocina owned recipes. For any
	/// other type the id list stays empty, no video matches, and the result is an empty dictionary.
	/// </summary>
	public static Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> GetGlobalVideosDone()
	{
		List<long> ids_extra = new List<long>();
		
		if(Engine.GetChannelType() == ChannelType.Gaming)
		{
			DAO.Gaming_game_owneds list = new DAO.Gaming_game_owneds();
			list.GetAll();
			foreach (var o in list)
			{
				ids_extra.Add(o.Id_game);
			}
		} 
		else if(Engine.GetChannelType()==ChannelType.Music)
		{
			DAO.Music_song_owneds list = new DAO.Music_song_owneds();
			list.GetAll();
			foreach (var o in list)
			{
				ids_extra.Add(o.Id_song);
			}
		}
		else if (Engine.GetChannelType() == ChannelType.Cocina)
		{
			DAO.Cocina_receta_owneds list = new DAO.Cocina_receta_owneds();
			list.GetAll();
			foreach (var o in list)
			{
				ids_extra.Add(o.Id_receta);
			}
		}

		Videos videos = new Videos();
		videos.FillData(
			o => o.Status > 0
			              && ids_extra.Contains(o.Extra_id),
			(x, y) =>
		{
			// Orders by entity id, then by video type. The counts do not depend on this order.
			int c = x.Extra_id.CompareTo(y.Extra_id);
			if (c != 0)
			{
				return c;
			}
			c = x.Video_type.CompareTo(y.Video_type);
			return c;
		});
		Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> resultado = new Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long>();
		foreach (var v in videos) {
			KeyValuePair<long, VideoMaker.VideoType> idType = new KeyValuePair<long, VideoMaker.VideoType>(v.Extra_id, (VideoMaker.VideoType)v.Video_type);
			if(resultado.ContainsKey(idType)){
				resultado[idType] ++;
			}else{
				resultado.Add(idType, 1);
			}
		}
		
		return resultado;
	}
	
	/// <summary>
	/// Counts this channel's videos in the current savegame on one entity and one video type that
	/// have reached Published status or later.
	/// </summary>
	public static int GetNumberVideosDone(long id_channel, long id_entity, VideoMaker.VideoType type)
	{
		Videos videos = new Videos();
		videos.FillData(
			o => o.Id_savegame == Engine.GetSavegame()
				&& o.Id_channel == id_channel
				&& o.Extra_id == id_entity
				&& o.Status >= (int)VideoMaker.VideoStatus.Published
				&& o.Video_type == (int)type);
	
		return videos.Count;		
	}
	
	public static long GetNumberVideosByType(VideoMaker.VideoType type)
	{
		Videos videos = new Videos();
		videos.FillData(o => o.Video_type == (int)type && o.Status >= (int)VideoMaker.VideoStatus.Published);

		return videos.Count;		
	}

	public static long GetNumberVideosSameInterviewed(VideoMaker.VideoType type, long id_interviewed)
	{
		Videos videos = new Videos();
		videos.FillData(o => o.Video_type == (int)type && o.Status >= (int)VideoMaker.VideoStatus.Published && o.Id_interviewed == id_interviewed);

		return videos.Count;		
	}
	
	/// <summary>
	/// Counts published videos of one type whose publish day lies within the last days before the
	/// current day.
	/// </summary>
	public static long GetNumberVideosByTypeLastDays(VideoMaker.VideoType type, long days)
	{
		Videos videos = new Videos();
		videos.FillData(o => o.Video_type == (int)type && o.Status >= (int)VideoMaker.VideoStatus.Published && o.Publish_date >= Engine.Get().current_day - days);

		return videos.Count;		
	}

	/// <summary>
	/// The string chooses which secondary id field must equal extra_id: "2" uses Extra_id2, "3"
	/// uses Extra_id3, and anything else returns 0 without a query.
	/// </summary>
	public static long GetNumberVideosSameExtraID(long id_entity, VideoMaker.VideoType type, long extra_id, string num_extra_id)
	{
		Videos videos = new Videos();
		
		if(num_extra_id == "2")
		{
			videos.FillData(o => o.Video_type == (int)type && o.Status >= (int)VideoMaker.VideoStatus.Published && o.Extra_id == id_entity && o.Extra_id2 == extra_id);
		}
		else if(num_extra_id == "3")
		{
			videos.FillData(o => o.Video_type == (int)type && o.Status >= (int)VideoMaker.VideoStatus.Published && o.Extra_id == id_entity && o.Extra_id3 == extra_id);
		}
		else
		{
			return 0;
		}
		
		return videos.Count;		
	}
	
	public static int GetNumberVideosDonePerEntity(long id_channel, long id_entity)
	{
		Videos videos = new Videos();
		videos.FillData(
			o => o.Id_savegame == Engine.GetSavegame()
				&& o.Id_channel == id_channel
				&& o.Extra_id == id_entity
				&& o.Status >= (int)VideoMaker.VideoStatus.Published);
			
		return videos.Count;		
	}
	
	/// <summary>
	/// Counts every stored video row, with no savegame or status filter.
	/// </summary>
	public static long GetTotalVideosDone()
	{
		Videos videos = new Videos();
		videos.GetAll();

		return videos.Count;		
	}
	
	public static long GetTotalVideosOfCollabsDone()
	{
		Videos videos = new Videos();
		// Counts videos whose Id_youtuber is not -1.
		videos.FillData(o => o.Id_youtuber != -1);

		return videos.Count;		
	}
	
	/// <summary>
	/// Sums views and subscribers over the player's channels and weights Status by subscribers. For
	/// example, 1000 subscribers at status 80 and 3000 at 40 give (80000+120000)/4000 = 50. With no
	/// subscribers the average is set to 100. The totals are left unchanged when no game or
	/// savegame is loaded.
	/// </summary>
	public static void updateChannelsStats()
	{
		if (Game.instance != null && Engine.Get() != null && Engine.Get().savegameData != null)
		{
			average_status = 0f;
			total_views = 0;
			total_subscribers = 0;
			for(int i=0; i <_myChannelsArray.Length; i++)
			{
				total_views += _myChannelsArray[i].Views;
				total_subscribers += _myChannelsArray[i].Subscribers;
				average_status += (_myChannelsArray[i].Subscribers * _myChannelsArray[i].Status);
			}
			if (total_subscribers == 0)
			{
				average_status = 100f;
			}
			else
			{
				average_status /= total_subscribers;
			}
		}
		
		Engine.Get().narrativa.OnChannelStatsUpdateEvent();
		
		// These achievements only unlock while the totals are inside these ranges, for example 15M
		// up to but not including 16M subscribers.
		if(total_subscribers >= 15000000 && total_subscribers < 16000000){
			Logros.Unlock (Logros.LogroID.ACH_15M);
		}
		
		if(total_views >= 100000000 && total_views < 150000000){
			Logros.Unlock (Logros.LogroID.ACH_100K_VIEWS);
		}
	}
	
	/// <summary>
	/// Copies views, subscribers and last-video data of each given channel into the stored row with
	/// the same Id. Other fields are not written.
	/// </summary>
	public static void SaveOtherChannelChanges (List<DAO.Channel> other_channels)
	{
		Channel ch = null;
		for(int i=0; i < other_channels.Count; i++){
			ch = other_channels[i];
			DAOExcel.Channel.UpdateData(o=> {
					o.Views = ch.Views;
					o.Subscribers = ch.Subscribers;
					o.Last_video_date = ch.Last_video_date;
					o.Last_video_views = ch.Last_video_views;
					}, o => o.Id == ch.Id);
		}
	}
	
	/// <summary>
	/// Simulates one video for a non-player channel. homeOffset is (4 - current_house) * 2, so
	/// house 1 gives 6. Entries with num below it get a subscriber allowance above the player's
	/// total: num 2 gives 1 + 4*0.1 = 1.4. Past that offset, or above the allowance, the channel
	/// only continues when RandomRange returns 0.
	/// </summary>
	public static void updateAIChannel(Channel channel, Network_user networkUser, float current_date, int num){
		
		int homeOffset = (4 - Engine.Get().current_house) * 2;
		float subsModifier = 1;
		if (num < homeOffset)
		{
			subsModifier += (homeOffset - num) * 0.1f;
		}
		
		if(num >= homeOffset || channel.Subscribers > total_subscribers * subsModifier){
			int rand = MathFuncs.RandomRange(0, 4);
			if(rand != 0)return;
		}
		
		DAO.Youtuber youtuber = YoutuberDAO.GetYoutuber((int)channel.Id_youtuber);
		int skill = (int)YoutuberController.getYoutuberChannelLevel(youtuber, (ChannelType) channel.Type);
		
		// Views scale with the youtuber's channel level: a random value in
		// skill*5000..skill*25000, times 0.75. Subscribers are 2% to 10% of those views, times
		// 0.85.
		long views = (long)(MathFuncs.RandomRange(skill*5000, skill*25000)*0.75f);
		long subs = (long)(MathFuncs.RandomRange((int)(views*0.02f), (int)(views*0.1f))*0.85f);

		// cut out initial
		float max_subs = MarketData.PotentialAudience[channel.Language] * 10000f - channel.Subscribers;
		if (subs > max_subs)
		{
			subs = (long)max_subs;
			if (subs < 1000f)
			{
				subs = MathFuncs.RandomRange(1000, 4000);
			}
			views = subs * MathFuncs.RandomRange(100, 500) + (long)(channel.Subscribers * MathFuncs.RandomRange(0.4f, 0.8f));
		}

		IncreaseChannelViews(channel, views);

		IncreaseChannelSubscribers(channel, subs);
		channel.Last_video_date = current_date;
		channel.Last_video_views = views;
		
		if(networkUser!=null){
			networkUser.Month_views += views;
			networkUser.Month_subs += subs;
			networkUser.Month_videos ++;
			networkUser.Month_money += (Random.Range(1.5f,2.5f) * (views/1000f));
		}
		
		// Without a network user the channel always tries to join; with one, only when
		// Random.Range(0,11) gives 8, 9 or 10, so 3 in 11. Either way it needs more than 100000
		// subscribers and a network returned by FindBestNetwork.
		if(networkUser == null || Random.Range(0, 11) >= 8){
			if(channel.Subscribers > 100000){
				DAO.Network es = NetworkDAO.FindBestNetwork(channel.Subscribers);
				if (es != null)
				{
					NetworkDAO.JoinNetwork (networkUser, channel.Id, channel.Id_youtuber, es.Id,null);
				}
			}
		}
		
		//xp
		YoutuberController.incYoutuberChannelExperience(youtuber, (ChannelType) channel.Type, views);
		YoutuberController.UpdateYoutuberMainLevel(youtuber);
		YoutuberController.AddVideoSkillsIA(youtuber);
		youtuber.Save();
	}
	
	/// <summary>
	/// Sums money from the videos published in the last 30 days.
	/// </summary>
	public static float GetIncomeLastMonth(){
		Videos list = new Videos();
		// Counts videos of any status in the current savegame whose publish day is within 30 days
		// of the current day.
		list.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Publish_date >= Engine.Get().current_day - 30f);
		float total_inc = 0f;
	
		foreach(Video v in list){	
			total_inc += v.Money;
		}
		return total_inc;
	}

	public static Channel GetRandomChannel(ChannelType cType)
	{
		// Picks at random among the player's channels of this type in the shared list; null when
		// there is none.
		List<Channel> myChs = allChannels.FindAll(ch => ch.Type == (int)cType && ch.Id_youtuber == Engine.Get().youtuber.GetID());
		if (myChs.Count > 0)
		{
			return myChs[Random.Range(0,myChs.Count)];
		}
		return null;
	}

	/// <summary>
	/// Published videos of one entity on one channel, ordered by ascending Id, with num passed to
	/// FillData along with the order.
	/// </summary>
	public static List<Video> GetFirstItemVideos(long itemID, long channelId, int num)
	{
		Videos list = new Videos();
		list.FillData(
			o => o.Id_savegame == Engine.GetSavegame()
				&& o.Extra_id == itemID
				&& o.Id_channel == channelId
				&& o.Status >= (int)VideoMaker.VideoStatus.Published,
			(p1, p2) =>
		{
			int c = p1.Id.CompareTo(p2.Id);
			return c;
		}, num);
		return list;
	}

	/// <summary>
	/// Finished videos of one channel ordered by descending Id, newest id first, with num passed to
	/// FillData.
	/// </summary>
	public static List<Video> GetLastVideos(long channelId, int num)
	{
		Videos list = new Videos();
		list.FillData(
			o => o.Id_savegame == Engine.GetSavegame()
				&& o.Id_channel == channelId
				&& o.Status >= (int)VideoMaker.VideoStatus.End,
			(p1, p2) =>
		{
			int c = p2.Id.CompareTo(p1.Id);
			return c;
		}, num);
		return list;
	}

	/// <summary>
	/// Sets the count and rescales the audience segments. Unlike IncreaseChannelSubscribers, it
	/// does not refresh the totals or raise an event.
	/// </summary>
	public static void SetChannelSubscribers(Channel channel, long val)
	{
		channel.Subscribers = val;
		UpdateChannelPublicProfile(channel);
	}

	/// <summary>
	/// The count never goes below 0. When the channel belongs to the same youtuber as the main
	/// channel, the totals are refreshed and a change event is raised with the increment.
	/// </summary>
	public static void IncreaseChannelSubscribers(Channel channel, long increment)
	{
		channel.Subscribers += increment;
		if (channel.Subscribers < 0)
		{
			channel.Subscribers = 0;
		}
		UpdateChannelPublicProfile(channel);
		
		Channel main_channel = getChannel();
		if (main_channel != null && channel.Id_youtuber == main_channel.Id_youtuber)
		{
			updateChannelsStats();
			EventMessagingManager.TriggerEvent(new EventChannelSubsChange(increment));
		}
	}

	public static void SetChannelViews(Channel channel, long val)
	{
		channel.Views = val;
		UpdateChannelPublicProfile(channel);
	}

	/// <summary>
	/// Negative increments are treated as 0, so views can only grow through this method.
	/// </summary>
	public static void IncreaseChannelViews(Channel channel, long increment)
	{
		if (increment < 0)
		{
			increment = 0;
		}
		channel.Views += increment;
		UpdateChannelPublicProfile(channel);

		Channel main_channel = getChannel();
		if (main_channel != null && channel.Id_youtuber == main_channel.Id_youtuber)
		{
			updateChannelsStats();
			EventMessagingManager.TriggerEvent(new EventChannelViewsChange(increment));
		}
	}

	/// <summary>
	/// Scales each of the four five-segment distributions so that it sums to about the subscriber
	/// count while keeping its proportions. With 1000 subscribers and segments 1,1,2,0,0 the result
	/// is 250,250,500,0,0. A distribution that sums to zero is split evenly at 20% each. Rounding
	/// can leave the sum a few off the subscriber count.
	/// </summary>
	public static void UpdateChannelPublicProfile(Channel channel)
	{
		long totalSerious = 0;
		long totalKnowLevel = 0;
		long totalAge = 0;
		long totalSex = 0;
		for (int i = 0; i < AUDIENCE_SEGMENTS; i++)
		{
			totalSerious += getChannelSerious(channel, i);
			totalKnowLevel += getChannelKnow(channel, i);
			totalAge += getChannelAge(channel, i);
			totalSex += getChannelSex(channel, i);
		}

		if (totalSerious == 0)
		{
			for (int i = 0; i < AUDIENCE_SEGMENTS; i++)
			{
				setChannelSerious(channel, i, (long)Mathf.Round(0.2f * channel.Subscribers));
			}
		}
		else
		{
			for (int i = 0; i < AUDIENCE_SEGMENTS; i++)
			{
				setChannelSerious(channel, i, (long)Mathf.Round(getChannelSerious(channel, i) / (float)totalSerious * channel.Subscribers));
			}
		}
		
		if (totalKnowLevel == 0)
		{
			for (int i = 0; i < AUDIENCE_SEGMENTS; i++)
			{
				setChannelKnow(channel, i, (long)Mathf.Round(0.2f * channel.Subscribers));
			}
		}
		else
		{
			for (int i = 0; i < AUDIENCE_SEGMENTS; i++)
			{
				setChannelKnow(channel, i, (long)Mathf.Round(getChannelKnow(channel, i) / (float)totalKnowLevel * channel.Subscribers));
			}
		}
		
		if (totalAge == 0)
		{
			for (int i = 0; i < AUDIENCE_SEGMENTS; i++)
			{
				setChannelAge(channel, i, (long)Mathf.Round(0.2f * channel.Subscribers));
			}
		}
		else
		{
			for (int i = 0; i < AUDIENCE_SEGMENTS; i++)
			{
				setChannelAge(channel, i, (long)Mathf.Round(getChannelAge(channel, i) / (float)totalAge * channel.Subscribers));
			}
		}

		if (totalSex == 0)
		{
			for (int i = 0; i < AUDIENCE_SEGMENTS; i++)
			{
				setChannelSex(channel, i, (long)Mathf.Round(0.2f * channel.Subscribers));
			}
		}
		else
		{
			for (int i = 0; i < AUDIENCE_SEGMENTS; i++)
			{
				setChannelSex(channel, i, (long)Mathf.Round(getChannelSex(channel, i) / (float)totalSex * channel.Subscribers));
			}
		}
	}
	
	/// <summary>
	/// Duplicates with the same item, info, hint type and channel type are skipped. A new row is
	/// stored with Id 0, and the cache is cleared so the next read includes it.
	/// </summary>
	public static void addHint(long itemType, long info, UICommentBox.CommentHintType hintType)
	{
		if(existsHint(itemType, info, hintType)) return;
		
		Video_adecuantion_hint vah = new Video_adecuantion_hint();
		vah.Id = 0;
		vah.Item_type = itemType;
		vah.Info = info;
		vah.Hint_type = (long)hintType;
		vah.Id_channel = (long)Engine.GetChannelType();
		vah.Save();
		_videoAdecuationHints = null;
	}
	
	public static bool existsHint(long itemType, long info, UICommentBox.CommentHintType hintType)
	{
		// Matches against the cached hints of the current channel type, loading them on first use.
		List<Video_adecuantion_hint> lvah = ChannelDAO.VideoAdecuationHints.FindAll (vah => vah.Info == info && vah.Item_type == itemType && vah.Hint_type == (long)hintType && vah.Id_channel == (long)Engine.GetChannelType());
		if(lvah.Count > 0) return true;
		return false;
	}
	
	//Max is Info
	public static Color32[] colorAdecuation =
	{
		new Color32(255, 60, 0, 255),
		new Color32(255, 102, 19, 255),
		new Color32(255, 185, 19, 255),
		new Color32(83, 209, 0, 255),
		new Color32(0, 255, 74, 255),
		new Color32(255, 255, 255, 255)
	};

	/// <summary>
	/// Running totals over the player's channels, written by updateChannelsStats. GetStatusString
	/// and updateAIChannel read them.
	/// </summary>
	public static float average_status = 0f;
	public static long total_views = 0;
	public static long total_subscribers = 0;
}
