// The game's tables (project's own DAO layer): one row class per table, columns as public fields,
// and one collection class per table (row name + "s").
namespace DAO
{
    public partial class Action_card : Table<Action_card> { public int Channel_type; public int Copyright; public long Energy_cost; public long Id; public long Min_level; public int Section; public long Skill; public long Skill2; public long Skill2_points; public long Skill_points; public float Target_age; public float Target_gender; public float Target_style; public float Target_tone; }
    public partial class Action_card_owned : Table<Action_card_owned> { public int Active; public int Card_read; public long Id; public long Id_card; public long Id_savegame; }
    public partial class Adecuation_instrument_genre : Table<Adecuation_instrument_genre> { public long Adecuation; public long Id; public long Id_family; public long Id_genre; }
    public partial class Agenda : Table<Agenda> { public int Appear_day; public float Day; public string Extra_data; public long Id; public int Id_savegame; public string Literal; public int Notificado; public long Type; }
    public partial class Avatar_piece : Table<Avatar_piece> { public int Color; public int Default_color; public int Default_type; public int Default_variation; public int Enum_type; public int Id; public long Id_cloth; public int Id_savegame; public int Type; public int Variation; public long Id_youtuber; }
    public partial class Castig : Table<Castig> { public float End_date; public int Enum_type; public int Id; public int Id_savegame; }
    public partial class Channel : Table<Channel> { public long Age0; public long Age1; public long Age2; public long Age3; public long Age4; public float Bufduration; public float Bufmodificator; public float Content_down; public float Content_up; public float Creation_date; public float Exposure_down; public float Exposure_up; public long Id; public int Id_savegame; public long Id_youtuber; public long Know0; public long Know1; public long Know2; public long Know3; public long Know4; public int Language; public float Last_video_date; public long Last_video_views; public string Name; public int Num_videos; public float Publication_down; public float Publication_up; public long Record_creativity; public long Seriuous0; public long Seriuous1; public long Seriuous2; public long Seriuous3; public long Seriuous4; public long Sex0; public long Sex1; public long Sex2; public long Sex3; public long Sex4; public float Status_down; public float Status_up; public long Subscribers; public int Trending; public int Type; public float Video_needed; public long Views; public float ContentDesire; public float ExposureDesire; public float PublicationDesire; public float Status; }
    public partial class Channel_stats : Table<Channel_stats> { public long Id; public int Day; public long Dislikes; public long Id_channel; public long Likes; public float Money; public long Subs; public long Views; public float Status; }
    public partial class Cloth_item : Table<Cloth_item> { public int Buy_location; public int Color; public string Color_hex; public long Dresscode; public long Dresscode_color; public long Id; public int Is_in_character_creation; public long Level; public int Model; public long Num_house; public string Path_prefab; public string Path_texture; public float Price; public int Reward_audio; public int Reward_edition; public int Reward_interpret; public float Reward_motivation; public int Reward_script; public float Reward_social; public int Season; public long Sex; public string Store_icon_path; public string Title; public int Type; public int Variation; }
    public partial class Cloth_owned : Table<Cloth_owned> { public long Id; public int Id_cloth; public int Id_savegame; }
    public partial class Cocina_desafio_data : Table<Cocina_desafio_data> { public long Combo; public long Dificultad; public float Fecha_creacion; public int Grabar_video; public long Id; public string Jugadores; public int Paciencia_tipo; public string Platos; public long Puntuacion; public long Puntuacion_a_superar; public int Refresco; public long Tema_del_dia; public long Id_organizador; }
    public partial class Cocina_ingrediente_adecuacion : Table<Cocina_ingrediente_adecuacion> { public long Id; public long Adecuacion; public long Id_familia1; public long Id_familia2; }
    public partial class Cocina_ingrediente_data : Table<Cocina_ingrediente_data> { public float Calidad; public int Cantidad_por_slot; public long Id; public long Id_companyia; public long Id_familia; public string Imagen; public int Nivel_minimo; public string Nombre; public long Peso; public float Precio; public int Refresco_stock; public int Max_stock; }
    public partial class Cocina_ingrediente_gastronomia_adecuacion : Table<Cocina_ingrediente_gastronomia_adecuacion> { public long Id; public long Adecuacion; public long Id_familia; public long Id_gastronomia; }
    public partial class Cocina_ingrediente_owned : Table<Cocina_ingrediente_owned> { public long Id; public int Cantidad; public long Id_ingrediente; public int Id_savegame; }
    public partial class Cocina_ingrediente_tienda : Table<Cocina_ingrediente_tienda> { public long Id; public long Id_ingrediente; public int Id_savegame; public int Stock; }
    public partial class Cocina_minijuego_tema_alimento : Table<Cocina_minijuego_tema_alimento> { public long Id; public int Alimento; public long Booster; public long Detractor; public int Tema; }
    public partial class Cocina_receta : Table<Cocina_receta> { public int Adecuacion; public float Hype; public long Id; public long Id_gastronomia; public long Id_ingrediente1; public long Id_ingrediente2; public long Id_ingrediente3; public long Id_ingrediente4; public float Launch_date; public string Name; public long Peso; public float Retire_date; public int Special_image_id; public float Trending_current; public float Trending_date_change; public float Trending_grow; public float Trending_start; public int User_created; public int Valoracion; public float Trending_decrease; }
    public partial class Cocina_receta_default : Table<Cocina_receta_default> { public long Id; public string Name; public long Id_gastronomia; public long Id_ingrediente1; public long Id_ingrediente2; public long Id_ingrediente3; public long Id_ingrediente4; public long Peso; public int Adecuacion; public int Valoracion; public float Trending_start; public float Trending_grow; public float Trending_date_change; public float Trending_decrease; public float Hype; public float Launch_date; }
    public partial class Cocina_receta_especial : Table<Cocina_receta_especial> { public int Id; public long Ingrediente1; public long Ingrediente2; public long Ingrediente3; public long Ingrediente4; public string Nombre; public int Valoracion; }
    public partial class Cocina_receta_owned : Table<Cocina_receta_owned> { public int Id; public long Purchase_state; public long Id_receta; }
    public partial class Cocina_receta_resultado_adecuacion : Table<Cocina_receta_resultado_adecuacion> { public long Id; public int Count; public int Adecuacion; public long Ing2cal1; public long Ing2cal2; public long Ing2cal3; public long Ing3cal1; public long Ing3cal2; public long Ing3cal3; public long Ing4cal1; public long Ing4cal2; public long Ing4cal3; }
    public partial class Cocina_utensilio_data : Table<Cocina_utensilio_data> { public long Id; public long Id_companyia; public long Id_family; public string Image; public long Min_cooking_desk; public long Min_house; public long Min_level; public string Name; public float Price; public long Size; public int Tipo_uso; public long Previous_utensilio; }
    public partial class Cocina_utensilio_gastronomia_adecuacion : Table<Cocina_utensilio_gastronomia_adecuacion> { public long Adecuacion; public long Id; public long Id_familia; public long Id_gastronomia; }
    public partial class Cocina_utensilio_owned : Table<Cocina_utensilio_owned> { public long Id; public int Id_group; public long Id_utensilio; public long Purchase_state; }
    public partial class Cocina_utensilio_skill : Table<Cocina_utensilio_skill> { public long Id; public long Id_skill; public long Id_utensilio; public float Skill_amount; public long Skill_bonus; }
    public partial class Company : Table<Company> { public long Id; public int Affinity; public long Id_npc; public int Id_youtuber; public int Present_collected; public int Unlocked; public long Id_company; }
    public partial class Company_data : Table<Company_data> { public int Channel_type; public int Company_type; public int Delivery_delay; public long Id; public string Id_competency; public string Name; public long Popularity; }
    public partial class Concert_data : Table<Concert_data> { public float Creation_date; public int Difficulty; public long Id; public string Instruments; public int Marketing_type; public long Min_players; public string Players; public int Recorded; public float Score; public long Score_to_beat; public long Song; public long Id_organizer; public long Init_subscribers; }
    public partial class Course : Table<Course> { public float Audio; public long Channel_type; public long Days; public float Edition; public float Effects; public int Id; public float Interpret; public long Level_stars; public int Prerequisite; public float Price; public int RequiredLevel; public float Script; public long Type; }
    public partial class Course_state : Table<Course_state> { public long Id; public int Course_type; public int Done; public int Id_savegame; public int Id_youtuber; public float Progress; }
    public partial class Decoration_item : Table<Decoration_item> { public int Buy_location; public long Id; public string Image_path; public long Level; public long Num_house; public float Price; public int Season; public string Prefab; }
    public partial class Decoration_owned : Table<Decoration_owned> { public long Id; public int Id_decoration; public int Id_savegame; public int Purchasestate; }
    public partial class Delivery_data : Table<Delivery_data> { public int Delivered; public float Delivery_day; public int Id; public int Id_savegame; public int Reference_id1; public int Reference_id2; public int Type; }
    public partial class Event : Table<Event> { public long Assisted; public long Cost; public float Day; public int Dress_score; public string Friends_ids; public long Id; public int Id_company; public long Id_event; public int Id_savegame; public long Is_game; public string Name; public long Param1; public int Read; public int Tweeted; public long Payed; public long Dresscode; public long Dresscode_color; }
    public partial class Event_data : Table<Event_data> { public long Cost_base; public int Dresscode; public int Dresscode_color; public float Energy_per_hour; public int Enum_channel_type; public float Fame_max; public float Fixed_day; public long Goal_promotion; public long Goal_relation; public float Hunger_per_hour; public int Id; public int Level_req; public int Min_relation; public float Motivation_per_hour; public string Name_literal; public long Name_num_literals; public int Num_friends; public long Percent_professional; public int Regenerate; public float Social_per_hour; public float Time; public long Type; public long Weight_dresscode; public long Weight_promotion; public long Weight_relation; }
    public partial class Exam : Table<Exam> { public float Day; public int Done; public float Hours_study_week; public long Id; public int Id_savegame; public float Mark; public int Mom_appeared; public int Mom_appeared_after; public int Times_study_month; public int Times_study_week; }
    public partial class Food_data : Table<Food_data> { public int Endless; public float Energy_reward; public int House; public float Hunger_reward; public int Level; public string Name; public float Price; public int Season; public int Solid; public int Type; public long Id; }
    public partial class Food_owned : Table<Food_owned> { public long Id; public int Id_savegame; public long Quantity; public long Id_food; }
    public partial class Friend_data : Table<Friend_data> { public long Id; public int Affinity; public int Factor; public int Id_savegame; public float Level; public int Orders_failed; public long Relation; public long Youtuber; }
    public partial class Gaming_game : Table<Gaming_game> { public float Anounce_date; public long Id; public int Id_company; public long Id_default; public long Id_genre; public long Id_platform; public int Id_savegame; public float Launch_date; public string Name; public string Num_types_video_done; public float Price; public long Rating; public float Retire_date; public int Sales; public int State; public float Trending_current; public float Trending_date_change; public float Trending_decrease; public float Trending_grow; public float Trending_start; public long Hype; }
    public partial class Gaming_game_default : Table<Gaming_game_default> { public long Id; public string Name; public long Id_genre; public long Id_platform; public float Anounce_date; public float Launch_date; public float Retire_date; public long Hype; public long Rating; public float Trending_start; public float Trending_grow; public float Trending_date_change; public float Trending_decrease; public float Price; }
    public partial class Gaming_game_owned : Table<Gaming_game_owned> { public int Id; public long Id_game; public int Id_savegame; public long Purchasestate; }
    public partial class Gaming_genre : Table<Gaming_genre> { public long Channel_type; public int Id; public float Target_age; public float Target_know_entertain; public float Target_serious_humor; public float Target_sex; }
    public partial class Gaming_name_generation : Table<Gaming_name_generation> { public long Id; public long Channel_type; public int Genre; public int Group; public string Name; public long Name_type; public int Position; }
    public partial class Gaming_platform : Table<Gaming_platform> { public float Anounce_date; public int Anounce_retire_date; public long Id; public int Id_company; public string Image; public int Is_mobile; public float Launch_date; public string Name; public long Platform_type; public float Price; public float Retire_date; public float Traction; }
    public partial class Gaming_platforms_owned : Table<Gaming_platforms_owned> { public long Id; public int Active; public int Id_group; public long Id_platform; public int Id_savegame; public long Purchasestate; }
    public partial class Instrument_data : Table<Instrument_data> { public long Id; public string Image; public string Instrument_experience; public long Instrument_family; public int Instrument_size; public long Min_level; public string Name; public long Platform_type; public long Previous_instrument; public float Price; public long Req_talent; }
    public partial class Instrument_owned : Table<Instrument_owned> { public long Id; public int Id_group; public long Id_instrument; public int Purchase_state; }
    public partial class Life_objective : Table<Life_objective> { public int Incremental; public string Milestone; public string Objetivo; public int Rasgo; public long Rewardxp_perc; public long Id; }
    public partial class Life_objective_count : Table<Life_objective_count> { public long Id; public int Complete; public int Id_savegame; public float Progress; public int Tier; public long Id_objetivo; }
    public partial class Mini_historia : Table<Mini_historia> { public int Channel_type; public string Escenario; public long Id; public string Item; public string Key_negative_button; public string Key_negative_response; public string Key_positive_button; public string Key_positive_response; public string Key_title; public string Keypoint; public int Parent; public int Parent_answer; public int Probabilidad; public string Render_imagen; public int Repetible; public string Var_name; public long Cansancio_negativo; public long Cansancio_positivo; public long Fama_negativo; public long Fama_positivo; public long Hambre_negativo; public long Hambre_positivo; public long Item_negativo; public long Item_positivo; public long Money_negativo; public long Money_positivo; public long Nivel_amigo_negativo; public long Nivel_amigo_positivo; public long Status_subscriptores_negativo; public long Status_subscriptores_positivo; public long Subscriptores_negativo; public long Subscriptores_positivo; public long Var_max; public long Var_min; }
    public partial class Mini_historia_response : Table<Mini_historia_response> { public long Id; public float Date_response; public long Id_minihistoria; public int Response; }
    public partial class Mission : Table<Mission> { public int Claimed; public int Completed; public long Id; public int Id_savegame; public float Progress; public int Progress_extra; public long Id_mission; }
    public partial class Mission_data : Table<Mission_data> { public int House_req; public long Id; public int Incremental; public float Milestone; public string Objective; public int Rewardcash; public long Rewardxp_perc; public int Type; }
    public partial class Moral_system_actions_data : Table<Moral_system_actions_data> { public long Id; public string Action; public long Add; public long Subs; public string Type; }
    public partial class Moral_system_data : Table<Moral_system_data> { public long Id; public float Duration; public long Subs; public string Type; }
    public partial class Music_song : Table<Music_song> { public int Composed; public string Core_data; public float Duration; public int Hype; public long Id; public long Id_company_discografica; public long Id_genre; public float Launch_date; public string Name; public float Price; public int Rating; public float Retire_date; public int Royalties_level; public float Trending_current; public float Trending_date_change; public float Trending_decrease; public float Trending_grow; public float Trending_start; public long Id_company_artist; }
    public partial class Music_song_artist : Table<Music_song_artist> { public long Id; public string Name; }
    public partial class Music_song_default : Table<Music_song_default> { public long Id; public int Hype; public int Id_company_artist; public long Id_company_discografica; public long Id_genre; public float Launch_date; public string Name; public int Rating; public float Trending_date_change; public float Trending_decrease; public float Trending_grow; public float Trending_start; }
    public partial class Music_song_owned : Table<Music_song_owned> { public int Id; public long Id_royalty; public long Id_song; public long Purchasestate; public long Remaining_views; }
    public partial class Music_song_price_data : Table<Music_song_price_data> { public long Id; public int Id_royalty; public float Max_price; public float Min_price; public int Song_stars; }
    public partial class Narrativa_pasos : Table<Narrativa_pasos> { public long Id; public int Completado; public int Id_savegame; public long Paso; public float Time; }
    public partial class Network : Table<Network> { public int Cond_encargos_month; public int Cond_events_month; public int Cond_views_month; public float Cpm; public int Encargos; public int Events; public long Id; public string Name; public long Req_min_subs; public long Strike_protection; }
    public partial class Network_user : Table<Network_user> { public int Banned; public float Date_banned; public long Id; public long Id_channel; public long Id_network; public long Id_savegame; public long Id_youtuber; public float Join_date; public int Month_encargos; public int Month_events; public float Month_money; public long Month_subs; public int Month_videos; public long Month_views; }
    public partial class Npc_cross_actions : Table<Npc_cross_actions> { public long Id; public int Action; public int Available; public int Relation; public int Via; }
    public partial class Npc_proactive_actions : Table<Npc_proactive_actions> { public long Id; public int Affinity_max; public int Affinity_min; public string Npc_action; public int Only_not_engaged; public int Probablility; public string Relation; }
    public partial class Npc_response_action : Table<Npc_response_action> { public long Id; public float Inc_relation; public string Name; public int Inc_affinity_per_day; public int Inc_affinity_constant; public float Inc_social_life; public int Dispersion_affinity; public int Min_affinity; }
    public partial class Player_data : Table<Player_data> { public int Id; public string Name_field; public string Value_field; }
    public partial class Post_tutorial_state : Table<Post_tutorial_state> { public long Id; public int Id_savegame; public long Step; }
    public partial class Radio_station_data : Table<Radio_station_data> { public string Genres; public long Id; public float Launch_date; public int Limit_songs; public string Name; public long Update_frequency; public int Value; public string Image; }
    public partial class Radio_station_song : Table<Radio_station_song> { public long Id; public float Date_added; public long Id_radio; public long Id_song; }
    public partial class Radio_station_subscribed : Table<Radio_station_subscribed> { public int Id; public long Id_radio; }
    public partial class Royalty_data : Table<Royalty_data> { public int Id; public string Name; public float Price; public int Views; }
    public partial class Savegame : Table<Savegame> { public int Arrow_times; public int Cards_awarded; public float Current_date; public int Db_version; public int House; public int Id; public int Id_archienemigo; public int Last_month; public int Last_week; public float Money; public string Name; public string Random_hash; public string Save_date; public int Study_hours; public int Study_times; public string Tutorial; public int Unpayed; public float Work_hours; }
    public partial class Situation_card : Table<Situation_card> { public int Channel; public int Channel_type_filter; public long Id; public long Min_user_level; public int Section; public long Skill1_improve; public string Skill1_operation; public long Skill1_value; public long Skill2_improve; public string Skill2_operation; public long Skill2_value; public long Skill3_improve; public string Skill3_operation; public long Skill3_value; public long Video_type; }
    public partial class Situation_card_discovery : Table<Situation_card_discovery> { public long Id; }
    public partial class Social_network : Table<Social_network> { public long Company_id; public float Date; public long Id; public int Id_savegame; public string Message; public string Photo_id; public int Type; public long Weight; public int Youtuber_id; }
    public partial class Social_network_friend : Table<Social_network_friend> { public long Id; public int Id_savegame; public int Youtuber_id; }
    public partial class Socialmedia_publication_data : Table<Socialmedia_publication_data> { public long Id; public string Keys; public long Max_tweet; public long Num_keys; public long Weight_outstanding; public string Type; }
    public partial class Socialmedia_publish_data : Table<Socialmedia_publish_data> { public long Id; public string Event; public string Keys; public int Level; public long Motivation; public int Special; public string Channel_type; }
    public partial class Story : Table<Story> { public int Complete; public float Creation_date; public float Experience; public float Finish_date; public long Id; public long Id_channel; public long Id_colaborator; public long Id_savegame; public long Min_subs; public long Min_views; public long Network; public long Param2; public int Started; public long Type; public long Id_youtuber; public long Param1; public long Param3; public long Money; }
    public partial class Story_data : Table<Story_data> { public int Can_repeat; public long Condition1_min_val; public float Duration; public long Id; public string Name; public int Param1; public int Param2; public int Param3; }
    public partial class Talent_tree : Table<Talent_tree> { public long Id; public int Id_talenttree; public string Literal; public long Num_ranks; public long Rank_initial; public long Req_level; public string Req_talents; public int Type; }
    public partial class Talent_tree_owned : Table<Talent_tree_owned> { public long Id; public int Id_savegame; public int Id_talent; public int Rank; }
    public partial class Technology_item : Table<Technology_item> { public int Channel_type; public long Id; public string Image_path; public long Level; public long Model; public int Model_level; public long Num_house; public float Price; public long Reward_audio; public long Reward_edition; public long Reward_effects; public long Reward_interpret; public long Reward_rendering; public long Reward_script; public long Special_feature_1; public long Special_feature_2; }
    public partial class Technology_owned : Table<Technology_owned> { public long Active; public int Day_bought; public int Has_mom; public long Health; public long Id; public int Id_group; public int Id_savegame; public long Id_technology; public long Last_config_selected; public long Purchasestate; public float Remaining_lifetime; }
    public partial class Tickets_price_followers : Table<Tickets_price_followers> { public long Id; public long Minimum_followers; public float Price; }
    public partial class Video : Table<Video> { public float Absolute_score; public int Audio_effects; public int Automatic; public float Bufmodificator; public int Cam_resolution; public long Channel_type; public int Colab_interest; public long Copyright; public long Croma; public long Dislikes; public long Energy_points; public long Extra_id; public long Extra_id2; public long Id; public int Id_channel; public int Id_group_pc; public int Id_interviewed; public int Id_savegame; public long Id_youtuber; public float Interest; public long Last_subscribers_views; public long Last_total_views; public float Like_ratio; public float Like_ratio_external_factor; public long Likes; public int Mic_filter; public int Mic_recording; public float Money; public float Money_crowdfunding; public int Money_spent; public int Num_clips; public int Num_likes_comments; public float Percent_score; public string Progress_values; public float Promo_factor; public int Publish_asap; public float Publish_date; public float Published_time; public float Puntos_puzzle_edicion; public long Render_points; public float Render_time; public float Rendered_time; public int Reply_comments; public long Scene; public float Score_acting; public float Score_audio; public float Score_edition; public float Score_script; public float Score_video; public float Start_phase_time; public long Starting_trending_1; public long Starting_trending_2; public long Status; public int Strike; public int Strike_fixed; public long Subscribers; public float Subscribers_views; public float Target_adequation; public float Target_age; public float Target_knowledge_entertainment; public float Target_serious_humour; public float Target_sex; public string Title; public float Total_score_contents; public float Total_score_edition; public float Total_score_quality; public float Trending_video_type; public float Upload_time; public float Uploaded_time; public float Video_age; public int Video_effects; public long Video_type; public long Views; public string Views_graf; public long Views_organic; public long Views_subcribers; public float Virality; public long Extra_id3; public long Collaborator_extra; }
    public partial class Video_adecuantion_hint : Table<Video_adecuantion_hint> { public long Hint_type; public int Id; public long Id_channel; public long Info; public long Item_type; }
    public partial class Video_comment : Table<Video_comment> { public long Id; public string Comment; public string Extra_info; public int Id_savegame; public long Id_user; public long Id_video; public int Is_interest; public int Karma; public string Param1; public string Param2; public string Param3; }
    public partial class Video_editor_effects : Table<Video_editor_effects> { public long Id; public string Name; public long Render_points; public int Skill; public int Software_version; public long Improvement; }
    public partial class Video_instrument_tactic : Table<Video_instrument_tactic> { public long Id; public int Id_instrument_family; public int Recording_order; public int Tecnica_num; }
    public partial class Video_type : Table<Video_type> { public long Acting; public long Audio; public long Best_sound_set; public long Channel_type; public long Id; public long Max_videos_per_item; public string Name; public long Script; public long Video; }
    public partial class Youtuber : Table<Youtuber> { public float Acting; public long Cooking; public float Cooking_exp; public float Editing; public float Effects; public float Energy; public long Fashion; public float Fashion_exp; public long Gaming; public float Gaming_exp; public float Hunger; public long Id; public int Id_savegame; public int Is_professional; public long Last_ranking_calculed; public long Life; public float Life_exp; public float Main_exp; public long Main_level; public float Motivation; public long Music; public float Music_exp; public string Name; public int Perk; public int Player_controlled; public float Scripting; public int Sex; public float Social_life; public float Sound; public int Talent_points; public int Voice_type; }
    public partial class Youtuber_skill : Table<Youtuber_skill> { public int Id; public float Skill_amount; public float Skill_cap; public int Skill_type; public long Id_youtuber; }

    public partial class Action_cards : Rows<Action_card> { }
    public partial class Action_card_owneds : Rows<Action_card_owned> { }
    public partial class Adecuation_instrument_genres : Rows<Adecuation_instrument_genre> { }
    public partial class Agendas : Rows<Agenda> { }
    public partial class Avatar_pieces : Rows<Avatar_piece> { public Avatar_pieces() { } public Avatar_pieces(int capacity) : base(capacity) { } }
    public partial class Castigs : Rows<Castig> { }
    public partial class Channels : Rows<Channel> { }
    public partial class Channel_statss : Rows<Channel_stats> { }
    public partial class Cloth_items : Rows<Cloth_item> { }
    public partial class Cloth_owneds : Rows<Cloth_owned> { }
    public partial class Cocina_desafio_datas : Rows<Cocina_desafio_data> { }
    public partial class Cocina_ingrediente_adecuacions : Rows<Cocina_ingrediente_adecuacion> { }
    public partial class Cocina_ingrediente_datas : Rows<Cocina_ingrediente_data> { }
    public partial class Cocina_ingrediente_gastronomia_adecuacions : Rows<Cocina_ingrediente_gastronomia_adecuacion> { }
    public partial class Cocina_ingrediente_owneds : Rows<Cocina_ingrediente_owned> { }
    public partial class Cocina_ingrediente_tiendas : Rows<Cocina_ingrediente_tienda> { }
    public partial class Cocina_minijuego_tema_alimentos : Rows<Cocina_minijuego_tema_alimento> { }
    public partial class Cocina_recetas : Rows<Cocina_receta> { }
    public partial class Cocina_receta_defaults : Rows<Cocina_receta_default> { }
    public partial class Cocina_receta_especials : Rows<Cocina_receta_especial> { }
    public partial class Cocina_receta_owneds : Rows<Cocina_receta_owned> { }
    public partial class Cocina_receta_resultado_adecuacions : Rows<Cocina_receta_resultado_adecuacion> { }
    public partial class Cocina_utensilio_datas : Rows<Cocina_utensilio_data> { }
    public partial class Cocina_utensilio_gastronomia_adecuacions : Rows<Cocina_utensilio_gastronomia_adecuacion> { }
    public partial class Cocina_utensilio_owneds : Rows<Cocina_utensilio_owned> { }
    public partial class Cocina_utensilio_skills : Rows<Cocina_utensilio_skill> { }
    public partial class Companys : Rows<Company> { }
    public partial class Company_datas : Rows<Company_data> { }
    public partial class Concert_datas : Rows<Concert_data> { }
    public partial class Courses : Rows<Course> { }
    public partial class Course_states : Rows<Course_state> { }
    public partial class Decoration_items : Rows<Decoration_item> { }
    public partial class Decoration_owneds : Rows<Decoration_owned> { }
    public partial class Delivery_datas : Rows<Delivery_data> { }
    public partial class Events : Rows<Event> { }
    public partial class Event_datas : Rows<Event_data> { }
    public partial class Exams : Rows<Exam> { }
    public partial class Food_datas : Rows<Food_data> { }
    public partial class Food_owneds : Rows<Food_owned> { }
    public partial class Friend_datas : Rows<Friend_data> { }
    public partial class Gaming_games : Rows<Gaming_game> { }
    public partial class Gaming_game_defaults : Rows<Gaming_game_default> { }
    public partial class Gaming_game_owneds : Rows<Gaming_game_owned> { }
    public partial class Gaming_genres : Rows<Gaming_genre> { }
    public partial class Gaming_name_generations : Rows<Gaming_name_generation> { }
    public partial class Gaming_platforms : Rows<Gaming_platform> { }
    public partial class Gaming_platforms_owneds : Rows<Gaming_platforms_owned> { }
    public partial class Instrument_datas : Rows<Instrument_data> { }
    public partial class Instrument_owneds : Rows<Instrument_owned> { }
    public partial class Life_objectives : Rows<Life_objective> { }
    public partial class Life_objective_counts : Rows<Life_objective_count> { }
    public partial class Mini_historias : Rows<Mini_historia> { }
    public partial class Mini_historia_responses : Rows<Mini_historia_response> { }
    public partial class Missions : Rows<Mission> { }
    public partial class Mission_datas : Rows<Mission_data> { }
    public partial class Moral_system_actions_datas : Rows<Moral_system_actions_data> { }
    public partial class Moral_system_datas : Rows<Moral_system_data> { }
    public partial class Music_songs : Rows<Music_song> { }
    public partial class Music_song_artists : Rows<Music_song_artist> { }
    public partial class Music_song_defaults : Rows<Music_song_default> { }
    public partial class Music_song_owneds : Rows<Music_song_owned> { }
    public partial class Music_song_price_datas : Rows<Music_song_price_data> { }
    public partial class Narrativa_pasoss : Rows<Narrativa_pasos> { }
    public partial class Networks : Rows<Network> { }
    public partial class Network_users : Rows<Network_user> { }
    public partial class Npc_cross_actionss : Rows<Npc_cross_actions> { }
    public partial class Npc_proactive_actionss : Rows<Npc_proactive_actions> { }
    public partial class Npc_response_actions : Rows<Npc_response_action> { }
    public partial class Player_datas : Rows<Player_data> { }
    public partial class Post_tutorial_states : Rows<Post_tutorial_state> { }
    public partial class Radio_station_datas : Rows<Radio_station_data> { }
    public partial class Radio_station_songs : Rows<Radio_station_song> { }
    public partial class Radio_station_subscribeds : Rows<Radio_station_subscribed> { }
    public partial class Royalty_datas : Rows<Royalty_data> { }
    public partial class Savegames : Rows<Savegame> { }
    public partial class Situation_cards : Rows<Situation_card> { }
    public partial class Situation_card_discoverys : Rows<Situation_card_discovery> { }
    public partial class Social_networks : Rows<Social_network> { }
    public partial class Social_network_friends : Rows<Social_network_friend> { }
    public partial class Socialmedia_publication_datas : Rows<Socialmedia_publication_data> { }
    public partial class Socialmedia_publish_datas : Rows<Socialmedia_publish_data> { }
    public partial class Storys : Rows<Story> { }
    public partial class Story_datas : Rows<Story_data> { }
    public partial class Talent_trees : Rows<Talent_tree> { }
    public partial class Talent_tree_owneds : Rows<Talent_tree_owned> { }
    public partial class Technology_items : Rows<Technology_item> { }
    public partial class Technology_owneds : Rows<Technology_owned> { }
    public partial class Tickets_price_followerss : Rows<Tickets_price_followers> { }
    public partial class Videos : Rows<Video> { }
    public partial class Video_adecuantion_hints : Rows<Video_adecuantion_hint> { }
    public partial class Video_comments : Rows<Video_comment> { }
    public partial class Video_editor_effectss : Rows<Video_editor_effects> { }
    public partial class Video_instrument_tactics : Rows<Video_instrument_tactic> { }
    public partial class Video_types : Rows<Video_type> { }
    public partial class Youtubers : Rows<Youtuber> { public Youtubers() { } public Youtubers(int capacity) : base(capacity) { } }
    public partial class Youtuber_skills : Rows<Youtuber_skill> { }
}
