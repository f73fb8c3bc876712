/*
 * Scores generic videos and seeds their trending figures. getInterestSpecific turns counts of the
 * channel's earlier videos of the same kind into an interest value, clamped to at least 20 in the
 * branches that compute it, and saves feedback comments as a side effect. loadBaseTrending picks
 * two starting trending values from the video kind, the scene, the channel status and the
 * collaborator. The typed constructor draws the audience targets at once. loadSpecificTrending
 * draws a random base on its first call, keeps it in a field and scales it by the stored interest
 * on every call.
 */
using UnityEngine;

public class VideoMakerGeneric : VideoMaker
{
    /// <summary>
    /// A negative value marks that no base has been drawn yet. The first draw lies in [25, 75], so
    /// once a value is set the check in loadSpecificTrending never redraws it for this instance.
    /// </summary>
    private float specific_trending = -1f;

    public VideoMakerGeneric()
    {
    }

    /// <summary>
    /// Only this constructor draws targets through loadTarget; the parameterless one leaves them
    /// untouched.
    /// </summary>
    public VideoMakerGeneric(VideoType vType, int id_chanel, long yt_id) : base(vType, id_chanel, yt_id)
    {
        this.loadTarget();
    }

    public override void SaveSpecific()
    {
    }

    public override void LoadSpecific()
    {
    }

    /// <summary>
    /// Gives 0 whatever type and item are passed.
    /// </summary>
    public static int getVideoComboAdequation(VideoType vType, long id_item)
    {
        return 0;
    }

    public override float getInterestSpecific()
    {
        float interest = 100f;
        if (this.vTypeDAO.Id == (int)VideoType.Vlog)
        {
            long numberVideosByType = ChannelDAO.GetNumberVideosByType(VideoType.Vlog);
            long numberVideosByTypeLastDays = ChannelDAO.GetNumberVideosByTypeLastDays(VideoType.Vlog, 30L);
            // Each vlog adds 5 and each vlog from the last 30 days takes away 10. For example, 12
            // vlogs with 2 recent give 60 - 20 = 40, inside the clamp, while 3 vlogs that are all
            // recent give 15 - 30 = -15, which is raised to 20.
            interest = (numberVideosByType * 5L) - (numberVideosByTypeLastDays * 10L);
            if (interest > 100f)
            {
                interest = 100f;
            }
            if (interest < 20f)
            {
                interest = 20f;
            }
            // The comment checks run apart from the clamp, so one call can save both the too-few
            // and the too-repetitive comment.
            if (numberVideosByType < 5L)
            {
                base.videoComments.saveComment("comment_vlog_too_few_vlogs_", 1, 1, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType)), string.Empty, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.None);
            }
            if (numberVideosByTypeLastDays > 0L)
            {
                base.videoComments.saveComment("comment_vlog_too_repetitive_", 1, 1, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType)), string.Empty, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.None);
            }
        }
        else if (this.vTypeDAO.Id == (int)VideoType.TAG)
        {
        }
        else if (this.vTypeDAO.Id == (int)VideoType.Interview)
        {
            long numberVideosSameInterviewed = ChannelDAO.GetNumberVideosSameInterviewed(VideoType.Interview, this.data.Id_interviewed);
            // Each earlier interview with the same interviewed person costs 30. For example, 2
            // give 40, and 3 give 10, which is raised to the floor of 20.
            interest = 100L - (numberVideosSameInterviewed * 30L);
            if (interest < 20f)
            {
                interest = 20f;
            }
            if (numberVideosSameInterviewed > 0L)
            {
                base.videoComments.saveComment("comment_interview_same_youtuber_", 1, 1, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType)), string.Empty, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.None);
            }
        }
        // This check runs for every video type. A status from 30 to 70 inclusive saves no comment.
        if (this.channel.Status > 70f)
        {
            base.videoComments.saveComment("comment_good_subscribers_status_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType)), string.Empty, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.None);
        }
        else if (this.channel.Status < 30f)
        {
            base.videoComments.saveComment("comment_bad_subscribers_status_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType)), string.Empty, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.None);
        }
        // For TAG and any other unhandled type, interest stays at its starting value of 100.
        return interest;
    }

    public override void loadTarget()
    {
        // All four audience targets are filled with the same call and arguments.
        this.data.Target_knowledge_entertainment = MathFuncs.NormalizedRandom(0f, 1f, 4);
        this.data.Target_serious_humour = MathFuncs.NormalizedRandom(0f, 1f, 4);
        this.data.Target_age = MathFuncs.NormalizedRandom(0f, 1f, 4);
        this.data.Target_sex = MathFuncs.NormalizedRandom(0f, 1f, 4);
    }

    public override void loadBaseTrending(float current_time)
    {
        // Type ids other than 1, 2 and 3 leave both starting trending values as they were.
        if (this.vTypeDAO.Id == 1L)
        {
            this.data.Starting_trending_1 = this.getSceneInterest();
            this.data.Starting_trending_2 = 100L;
        }
        else if (this.vTypeDAO.Id == 2L)
        {
            // Mathf.Lerp clamps its factor to [0, 1], so status maps onto 25 to 75. For example, a
            // status of 40 gives 25 + 50 * 0.4 = 45, and the cast to long drops any fraction.
            this.data.Starting_trending_1 = (long)Mathf.Lerp(25f, 75f, this.channel.Status / 100f);
            this.data.Starting_trending_2 = 100L;
        }
        else if (this.vTypeDAO.Id == 3L)
        {
            this.data.Starting_trending_1 = this.getSceneInterest();
            int ranking = YoutuberDAO.GetRanking(this.collaborator.data);
            // For this case the value falls back to 20 and is replaced by the company's popularity
            // only when a company is found for this collaborator as representative.
            if (this.collaborator.data.Is_professional == 2L)
            {
                this.data.Starting_trending_2 = 20L;
                DAO.Company_data companyByRepresentant = CompanyDAO.GetCompanyByRepresentant(this.collaborator.data.Id);
                if (companyByRepresentant != null)
                {
                    this.data.Starting_trending_2 = companyByRepresentant.Popularity;
                }
            }
            else if (this.collaborator.data.Is_professional == 1L)
            {
                // Each ranking place costs 2. For example, ranking 10 gives 80, and ranking 45
                // gives 10, which is raised to 20.
                this.data.Starting_trending_2 = (long)(100 - (ranking * 2));
                if (this.data.Starting_trending_2 < 20L)
                {
                    this.data.Starting_trending_2 = 20L;
                }
            }
            else
            {
                this.data.Starting_trending_2 = 20L;
            }
        }
    }

    /// <summary>
    /// Each scene has its own range, and channel status picks a point in it. For example, Casa3
    /// with a status of 50 gives Lerp(20, 70, 0.5) = 45. Unknown, Casa1 and any unlisted scene
    /// share the 0 to 50 range.
    /// </summary>
    private long getSceneInterest()
    {
        switch ((Loader.Escenario)(int)this.data.Scene)
        {
            case Loader.Escenario.Unknown:
                return (long)Mathf.Lerp(0f, 50f, this.channel.Status / 100f);
            case Loader.Escenario.Casa1:
                return (long)Mathf.Lerp(0f, 50f, this.channel.Status / 100f);
            case Loader.Escenario.Casa2:
                return (long)Mathf.Lerp(10f, 60f, this.channel.Status / 100f);
            case Loader.Escenario.Casa3:
                return (long)Mathf.Lerp(20f, 70f, this.channel.Status / 100f);
            case Loader.Escenario.Casa4:
                return (long)Mathf.Lerp(30f, 80f, this.channel.Status / 100f);
            case Loader.Escenario.Casa5:
                return (long)Mathf.Lerp(40f, 90f, this.channel.Status / 100f);
            case Loader.Escenario.Casa6:
                return (long)Mathf.Lerp(50f, 100f, this.channel.Status / 100f);
            case Loader.Escenario.cine:
                return (long)Mathf.Lerp(30f, 60f, this.channel.Status / 100f);
            case Loader.Escenario.Feria1:
            case Loader.Escenario.Conciertos1:
                return (long)Mathf.Lerp(50f, 80f, this.channel.Status / 100f);
            case Loader.Escenario.Feria2:
            case Loader.Escenario.Conciertos2:
                return (long)Mathf.Lerp(60f, 90f, this.channel.Status / 100f);
            case Loader.Escenario.Feria3:
            case Loader.Escenario.Conciertos3:
                return (long)Mathf.Lerp(70f, 100f, this.channel.Status / 100f);
            case Loader.Escenario.Presentacion:
                return (long)Mathf.Lerp(70f, 90f, this.channel.Status / 100f);
            case Loader.Escenario.Disco:
                return (long)Mathf.Lerp(30f, 70f, this.channel.Status / 100f);
            case Loader.Escenario.Boda:
                return (long)Mathf.Lerp(30f, 70f, this.channel.Status / 100f);
            case Loader.Escenario.Photocall_Cine:
                return (long)Mathf.Lerp(50f, 80f, this.channel.Status / 100f);
            case Loader.Escenario.Photocall_Present:
                return (long)Mathf.Lerp(70f, 100f, this.channel.Status / 100f);
            default:
                return (long)Mathf.Lerp(0f, 50f, this.channel.Status / 100f);
        }
    }

    public override float loadSpecificTrending(float current_date)
    {
        if (this.specific_trending < 0f)
        {
            this.specific_trending = UnityEngine.Random.Range(25f, 75f);
        }
        // The cached base is scaled from half at interest 0 up to full at interest 100. For
        // example, a base of 60 with interest 40 gives 60 * 0.7 = 42.
        return this.specific_trending * (0.5f + (0.5f * (this.data.Interest / 100f)));
    }

    public override float GetModifyPercentTalent()
    {
        return 1f;
    }

    public override void RetroAlimentarTrending()
    {
    }

    public override void generateTrendingComments()
    {
    }

    public override void generateSpecificComments()
    {
    }

    public override void generateBadInterestComment()
    {
    }

    public override void generateGoodInterestComment()
    {
    }

    public override void generateTooMuchVideosComment()
    {
    }

    public override float CalculeTalentSubsModifier()
    {
        return 1f;
    }

    public override float CalculeTalentLikeModifier()
    {
        return 1f;
    }

    public override Sprite getItemIconSpecific()
    {
        return null;
    }
}
