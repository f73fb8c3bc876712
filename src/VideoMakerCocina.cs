/*
 * Holds a cooking video's link to one recipe and up to two utensils, and from those links works
 * out its interest score, its starting trending values, its audience comments, its company
 * actions, its talent modifiers and its skill gains. The constructor writes the recipe and utensil
 * ids into data.Extra_id, Extra_id2 and Extra_id3, and LoadSpecific rebuilds the objects from
 * those ids. getInterestSpecific branches on the video type and counts earlier videos on the same
 * recipe through ChannelDAO, saving a comment through videoComments for each outcome.
 * loadBaseTrending fills Starting_trending_1 and Starting_trending_2, which
 * generateTrendingComments later compares against fixed thresholds. The static
 * getVideoComboAdequation repeats the same prerequisite rules for the current channel as a -1, 0
 * or 1 result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class VideoMakerCocina : VideoMaker
{
	/// <summary>
	/// Recipe the video is about. When it is null, Extra_id is stored as 0, and LoadSpecific then
	/// leaves the field unset.
	/// </summary>
	public DAO.Cocina_receta receta;
	/// <summary>
	/// The utensil ids are persisted as Extra_id2 and Extra_id3. The RepasandoTecnica paths read
	/// only utensilio1, and Extra_id2 is the key for matching earlier videos on the same technique.
	/// </summary>
	public DAO.Cocina_utensilio_data utensilio1;
	public DAO.Cocina_utensilio_data utensilio2;

	private int tacticNum;

	/// <summary>
	/// ConsejoCulinario scoring starts at 70 when the recipe has no Receta video, and at a literal
	/// 100 when it has one. It then loses 10 per earlier tip on the recipe, so two earlier tips
	/// give 50 or 80.
	/// </summary>
	private const int CONSEJO_CULINARIO_INT_BASE = 70;
	private const int CONSEJO_CULINARIO_MAX_VIDS_PENAL = 60;
	private const int CONSEJO_CULINARIO_REPEAT_PENAL = 10;
	private const int CONSEJO_CULINARIO_BONUS = 30;

	/// <summary>
	/// Receta scoring is 80 minus 20 for every earlier video of any type on the recipe, floored at
	/// 0. Two videos give 40, and four or more give 0.
	/// </summary>
	private const int EXPLICAR_RECETA_INT_BASE = 80;
	private const int EXPLICAR_RECETA_MAX_VIDS_PENAL = 80;
	private const int EXPLICAR_RECETA_VIDEOS_PENAL = 20;

	/// <summary>
	/// Kyaraben scoring is 60+40=100 when a tip, a speed cook and a recipe video all exist for the
	/// recipe. Otherwise it is 60 minus 20 per missing type, so one missing type gives 40.
	/// </summary>
	private const int KYARABEN_INT_BASE = 60;
	private const int KYARABEN_MAX_VIDS_PENAL = 60;
	private const int KYARABEN_BONUS = 40;
	private const int KYARABEN_VIDEOS_PENAL = 20;

	private const int SPEED_COOK_INT_BASE = 30;
	private const int SPEED_COOK_MAX_VIDS_PENAL = 30;
	private const int SPEED_COOK_BONUS = 60;
	private const int SPEED_COOK_VIDEOS_PENAL = 25;

	/// <summary>
	/// Menu scoring is 60+40 with at least two tips and one recipe video. Otherwise it is 60 minus
	/// 20 for each of those three required videos still missing.
	/// </summary>
	private const int MENU_INT_BASE = 60;
	private const int MENU_MAX_VIDS_PENAL = 60;
	private const int MENU_BONUS = 40;
	private const int MENU_VIDEOS_PENAL = 20;

	/// <summary>
	/// CocinandoCon scoring is this base plus one entry of COCINANDO_CON_RANK_BONUS, chosen by the
	/// ranking difference with the collaborator.
	/// </summary>
	private const int COCINANDO_CON_INT_BASE = 30;
	private const int COCINANDO_CON_MAX_VIDS_PENAL = 50;
	private const int COCINANDO_CON_RANK_MULT = 1;
	/// <summary>
	/// Bucket i is the first one for which the difference is below -10+2(i+1), giving thresholds
	/// -8, -6 … 12. A difference of -9 gives +0, so 30. A difference of 0 gives bucket 5, so +30
	/// and 60. A difference of 12 or more gives +90, so 120.
	/// </summary>
	int[] COCINANDO_CON_RANK_BONUS = new int[] { 0, 10, 20, 25, 30, 30, 40, 50, 60, 70, 90 };

	/// <summary>
	/// RepasandoTecnica interest is this base plus a distance bonus, plus a house bonus when the
	/// skill falls inside the house window.
	/// </summary>
	private const int REPASANDO_INT_BASE = 40;
	/// <summary>
	/// Indexed by the position k of the first same-technique video in the list from GetLastVideos.
	/// The length of this array also sets how many recent videos are fetched. A match at k=0 gives
	/// 40-30=10, at k=2 it gives 55, and no match gives 40+30=70.
	/// </summary>
	int[] REPASANDO_DIST_BONUS = new int[] { -30, 0, 15, 25, 30 };
	/// <summary>
	/// The MIN and MAX arrays form one skill window per house level and are both indexed by
	/// Engine.current_house. At house 2 the window is 16..26, so a best skill of 20 adds 5*2=10.
	/// </summary>
	int[] REPASANDO_NIVELES_CASAS_MIN = new int[] { 4, 8, 16, 24, 32, 40 };
	int[] REPASANDO_NIVELES_CASAS_MAX = new int[] { 10, 18, 26, 32, 40, 100 };
	private const int REPASANDO_BONUS_POR_CASA = 5;
	public VideoMakerCocina()
		:base()
	{
	}
	public VideoMakerCocina(VideoType vType, int id_chanel, long yt_id)
		: base(vType, id_chanel, yt_id)
	{

	}
	/// <summary>
	/// The order of steps matters here. receta must be assigned before the Extra ids are derived
	/// and before loadTarget, which reads it. videoComments is built last, over the fully filled
	/// data.
	/// </summary>
	public VideoMakerCocina(VideoType vType, int id_chanel, long yt_id, DAO.Cocina_receta _receta, DAO.Cocina_utensilio_data _utensilio1, DAO.Cocina_utensilio_data _utensilio2)
		: this(vType, id_chanel, yt_id)
	{
		channelType = ChannelDAO.ChannelType.Cocina;
		status = EState.None;
		Debug.Log("cambiando status:" + status);
		receta = _receta;
		utensilio1 = _utensilio1;
		utensilio2 = _utensilio2;
		// A null reference is stored as id 0. LoadSpecific reloads only ids above 0, so a missing
		// recipe or utensil stays null across save and load.
		data.Extra_id = receta != null ? receta.Id : 0;
		data.Extra_id2 = utensilio1 != null ? utensilio1.Id : 0;
		data.Extra_id3 = utensilio2 != null ? utensilio2.Id : 0;
		loadTarget();
		data.Id_youtuber = yt_id;
		// The youtuber is looked up from the id just stored in data, not taken directly from the
		// argument.
		youtuber = YoutuberDAO.GetYoutuber(data.Id_youtuber);
		videoComments = new VideoComments(data);
	}

	/// <summary>
	/// Nothing extra is written here. The recipe and utensil links already live in the data
	/// Extra_id fields set by the constructor.
	/// </summary>
	public override void SaveSpecific()
	{
	}

	/// <summary>
	/// Rebuilds the three references from the persisted ids. An id of 0 or less leaves the matching
	/// field as it was.
	/// </summary>
	public override void LoadSpecific()
	{
		if (data.Extra_id > 0)
		{
			receta = DAO.DAOExcel.Cocina_receta.getByid(data.Extra_id);
		}
		if (data.Extra_id2 > 0)
		{
			utensilio1 = DAO.DAOExcel.Cocina_utensilio_data.getByid(data.Extra_id2);
		}
		if (data.Extra_id3 > 0)
		{
			utensilio2 = DAO.DAOExcel.Cocina_utensilio_data.getByid(data.Extra_id3);
		}
	}

	/// <summary>
	/// Returns 1 or -1 only when ChannelDAO.existsHint confirms a hint for that id and sign;
	/// otherwise it falls through to 0. The video counts come from the current channel of
	/// ChannelDAO.getChannel(), not from an instance. RepasandoTecnica and any unlisted type always
	/// give 0.
	/// </summary>
	public static int getVideoComboAdequation(VideoType vType, long id_item)
	{
		// In every listed branch, reaching this per-item cap selects the negative hint before any
		// prerequisite is checked.
		long max = GetVideoTypeDAO(vType).Max_videos_per_item;
		int video_number = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, vType);

		if (vType == VideoType.ConsejoCulinario)
		{
			//Negativo
			if (video_number >= max)
			{
				if (ChannelDAO.existsHint(23, -1, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			else
			{
				// A tip scores positive only after at least one Receta video on the same item,
				// matching the 100-versus-70 base in getInterestSpecific.
				int num_videos = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoType.Receta);
				if (num_videos > 0)
				{
					if (ChannelDAO.existsHint(24, 1, UICommentBox.CommentHintType.Video))
					{
						return 1;
					}
				}
				else
				{
					if (ChannelDAO.existsHint(24, -1, UICommentBox.CommentHintType.Video))
					{
						return -1;
					}
				}

			}
		}
		else if (vType == VideoType.Receta)
		{
			//Negativo
			if (video_number >= max)
			{
				if (ChannelDAO.existsHint(25, -1, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			else
			{
				// This counts videos of every type on the item, so Receta is positive only for an
				// item never covered before.
				int num_videos = ChannelDAO.GetNumberVideosDonePerEntity(ChannelDAO.getChannel().Id, id_item);
				if (num_videos == 0)
				{
					if (ChannelDAO.existsHint(26, 1, UICommentBox.CommentHintType.Video))
					{
						return 1;
					}
				}
				else
				{
					if (ChannelDAO.existsHint(26, -1, UICommentBox.CommentHintType.Video))
					{
						return -1;
					}
				}
			}
		}
		else if (vType == VideoType.Kyaraben)
		{
			//Negativo
			if (video_number >= max)
			{
				if (ChannelDAO.existsHint(27, -1, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			else
			{
				int[] videos_requeridos = new int[3];
				VideoType[] videos_neccesarios = new VideoType[] { VideoType.ConsejoCulinario, VideoType.SpeedCook, VideoType.Receta };
				videos_requeridos[0] = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, videos_neccesarios[0]);
				videos_requeridos[1] = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, videos_neccesarios[1]);
				videos_requeridos[2] = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, videos_neccesarios[2]);
				// Positive only when each of the three types has at least one video, the same test
				// as the Kyaraben bonus in getInterestSpecific.
				if (videos_requeridos[0] != 0 && videos_requeridos[1] != 0 && videos_requeridos[2] != 0)
				{
					if (ChannelDAO.existsHint(28, 1, UICommentBox.CommentHintType.Video))
					{
						return 1;
					}
				}
				else
				{
					if (ChannelDAO.existsHint(28, -1, UICommentBox.CommentHintType.Video))
					{
						return -1;
					}
				}
			}
		}
		else if (vType == VideoType.SpeedCook)
		{
			//Negativo
			if (video_number >= max)
			{
				if (ChannelDAO.existsHint(29, -1, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			else
			{
				int num_videos = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoType.Receta);
				if (num_videos > 0)
				{
					if (ChannelDAO.existsHint(30, 1, UICommentBox.CommentHintType.Video))
					{
						return 1;
					}
				}
				else
				{
					if (ChannelDAO.existsHint(30, -1, UICommentBox.CommentHintType.Video))
					{
						return -1;
					}
				}

			}
		}
		else if (vType == VideoType.MenuDegustacion)
		{
			//Negativo
			if (video_number >= max)
			{
				if (ChannelDAO.existsHint(31, -1, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			else
			{
				int num_videos_culinario = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoType.ConsejoCulinario);
				int num_videos_recetas = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoType.Receta);

				if (num_videos_culinario >= 2 && num_videos_recetas >= 1)
				{
					if (ChannelDAO.existsHint(32, 1, UICommentBox.CommentHintType.Video))
					{
						return 1;
					}
				}
				else
				{
					// Both shortfalls are checked in turn, so when the first hint is absent the
					// second can still return -1.
					if (num_videos_culinario < 2 && ChannelDAO.existsHint(33, -1, UICommentBox.CommentHintType.Video))
					{
						return -1;
					}

					if (num_videos_recetas < 1 && ChannelDAO.existsHint(34, -1, UICommentBox.CommentHintType.Video))
					{
						return -1;
					}
				}
			}
		}
		else if (vType == VideoType.CocinandoCon)
		{
			//Negativo
			if (video_number >= max)
			{
				if (ChannelDAO.existsHint(35, -1, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
		}
		// Reached when no rule applied or when the hint for the chosen case does not exist.
		return 0;
	}

	/// <summary>
	/// Each branch also saves audience comments as a side effect, so calling it twice for the same
	/// video adds comments twice. The RepasandoTecnica branch returns early and skips the final
	/// floor at 0. Any type not handled is logged as an error and gets 50.
	/// </summary>
	public override float getInterestSpecific()
	{
		Debug.Log("getInterestSpecific => " + vTypeDAO.Name);
		float interest = 0;

		if (vTypeDAO.Id == (int)VideoType.RepasandoTecnica)
		{
			//repasando tecnicas.. la idea es que si se hace una tecnica igual seguida no varia el interes, pero si se espacia tiene mayor bonus. El limite se testea a ver.
			List<DAO.Video> last_videos = ChannelDAO.GetLastVideos(data.Id_channel, REPASANDO_DIST_BONUS.Length);
			int occurrence_num = 0;
			// This default holds when no recent video repeats the technique, because the loop
			// below only overwrites it on a match.
			interest = REPASANDO_INT_BASE + REPASANDO_DIST_BONUS[REPASANDO_DIST_BONUS.Length - 1];
			for (int k = 0; k < last_videos.Count; k++)
			{
				// A match needs the same video type and the same utensilio1 id. The break keeps
				// only the nearest match.
				if (last_videos[k].Video_type == (int)VideoType.RepasandoTecnica && last_videos[k].Extra_id2 == data.Extra_id2)
				{
					interest = REPASANDO_INT_BASE + REPASANDO_DIST_BONUS[k];
					break;
				}
				else
				{
					// This counts the videos before the first match. With no match it equals the
					// number of videos returned, at most five.
					occurrence_num++;
				}
			}
			//comentario en novedades
			string comment = VideoMaker.GetVideoTypeName(VideoType.RepasandoTecnica);
			string skill_name = string.Empty;
			// The skill name comes from the first entry, which belongs to utensilio1 whenever that
			// utensil is set.
			List<DAO.Cocina_utensilio_skill> list_skills = getUtensilioSkillsFromVideo();
			if (list_skills.Count > 0 && list_skills[0] != null)
			{
				skill_name = UtensilioDAO.GetSkillName(list_skills[0].Id_skill);
			}
			// The comment depends only on the spacing: fewer than 2 videos in between is bad, 2 or
			// 3 is good, and 4 or more is a good comment that names the skill.
			if (occurrence_num < 2)
			{
				videoComments.saveComment("cook_comment_video_bad_tool_0", 1, 1, comment, string.Empty, string.Empty, -1, -1, VideoComments.CommentExtraInfoType.None);
			}
			else if (occurrence_num < 4)
			{
				videoComments.saveComment("cook_comment_video_good_tool_0", 1, 1, string.Empty, string.Empty, string.Empty, +1, -1, VideoComments.CommentExtraInfoType.None);
			}
			else
			{
				videoComments.saveComment("cook_comment_video_good_tool_0", 2, 2, comment, string.Empty, skill_name, +1, -1, VideoComments.CommentExtraInfoType.None);
			}
			// The current house selects both window bounds, so it must stay within the six entries
			// of those arrays.
			int house_level = Engine.Get().current_house;
			//bonus por skills
			float skill = UtensilioDAO.getBestYoutuberSkillFromUtensilio(utensilio1.Id);
			// Only a skill inside the window changes the interest. Below or above the window, only
			// a different negative comment is saved.
			if (skill >= REPASANDO_NIVELES_CASAS_MIN[house_level] && skill <= REPASANDO_NIVELES_CASAS_MAX[house_level])
			{
				interest += REPASANDO_BONUS_POR_CASA * house_level;
				videoComments.saveComment("cook_comment_video_good_tool_0", 3, 3, string.Empty, string.Empty, skill_name, +1, -1, VideoComments.CommentExtraInfoType.None);
			}
			else if (skill < REPASANDO_NIVELES_CASAS_MIN[house_level])
			{
				videoComments.saveComment("cook_comment_video_bad_tool_0", 2, 2, string.Empty, string.Empty, skill_name, -1, -1, VideoComments.CommentExtraInfoType.None);
			}
			else
			{
				videoComments.saveComment("cook_comment_video_bad_tool_0", 3, 3, string.Empty, string.Empty, skill_name, -1, -1, VideoComments.CommentExtraInfoType.None);
			}
			return interest;
		}

		// por lo demás todo son videos sobre recetas
		long video_max = vTypeDAO.Max_videos_per_item;
		// Every branch from here on dereferences receta, so these types need a recipe. nvideos
		// counts videos of this same type on this recipe.
		int nvideos = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)receta.Id, videoType);

		if(vTypeDAO.Id == (int)VideoType.ConsejoCulinario) // Consejo Culinario
		{
			if (nvideos >= video_max)
			{
				// At the cap, the tip gets a fixed low 10 instead of the formula.
				interest = 10;
				videoComments.saveComment("cook_comment_video_toomuch_tips_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationConsejoCulinarioNum);
			}
			
			else
			{
				//compruebo si se ha grabado algun video de receta antes sobre esta receta.
				int video_rela_num = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)receta.Id, VideoType.Receta);
				if (video_rela_num > 0)
				{
					interest = 100 - (nvideos * CONSEJO_CULINARIO_REPEAT_PENAL);
					videoComments.saveComment("cook_comment_video_good_tips_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, +1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationConsejoCulinarioNumRecetas);
				}
				else
				{
					interest = CONSEJO_CULINARIO_INT_BASE - (nvideos * CONSEJO_CULINARIO_REPEAT_PENAL);
					videoComments.saveComment("cook_comment_video_bad_tips_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationConsejoCulinarioNumRecetas);
				}
			}
		}

		// Videos sobre la gastronomia de una receta
		else if (vTypeDAO.Id == (int)VideoType.Receta) // Resumen de Recetas
		{
			if (nvideos >= video_max)
			{
				// At the cap the score is 0, and the comment receives the cap value as text.
				videoComments.saveComment("cook_comment_video_toomuch_recipe_0", 1, 3, video_max.ToString(), LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationRecetaNum);
				interest = 0;
			}
			else
			{
				int num_videos = ChannelDAO.GetNumberVideosDonePerEntity(data.Id_channel, (int)receta.Id);
				// Mathf.Max keeps the result at 0 or above once four earlier videos are reached.
				interest = Mathf.Max(EXPLICAR_RECETA_INT_BASE - (num_videos * EXPLICAR_RECETA_VIDEOS_PENAL), 0);
				if (num_videos == 0)
				{
					videoComments.saveComment("cook_comment_video_good_recipe_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, +1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationRecetaNumVideos);
				}
				else
				{
					videoComments.saveComment("cook_comment_video_bad_recipe_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationRecetaNumVideos);
				}
			}
		}

		else if (vTypeDAO.Id == (int)VideoType.Kyaraben) // Kyaraben
		{
			if (nvideos >= video_max)
			{
				videoComments.saveComment("cook_comment_video_toomuch_kyaraben_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationKyarabenNum);
				interest = 0;
			}
			else
			{
				//bonus para kyaraben si previamente se ha grabado un tip y un speedcook sobre la misma receta
				int[] videos_requeridos = new int[3];
				VideoType[] videos_neccesarios = new VideoType[]{VideoType.ConsejoCulinario, VideoType.SpeedCook, VideoType.Receta};
				videos_requeridos[0] = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)receta.Id, videos_neccesarios[0]);
				videos_requeridos[1] = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)receta.Id, videos_neccesarios[1]);
				videos_requeridos[2] = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)receta.Id, videos_neccesarios[2]);
				// All three earlier types must be present to get the bonus.
				if (videos_requeridos[0] != 0 && videos_requeridos[1] != 0 && videos_requeridos[2] != 0)
				{
					interest = KYARABEN_INT_BASE + KYARABEN_BONUS;
					videoComments.saveComment("cook_comment_video_good_kyaraben_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, +1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationKyarabenNumVideos);
				}
				else
				{
					interest = KYARABEN_INT_BASE;
					// Each missing type saves its own comment and subtracts its own 20.
					for (int i = 0; i < videos_requeridos.Length; i++)
					{
						if (videos_requeridos[i] == 0)
						{
							videoComments.saveComment("cook_comment_video_bad_kyaraben_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, LocaleManager.getLiteral(GetVideoTypeName(videos_neccesarios[i])), -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationKyarabenNumVideos);
							interest -= KYARABEN_VIDEOS_PENAL;
						}
					}

				}
			}
		}

		else if (vTypeDAO.Id == (int)VideoType.SpeedCook) // Speed Cook
		{
			if (nvideos >= video_max)
			{
				videoComments.saveComment("cook_comment_video_toomuch_speedcook_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationSpeedCookNum);
				interest = 0;
			}
			else
			{
				//bonus para speed cook si previamente se ha grabado un repaso de recetas de la misma receta
				int num_videos = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)receta.Id, VideoType.Receta);
				if (num_videos > 0)
				{
					videoComments.saveComment("cook_comment_video_good_speedcook_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, +1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationSpeedCookNumVideos);
					// Below the cap, earlier speed cooks do not lower the score. It is 90 with a
					// prior Receta video and 5 without.
					interest = 90;
				}
				else
				{
					videoComments.saveComment("cook_comment_video_bad_speedcook_0", 1, 3, string.Empty, string.Empty, LocaleManager.getLiteral(GetVideoTypeName( VideoType.Receta)), -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationSpeedCookNumVideos);
					interest = 5;
				}
			}
		}

		else if (vTypeDAO.Id == (int)VideoType.MenuDegustacion) // Menu
		{
			if (nvideos >= video_max)
			{
				videoComments.saveComment("cook_comment_video_toomuch_menu_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationMenuDegustacionNum);
				interest = 0;
			}
			else
			{
				int num_videos_culinario = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)receta.Id, VideoType.ConsejoCulinario);
				int num_videos_recetas = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)receta.Id, VideoType.Receta);

				interest = MENU_INT_BASE;

				if (num_videos_culinario >= 2 && num_videos_recetas >= 1)
				{
					interest += MENU_BONUS;
					string type_name = LocaleManager.getLiteral(GetVideoTypeName(VideoType.ConsejoCulinario));
					// The recipe id's parity chooses which prerequisite type the good comment
					// mentions: an even id names Receta and an odd id names ConsejoCulinario.
					if (receta.Id % 2 == 0)
					{
						type_name = LocaleManager.getLiteral(GetVideoTypeName(VideoType.Receta));
					}
					videoComments.saveComment("cook_comment_video_good_menu_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, type_name, +1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationMenuDegustacionNumVideos);
				}
				else
				{
					//mostramos los comentarios de cuales faltan
					if (num_videos_culinario < 2)
					{
						videoComments.saveComment("cook_comment_video_bad_menu_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, LocaleManager.getLiteral(GetVideoTypeName(VideoType.ConsejoCulinario)), -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationMenuDegustacionNumCulinarios);
					}
					if (num_videos_recetas < 1)
					{
						videoComments.saveComment("cook_comment_video_bad_menu_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, LocaleManager.getLiteral(GetVideoTypeName(VideoType.Receta)), -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationMenuDegustacionNumRecetas);
					}
					// modificamos el bonus
					int num_videos_met = Mathf.Min(num_videos_culinario, 2) + Mathf.Min(num_videos_recetas, 1);
					interest -= MENU_VIDEOS_PENAL * (3 - num_videos_met);
				}
			}
		}

		// especificos de cada tipo
		else if (vTypeDAO.Id == (int)VideoType.CocinandoCon) // Cocinando Con
		{
			if (nvideos >= video_max)
			{
				videoComments.saveComment("cook_comment_video_toomuch_cookwith_0", 1, 1, video_max.ToString(), receta.Name, string.Empty, -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationCocinandoConNum);
				// This becomes 0 at the final floor below.
				interest = -20;
			}
			else
			{
				// The collaborator is read from the in-progress video that Engine registers under
				// this data id, not from this instance.
				VideoMaker video = Engine.Get().GetVideoInProgressByID(data.Id);
				// With no collaborator, the difference becomes the player's rank minus 99.
				int enemy_rank = 99;
				if (video != null && video.collaborator != null)
				{
					//el youtuber seria el collaborator
					enemy_rank = YoutuberDAO.GetRanking(YoutuberDAO.GetYoutuber(video.collaborator.GetID()));
				}
				int my_rank = YoutuberDAO.GetRanking(YoutuberDAO.GetYoutuber(Engine.Get().youtuber.GetID()));
				int diff_ranking = my_rank - enemy_rank;
				int salto = -10;
				interest = COCINANDO_CON_INT_BASE;
				// The first matching bucket wins. If none matches, the else branch has already set
				// the top bonus.
				for (int i = 0; i < COCINANDO_CON_RANK_BONUS.Length; i++)
				{
					if (diff_ranking < salto + 2 * (i + 1))
					{
						interest = COCINANDO_CON_INT_BASE + COCINANDO_CON_RANK_BONUS[i];
						break;
					}
					else
					{
						interest = COCINANDO_CON_INT_BASE + COCINANDO_CON_RANK_BONUS[COCINANDO_CON_RANK_BONUS.Length - 1];
					}
				}

				// The comment tiers are a difference of -10 or less, -9 to 2, and above 2. They do
				// not line up with the bonus buckets above.
				if (diff_ranking <= salto)
				{
					videoComments.saveComment("cook_comment_video_bad_cookwith_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, (video != null && video.collaborator != null) ? YoutuberDAO.GetYoutuber(video.collaborator.GetID()).Name : string.Empty, -1, -1, VideoComments.CommentExtraInfoType.None);
				}
				else if (diff_ranking <= 2)
				{
					videoComments.saveComment("cook_comment_video_neutral_cookwith_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, (video != null && video.collaborator != null) ? YoutuberDAO.GetYoutuber(video.collaborator.GetID()).Name : string.Empty, +1, -1, VideoComments.CommentExtraInfoType.None);
				}
				else
				{
					videoComments.saveComment("cook_comment_video_good_cookwith_0", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, (video != null && video.collaborator != null) ? YoutuberDAO.GetYoutuber(video.collaborator.GetID()).Name : string.Empty, +2, -1, VideoComments.CommentExtraInfoType.None);
				}
			}
		}
		else
		{
			Debug.LogError("Calculando el Interest Especifico en canal cocina, no ha entrado en ningun tipo de Video!");
			interest = 50;
		}

		// This floor applies only to the recipe types, because RepasandoTecnica has already
		// returned.
		if (interest < 0)
		{
			interest = 0;
		}

		return interest;
	}
	public override int getChannelSpecificFilter()
	{
		return 0;
	}

	/// <summary>
	/// Gathers the company of each ingredient slot that is used and of each utensil that is
	/// present. Distinct makes every company receive exactly one RecordVideo action, so ingredients
	/// from companies 3, 3 and 5 plus a utensil from company 5 give actions for 3 and 5.
	/// </summary>
	protected override void setVideoCompanyRewards()
	{
		List<int> empresas_cocina = new List<int>();
		if (receta != null)
		{
			// An ingredient id above 0 marks a used slot, and each used slot is looked up through
			// IngredienteDAO.
			if (receta.Id_ingrediente1 > 0)
			{
				empresas_cocina.Add((int)IngredienteDAO.getById(receta.Id_ingrediente1).Id_companyia);
			}
			if (receta.Id_ingrediente2 > 0)
			{
				empresas_cocina.Add((int)IngredienteDAO.getById(receta.Id_ingrediente2).Id_companyia);
			}
			if (receta.Id_ingrediente3 > 0)
			{
				empresas_cocina.Add((int)IngredienteDAO.getById(receta.Id_ingrediente3).Id_companyia);
			}
			if (receta.Id_ingrediente4 > 0)
			{
				empresas_cocina.Add((int)IngredienteDAO.getById(receta.Id_ingrediente4).Id_companyia);
			}
		}
		if (utensilio1 != null)
		{
			empresas_cocina.Add((int)utensilio1.Id_companyia);
		}
		if (utensilio2 != null)
		{
			empresas_cocina.Add((int)utensilio2.Id_companyia);
		}

		empresas_cocina = empresas_cocina.Distinct().ToList();

		for (int i = 0; i < empresas_cocina.Count; i++)
		{
			CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RecordVideo, empresas_cocina[i] );
		}
	}

	public float getSkillIncrementInstrument()
	{
		return 0; 
	}

	/// <summary>
	/// Returns the skill bonuses of utensilio1 followed by those of utensilio2, keeping any
	/// duplicates. The order matters because getInterestSpecific names the skill at index 0.
	/// </summary>
	public List<DAO.Cocina_utensilio_skill> getUtensilioSkillsFromVideo()
	{
		List<DAO.Cocina_utensilio_skill> skills = new List<DAO.Cocina_utensilio_skill>();
		if (utensilio1 != null)
		{
			// The list returned for utensilio1 becomes the result, and utensilio2's entries are
			// appended to it.
			skills = UtensilioDAO.getUtensilioSkillsBonus(utensilio1.Id);
		}
		if (utensilio2 != null)
		{
			List<DAO.Cocina_utensilio_skill> skills2 = UtensilioDAO.getUtensilioSkillsBonus(utensilio2.Id);
			for (int i = 0; i < skills2.Count; i++)
			{
				skills.Add(skills2[i]);
			}
		}
		return skills;
	}

	/// <summary>
	/// Computes the gain for one utensil skill. Without a recipe the gastronomy adequation defaults
	/// to 3. RepasandoTecnica multiplies the gain by five, and the gain is then cut so the skill
	/// ends at the house cap: an amount of 48, a cap of 50 and a gain of 4 give 2.
	/// </summary>
	public float getUtensilioSkillIncrementFromVideo(DAO.Cocina_utensilio_skill utensilioSkill)
	{
		DAO.Youtuber_skill playerSkill = YoutuberSkillDAO.getYoutuberSkill(Engine.Get().youtuber.GetID(),(int)utensilioSkill.Id_skill);
		int adeq = 3;
		if (receta != null)
		{
			DAO.Cocina_utensilio_data utensilio = UtensilioDAO.GetUtensilio(utensilioSkill.Id_utensilio);
			adeq = UtensilioDAO.GetUtensilioGastronomiaAdecuation(utensilio, receta.Id_gastronomia);
		}

		float skill_incr = YoutuberSkillDAO.getCocinaSkillIncrement(utensilioSkill, playerSkill, adeq);
		if (data.Video_type == (int)VideoType.RepasandoTecnica)
		{
			skill_incr *= 5; //aumentamos el skill al hacerlo en repasando tecnicas
		}
		float max = YoutuberSkillDAO.getSkillHouseCap();
		if (playerSkill.Skill_amount + skill_incr > max)
		{
			skill_incr = max - playerSkill.Skill_amount;
		}
		return skill_incr;
	}

	/// <summary>
	/// Copies the four audience target values from the Gaming_genre row whose id is the recipe's
	/// gastronomy id. A failing lookup is logged, and then, as when there is no recipe, the targets
	/// keep their previous values.
	/// </summary>
	public override void loadTarget()
	{
		DAO.Gaming_genre genre = null;
		if (receta != null)
		{
			try 
			{
				genre = DAO.DAOExcel.Gaming_genre.getByid(receta.Id_gastronomia);
			}
			catch (Exception ex) 
			{
				Debug.LogError(ex.Message + " -> " + ex.StackTrace);
			}
		}
		if (genre != null)
		{
			data.Target_knowledge_entertainment = genre.Target_know_entertain;
			data.Target_serious_humour = genre.Target_serious_humor;
			data.Target_age = genre.Target_age;
			data.Target_sex = genre.Target_sex;
		}
	}

	/// <summary>
	/// Starting_trending_1 measures the recipe and Starting_trending_2 measures the tools; both are
	/// truncated to long. For RepasandoTecnica, the first is a fixed 100 and the second is the best
	/// tool skill as a percentage of the cap.
	/// </summary>
	public override void loadBaseTrending(float current_time)
	{
		float base_trending = 100;
		if (videoType != VideoType.RepasandoTecnica)
		{
			base_trending = receta.Trending_current;
			// For example, a current trending of 40 and a rating of 3 give (40+30+3*14)/2 = 56.
			base_trending += 30 + receta.Valoracion * 20 * 0.7f;
			base_trending = base_trending / 2;
		}
		data.Starting_trending_1 = (long)base_trending;

		if (videoType == VideoType.RepasandoTecnica)
		{
			float tool_skill = UtensilioDAO.getBestYoutuberSkillFromUtensilio(utensilio1.Id);
			float skill_cap = YoutuberSkillDAO.getSkillHouseCap();
			// A cap of 0 is replaced by 1 so the division below cannot divide by zero.
			if (skill_cap == 0)
			{
				skill_cap = 1;
			}
			// Best skill as a percentage of the cap, clamped to 0..100 as for the other video
			// types.
			tool_skill = Mathf.Clamp((tool_skill / skill_cap) * 100, 0, 100);
			data.Starting_trending_2 = (long)tool_skill;
		}
		// trending del utensilio
		else
		{
			// The mean adequation of both utensils times 20, so a mean of 5 maps to 100.
			// Adequations of 4 and 2 give 60.
			float gas_adec = (UtensilioDAO.GetUtensilioGastronomiaAdecuation(utensilio1, receta.Id_gastronomia) + UtensilioDAO.GetUtensilioGastronomiaAdecuation(utensilio2, receta.Id_gastronomia)) / 2f * 20;
			float skill_cap = YoutuberSkillDAO.getSkillHouseCap();
			if (skill_cap == 0)
			{
				skill_cap = 1;
			}
			float skill_tool1 = UtensilioDAO.getBestYoutuberSkillFromUtensilio(utensilio1.Id);
			skill_tool1 = ((skill_tool1 / skill_cap) * 100);
			skill_tool1 = Mathf.Clamp(skill_tool1, 0, 100);
			float skill_tool2 = UtensilioDAO.getBestYoutuberSkillFromUtensilio(utensilio2.Id);
			skill_tool2 = ((skill_tool2 / skill_cap) * 100);
			skill_tool2 = Mathf.Clamp(skill_tool2, 0, 100);
			float res_skill = (skill_tool1 + skill_tool2) / 2;
			// An equal blend of adequation and skill. An adequation value of 60 with skills of 50%
			// and 70% gives 0.5*60 + 0.5*60 = 60.
			data.Starting_trending_2 = (long)(gas_adec * 0.5f + res_skill * 0.5f);
		}
	}

	public override float loadSpecificTrending(float current_date)
	{
		return 50;
	}

	/// <summary>
	/// With GuruCocina unlocked on a cooking type, the result is 1 plus 5% for each tip video on
	/// the recipe, capped at 20%. Three tips give 1.15, and four or more give 1.2. In every other
	/// case it returns 1.
	/// </summary>
	public override float GetModifyPercentTalent()
	{
		if (receta != null)
		{
			//compruebo si es guru de la cocina
			if (vTypeDAO.Channel_type == (int)ChannelDAO.ChannelType.Cocina && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.GuruCocina))
			{
				int tip_videos = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)receta.Id, VideoMaker.VideoType.ConsejoCulinario);
				int com_bonus = Mathf.Min(tip_videos * 5, 20);
				return ((com_bonus + 100)/100f);
			}
		}
		return 1;
	}

	public override void RetroAlimentarTrending ()
	{
		if (receta != null) //en cocina solo sube un poco no baja, pues se trata de un valor visual de inicio y va creciendo en posts con el tiempo
		{
			// The recipe is fetched again so the increment is applied to the fresh row, and the
			// field is replaced by that row, or by null if none is found.
			receta = CocinaLibraryDAO.GetRecetaForID(receta.Id);
			if (receta != null)
			{
				// Each million views adds one point, so 2,500,000 views add 2.5, kept within
				// 0..100. Trending_date_change receives the same increment without the clamp.
				float new_trending = data.Views / 1000000f;
				receta.Trending_current += new_trending;
				receta.Trending_current = Mathf.Clamp(receta.Trending_current, 0f, 100f);
				receta.Trending_date_change += new_trending;
				receta.Save();
			}
		}
	}

	public override float CalculeTalentLikeModifier ()
	{
		float modifier = 1;
		return modifier;
	}

	public override void generateGoodInterestComment()
	{
		// Skipped when there is no recipe or when the type id is 23.
		if (receta != null && vTypeDAO.Id != 23)
		{
			videoComments.saveComment("cook_comment_video_good_interest_0", 1, 8, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, +1, -1, VideoComments.CommentExtraInfoType.None);
		}
	}

	public override void generateBadInterestComment()
	{
		if (receta != null && vTypeDAO.Id != 23)
		{
			videoComments.saveComment("cook_comment_video_bad_interest_0", 1, 8, LocaleManager.getLiteral(GetVideoTypeName(videoType)), receta.Name, string.Empty, -1, -1, VideoComments.CommentExtraInfoType.None);
		}
	}

	public override void generateTooMuchVideosComment()
	{

	}

	/// <summary>
	/// Reads the values that loadBaseTrending stored, so it must run after that method. The tool
	/// comment fires above 90, or below 50 only once the channel has at least five videos. The
	/// recipe comment fires above 75 or below 25, and values in between produce no comment.
	/// </summary>
	public override void generateTrendingComments()
	{
		if (data.Starting_trending_2 > 90)
		{
			videoComments.saveComment("cook_comment_video_trending_tool_0", 1, 1, string.Empty, UtensilioDAO.GetUtensilioName(utensilio1.Id), string.Empty, 1, 0, VideoComments.CommentExtraInfoType.None);
		}
		else if(data.Starting_trending_2 < 50 && VideoMaker.GetVideosDone((int)Engine.GetChannelType(), -1).Count >= 5)
		{
			videoComments.saveComment("cook_comment_video_not_trending_tool_0", 1, 1, string.Empty, UtensilioDAO.GetUtensilioName(utensilio1.Id), string.Empty, -1, 0, VideoComments.CommentExtraInfoType.None);
		}

		if (data.Starting_trending_1 > 75)
		{
			videoComments.saveComment("cook_comment_video_trending_recipe_0", 1, 1, UtensilioDAO.GetUtensilioName(utensilio1.Id), string.Empty, string.Empty, 1, 0, VideoComments.CommentExtraInfoType.None);
		}
		else if(data.Starting_trending_1 < 25)
		{
			videoComments.saveComment("cook_comment_video_not_trending_recipe_0", 1, 1, UtensilioDAO.GetUtensilioName(utensilio1.Id), string.Empty, string.Empty, -1, 0, VideoComments.CommentExtraInfoType.None);
		}
	}

	/// <summary>
	/// For each utensil, an adequation below 2 is bad, 2 or 3 is neutral, and 4 or more is good.
	/// The neutral comment still carries a -1. RepasandoTecnica skips both checks.
	/// </summary>
	public override void generateSpecificComments()
	{
		if (videoType != VideoType.RepasandoTecnica)
		{
			//utensilio 1
			int gast_adecuation1 = UtensilioDAO.GetUtensilioGastronomiaAdecuation(utensilio1, receta.Id_gastronomia);
			if (gast_adecuation1 < 2)
			{
				videoComments.saveComment("cook_comment_video_bad_tool_adeq_0", 1, 5, string.Empty, UtensilioDAO.GetUtensilioName(utensilio1.Id), string.Empty, -1, -1, VideoComments.CommentExtraInfoType.Utensilio1GastronomiaAdecuation);
			}
			else if (gast_adecuation1 < 4)
			{
				videoComments.saveComment("cook_comment_video_neutral_tool_adeq_0", 1, 5, string.Empty, UtensilioDAO.GetUtensilioName(utensilio1.Id), string.Empty, -1, -1, VideoComments.CommentExtraInfoType.Utensilio1GastronomiaAdecuation);
			}
			else
			{
				videoComments.saveComment("cook_comment_video_good_tool_adeq_0", 1, 5, string.Empty, UtensilioDAO.GetUtensilioName(utensilio1.Id), string.Empty, +1, -1, VideoComments.CommentExtraInfoType.Utensilio1GastronomiaAdecuation);
			}
			//utensilio 2
			int gast_adecuation2 = UtensilioDAO.GetUtensilioGastronomiaAdecuation(utensilio2, receta.Id_gastronomia);
			if (gast_adecuation2 < 2)
			{
				videoComments.saveComment("cook_comment_video_bad_tool_adeq_0", 1, 5, string.Empty, UtensilioDAO.GetUtensilioName(utensilio2.Id), string.Empty, -1, -1, VideoComments.CommentExtraInfoType.Utensilio2GastronomiaAdecuation);
			}
			else if (gast_adecuation2 < 4)
			{
				videoComments.saveComment("cook_comment_video_neutral_tool_adeq_0", 1, 5, string.Empty, UtensilioDAO.GetUtensilioName(utensilio2.Id), string.Empty, -1, -1, VideoComments.CommentExtraInfoType.Utensilio2GastronomiaAdecuation);
			}
			else
			{
				videoComments.saveComment("cook_comment_video_good_tool_adeq_0", 1, 5, string.Empty, UtensilioDAO.GetUtensilioName(utensilio2.Id), string.Empty, +1, -1, VideoComments.CommentExtraInfoType.Utensilio2GastronomiaAdecuation);
			}
		}
	}

	public override float CalculeTalentSubsModifier()
	{
		//talentos que afectan a subs. Afecta a todos por igual
		float modifier = 1;

		if (receta != null)
		{
			// The two gastronomy groups do not overlap, so at most one talent applies. A talent
			// value of 15 gives (15+100)/100 = 1.15, and any other gastronomy keeps 1.
			CocinaLibraryDAO.Gastronomia cocineers = (CocinaLibraryDAO.Gastronomia)receta.Id_gastronomia;
			if (cocineers == CocinaLibraryDAO.Gastronomia.Carnivoros || cocineers == CocinaLibraryDAO.Gastronomia.Pastalovers || cocineers == CocinaLibraryDAO.Gastronomia.PasionCupcake)
			{
				modifier = (Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Goloso) + 100) / 100f;
			}
			if (cocineers == CocinaLibraryDAO.Gastronomia.Veggies || cocineers == CocinaLibraryDAO.Gastronomia.Healthies || cocineers == CocinaLibraryDAO.Gastronomia.Creativos)
			{
				modifier = (Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Sibarita) + 100) / 100f;
			}
		}
		return modifier;
	}

	public override Sprite getItemIconSpecific()
	{
		// The icon comes from the recipe's gastronomy id, and the method returns null when there
		// is no recipe.
		if (receta != null)
		{
			return CocinaLibraryDAO.GetGenereSprite(receta.Id_gastronomia);
		}
		return null;
	}
}
