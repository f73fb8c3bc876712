using DAO;
using UnityEngine;

/// <summary>
/// Manager de cursos, dependiendo de lo que tenga hecho un youtuber puede cambiar el resultado
/// </summary>
public class Courses
{
    /// <summary>
    /// Los Diferentes cursos que hay disponibles
    /// </summary>
    public enum CourseType
    {
        None = -1,
        NarrationScript_bas,
        NarrationScript_med,
        NarrationScript_adv,
        VideoEdition_bas,
        VideoEdition_med,
        VideoEdition_adv,
        Photografy_bas,
        Photografy_med,
        Photografy_adv,
        Interpret_bas,
        Interpret_med,
        Interpret_adv,
        TechPc_bas,
        TechPc_med,
        TechPc_adv,
        SoundEdition_bas,
        SoundEdition_med,
        SoundEdition_adv,
        Mkt_bas,
        Mkt_med,
        Mkt_adv,
        VideoCamera_bas,
        VideoCamera_med,
        VideoCamera_adv,
        CrearReceta_bas,
        CrearReceta_med,
        CrearReceta_adv,
        /// <summary>
        /// Completing all four Gastronomia courses unlocks ACH_ALL_GASTRONOMIES.
        /// </summary>
        Gastronomia_Pastalovers,
        Gastronomia_Healthies,
        Gastronomia_PasionCupcake,
        Gastronomia_Molecular
    }


    /// <summary>
    /// DAO de los cursos
    /// </summary>
    public DAO.Courses coursesDAO;
    /// <summary>
    /// DAO de los estados de los cursos
    /// </summary>
    public Course_states course_statesDAO;

    public int youtuberCourse = 0;


    /// <summary>
    /// Constructor donde se crean los daos
    /// </summary>
    public Courses()
    {
        coursesDAO = new DAO.Courses();
        course_statesDAO = new Course_states();
    }

    /// <summary>
    /// Metodo para recoger los cursos de la base de datos
    /// </summary>
    public void Init()
    {
        coursesDAO.GetAll();
    }

    /// <summary>
    /// Update de los course states
    /// </summary>
    public void ReUpdate()
    {
        // Reloads the states of the current savegame only. The lookups by yid below rely on this
        // filter.
        course_statesDAO.FillData(o => o.Id_savegame == Engine.GetSavegame(), null);
    }

    /// <summary>
    /// update de el youtuber
    /// </summary>
    /// <param name="delta_time"></param>
    /// <param name="energy"></param>
    /// <returns></returns>
    public bool Update(float delta_time, float energy, int yid)
    {
        Course_state courseState = GetActualCourseState(yid);

        if (courseState == null)
            return false;

        // The StudyTime perk adds to a base of 1. For example, a 0.25 perk means progress moves
        // 25% faster.
        float powerupProductivity = 1.0f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.StudyTime);
        Course c = GetCourse((CourseType)courseState.Course_type);

        // Once progress reaches the course days, it stops growing and true is returned on every
        // call until CompleteCourse runs.
        if (courseState.Progress >= c.Days)
        {
            return true;
        }

        // Energy is a percentage. At 50 energy, one day of delta_time gives half a day of
        // progress.
        courseState.Progress += delta_time * powerupProductivity * energy / 100f;

        return false;
    }

    /// <summary>
    /// Acabar el curso del youtuber seleccionado
    /// </summary>
    /// <param name="yid"></param>
    public void CompleteCourse(int yid)
    {
        Course_state courseState = GetActualCourseState(yid);
        if (courseState != null)
        {
            courseState.Done = 1;
            courseState.Save();
            // Checked after the save so that the course just finished counts toward the set.
            if (HasCourse(CourseType.Gastronomia_Healthies, yid) &&
                HasCourse(CourseType.Gastronomia_Molecular, yid) &&
                HasCourse(CourseType.Gastronomia_PasionCupcake, yid) &&
                HasCourse(CourseType.Gastronomia_Pastalovers, yid))
            {
                Logros.Unlock(Logros.LogroID.ACH_ALL_GASTRONOMIES);
            }
        }
        // Reloads states so the finished course no longer counts as the active one.
        ReUpdate();
    }

    public void Save()
    {
        foreach (PlayerStateManager p in Game.instance.player)
        {
            if (p != null)
            {
                Save(p.youtuberID);
            }
        }
    }
    /// <summary>
    /// Guarda el estado del curso actual
    /// </summary>
    public void Save(int yid)
    {
        // Only courses still in progress are saved. Finished ones were already saved in
        // CompleteCourse.
        var ca = course_statesDAO.FindAll(o => o.Id_youtuber == yid && o.Done == 0);

        if (ca.Count > 0)
        {
            for (int i = 0; i < ca.Count; i++)
            {
                ca[i].Save();
            }
        }

    }
    /// <summary>
    /// Pasar 'days' dias al curso pasado por parametros
    /// </summary>
    /// <param name="days"></param>
    public bool UpdateFromDays(Course_state course, int days)
    {
        Course c = GetCourse((CourseType)course.Course_type);
        // Adds whole days with no energy or perk scaling, unlike Update.
        course.Progress += days;

        if (course.Progress >= c.Days)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Metodo para saber si el youtuber pasado por parametros esta haciendo un curso
    /// </summary>
    /// <param name="yid"></param>
    /// <returns></returns>
    public bool IsCourseActive(int yid)
    {
        return GetActualCourseState(yid) != null;

    }

    /// <summary>
    /// Getter de todos los course state del jugador pasado por parametros
    /// </summary>
    /// <param name="yid">
    /// Id del jugador (1 o 2 en la mayoria de casos)
    /// </param>
    /// <returns>
    /// Una lista con los course state
    /// </returns>
    public System.Collections.Generic.List<Course_state> GetCourseStatesForYoutuber(int yid)
    {
        var courseStates = course_statesDAO.FindAll(o => o.Id_youtuber == yid);
        return courseStates;
    }

    /// <summary>
    /// Getter del course state que esta realizando un jugador.
    /// </summary>
    /// <param name="yid">
    /// Id del jugador (1 o 2 en la mayoria de los casos)
    /// </param>
    /// <returns>
    /// Devuelve el course state que esta realizando en jugador con la id pasada por parametros.
    /// </returns>
    public Course_state GetActualCourseState(int yid)
    {
        var cs = course_statesDAO.Find(c =>
        {
            // The first unfinished state counts as the active course. StartCourse allows only one
            // per youtuber.
            return c.Id_youtuber == yid && c.Done == 0;
        }
        );
        if (cs == null)
        {
            return null;
        }
        return cs;
    }

    /// <summary>
    /// Getter del progreso del curso actual
    /// </summary>
    /// <param name="yid"></param>
    /// <returns></returns>
    public float GetActualProgress(int yid)
    {
        Course_state cs = GetActualCourseState(yid);
        if (cs == null)
        {
            return 0;
        }
        Course course = GetCourse((CourseType)cs.Course_type);
        return cs.Progress / course.Days;
    }
    /// <summary>
    /// Getter del nombre del curso pasado por parametros
    /// </summary>
    /// <param name="cType"></param>
    /// <returns></returns>
    public string GetLocalizedName(CourseType cType)
    {
        Debug.Log("curso_titulo_" + ((int)cType + 1));
        // Keys are numbered from 1, so the enum value is shifted by one. NarrationScript_bas (0)
        // reads curso_titulo_1.
        return LocaleManager.getLiteral("curso_titulo_" + ((int)cType + 1));
    }
    /// <summary>
    /// Getter del course state de un curso de un jugador específico
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="yid"></param>
    /// <returns></returns>
    public Course_state GetCourseState(CourseType _type, int yid)
    {
        Course_state cs = course_statesDAO.Find(c =>
        {
            return c.Course_type == (int)_type && c.Id_savegame == Engine.GetSavegame() && c.Id_youtuber == yid;
        }
        );
        return cs;
    }

    /// <summary>
    /// Metodo que comprueba si el jugador indicado por parametros tiene hecho un curso
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="yid"></param>
    /// <returns></returns>
    public bool HasCourse(CourseType _type, int yid)
    {
        Course_state cs = course_statesDAO.Find(c =>
        {
            return c.Course_type == (int)_type && c.Id_savegame == Engine.GetSavegame() && c.Id_youtuber == yid;
        }
        );
        // A state that exists but is unfinished does not count as completed.
        return cs != null && cs.Done >= 1;
    }

    /// <summary>
    /// Getter de un curso dependiendo del course type
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Course GetCourse(CourseType type)
    {
        foreach (Course c in coursesDAO)
        {
            if (c.Type == (long)type)
                return c;
        }

        return null;
    }

    /// <summary>
    /// GEtter de un curso aleatorio
    /// </summary>
    /// <returns></returns>
    public Course GetRandomCourse()
    {
        int nEnums = System.Enum.GetNames(typeof(CourseType)).Length;

        // Range(int,int) excludes its upper bound, and None is counted in nEnums, so the values 0
        // to nEnums-2 cover every course except None.
        long randomCId = Random.Range(0, nEnums - 1);

        return GetCourse((CourseType)randomCId);

    }

    /// <summary>
    /// Getter para saber si el jugador indicado esta haciendo un curso en este momento.
    /// </summary>
    /// <param name="yid"></param>
    /// <returns></returns>
    public bool GetIsCourseActive(int yid)
    {
        Course_state cs = GetActualCourseState(yid);
        return cs != null;
    }

    /// <summary>
    /// Getter para saber si el jugador indicado por parametros tiene un curso que ha completado pero todavia no 
    /// ha asistido a su sótano de cosas por hacer para indicarle que ya ha acabado de tramitar su curso.
    /// </summary>
    /// <param name="yid"></param>
    /// <returns></returns>
    public bool GetIsCoursePending(int yid)
    {

        Course_state cs = GetActualCourseState(yid);
        if (cs != null)
        {
            Course c = GetCourse((CourseType)cs.Course_type);
            if (c != null)
            {
                // A strict comparison, so progress exactly equal to the days is not yet pending,
                // while Update already treats it as finished.
                if (c.Days < cs.Progress)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Comienza el curso pasado por parametros
    /// </summary>
    /// <param name="cData"></param>
    public void StartCourse(Course cData)
    {
        // A nonzero youtuberCourse picks which youtuber starts the course. 0 means the main
        // youtuber.
        int yid = youtuberCourse == 0 ? Engine.Get().youtuber.GetID() : youtuberCourse;
        //Comprobamos que el dao es distinto de null
        if (course_statesDAO == null)
            return;
        //Comprobamos que no halla un curso en marcha
        bool ongoingCourse = course_statesDAO.Find(o => o.Id_youtuber == yid && o.Done != 1) != null;
        // Only one active course per youtuber. Any state not marked done blocks a new one.
        if (ongoingCourse) return;

        //Comprobamos que el curso es distinto de null
        if (cData == null) return;

        //Creamos un nuevo course state y lo guardamos en la BD
        Course_state cc = new Course_state();
        cc.Done = 0;
        cc.Course_type = (int)cData.Type;
        cc.Id_savegame = Engine.GetSavegame();
        cc.Id_youtuber = yid;
        cc.Save();

        ReUpdate();
    }


   /// <summary>
   /// Getter del mejor curso de receta completado
   /// </summary>
   /// <param name="yid"></param>
   /// <returns></returns>
    public int GetBestRecetaCourseCompleted(int yid)
    {
        Course_states cc = new Course_states();
        cc.FillData(o => o.Done == 1 && o.Id_youtuber == yid && o.Id_savegame == Engine.GetSavegame() &&
        (o.Course_type == (int)CourseType.CrearReceta_bas ||
        o.Course_type == (int)CourseType.CrearReceta_med ||
        o.Course_type == (int)CourseType.CrearReceta_adv),
        (x, y) => { return y.Course_type.CompareTo(x.Course_type); });
        if (cc.Count > 0)
        {
            return (int)cc[0].Course_type;
        }
        return 0;
    }
    /// <summary>
    /// Getter del icono del curso pasado por parametros.
    /// </summary>
    /// <param name="cType"></param>
    /// <returns></returns>
    public Sprite GetCourseIcon(CourseType cType)
    {
        string sprite = string.Empty;
        if (cType == CourseType.Interpret_adv || cType == CourseType.Interpret_bas || cType == CourseType.Interpret_med)
        {
            sprite = "interpretacion";

        }
        else if (cType == CourseType.Mkt_adv || cType == CourseType.Mkt_bas || cType == CourseType.Mkt_med)
        {
            sprite = "fx";
        }
        else if (cType == CourseType.NarrationScript_adv || cType == CourseType.NarrationScript_bas || cType == CourseType.NarrationScript_med)
        {
            sprite = "narrative";
        }
        else if (cType == CourseType.Photografy_adv || cType == CourseType.Photografy_bas || cType == CourseType.Photografy_med)
        {
            sprite = "photo";
        }
        else if (cType == CourseType.SoundEdition_adv || cType == CourseType.SoundEdition_bas || cType == CourseType.SoundEdition_med)
        {
            sprite = "musica";
        }
        else if (cType == CourseType.TechPc_adv || cType == CourseType.TechPc_bas || cType == CourseType.TechPc_med)
        {
            sprite = "it";
        }
        else if (cType == CourseType.VideoCamera_adv || cType == CourseType.VideoCamera_bas || cType == CourseType.VideoCamera_med)
        {
            sprite = "camera";
        }
        else if (cType == CourseType.VideoEdition_adv || cType == CourseType.VideoEdition_bas || cType == CourseType.VideoEdition_med)
        {
            sprite = "edicion";
        }
        else if (cType == Courses.CourseType.CrearReceta_bas || cType == Courses.CourseType.CrearReceta_med || cType == Courses.CourseType.CrearReceta_adv)
        {
            sprite = "cocina";
        }
        else if (cType == Courses.CourseType.Gastronomia_Pastalovers || cType == Courses.CourseType.Gastronomia_Healthies || cType == Courses.CourseType.Gastronomia_PasionCupcake || cType == Courses.CourseType.Gastronomia_Molecular)
        {
            sprite = "cocina";
        }
        // Any type not listed above, such as None, leaves the name empty, and the loaded path then
        // ends in "course_".
        Sprite s = Resources.Load<Sprite>("GUI/CoursesIcons/icon_128_course_" + sprite);
        return s;
    }



}
