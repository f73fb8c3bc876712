/*
 * Runs the recipe-book screen. In builds one item per recipe the user owns, subscribes to the
 * cancel and tab events, and starts with every cuisine shown. FilterCategory hides items of other
 * cuisines, sets the title and chooses between the no-recipes message and the course-required
 * message. The tab handlers step index through the cuisine enum and call FilterCategory.
 * onClickClose destroys the items and calls Out, and OnDisable removes the event subscriptions.
 */
using System.Collections.Generic;
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class UIRecetario : UIGenericScreen
{

    public UIRecetarioItem recetaItem;


    public GameObject recetaSelectedSetParent;

    public Text sinRecetasText;
    public Text NecesarioCurso;
    public Text filterText;

    // Data
    List<GameObject> recetaList;

    private DAO.Cocina_recetas recetas;

    // valor anterior a la primera gastronomia: muestra todas
    const CocinaLibraryDAO.Gastronomia allGastronomias = (CocinaLibraryDAO.Gastronomia)24;

    /// <summary>
    /// Holds the cuisine currently shown. The all-cuisines marker is only used here; FilterCategory
    /// itself is called with -1, not this value, to show everything.
    /// </summary>
    CocinaLibraryDAO.Gastronomia index = allGastronomias;



#region UIGenericScreen

    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= onClickClose;
        InputEventManager.OnTabRight -= RBClick;
        InputEventManager.OnTabLeft -= LBClick;
    }


    protected override void FillData()
    {
        recetaList = new List<GameObject>();

        recetas = new Cocina_recetas();
        recetas = CocinaLibraryDAO.GetUserRecetas();

        // The items must exist before filtering, because FilterCategory only shows or hides items
        // that were already created; -1 shows all of them.
        InstantiateAll();
        FilterCategory(-1);


    }

    void InstantiateAll()
    {
        // aqui se coloca a la posición
        Vector3 posAux = recetaSelectedSetParent.transform.localPosition;
        // Puts the list container back at local y 0, keeping its x and z.
        recetaSelectedSetParent.transform.localPosition = new Vector3(posAux.x, 0, posAux.z);
        

        if (recetas.Count != 0)
        {
            sinRecetasText.gameObject.SetActive(false);
            for (var i = 0; i < recetas.Count; i++)
            {
                GameObject _go = (GameObject)Instantiate(recetaItem.gameObject, Vector3.zero, Quaternion.identity);
                _go.transform.SetParent(recetaSelectedSetParent.transform, false);
                recetaList.Add(_go);
                // Indexing recetaList by i works because FillData has just created a new, empty
                // list, so item i matches recipe i.
                recetaList[i].GetComponent<UIRecetarioItem>().Init(recetas[i]);
            }
        } else
        {
            sinRecetasText.gameObject.SetActive(true);
        }
        
        // The course message starts hidden; the FilterCategory call that follows decides whether
        // it shows.
        NecesarioCurso.gameObject.SetActive(false);

        GamepadGUIController.instance.ResetPanel();            
    }

    public void FilterCategory(int gastronomiaId)
    {
        // aqui se coloca a la posición
        Vector3 posAux = recetaSelectedSetParent.transform.localPosition;
        recetaSelectedSetParent.transform.localPosition = new Vector3(posAux.x, 0, posAux.z);


        CocinaLibraryDAO.Gastronomia gastro = (CocinaLibraryDAO.Gastronomia)gastronomiaId;
        bool atleastone = false;


        for (int i = 0; i < recetaList.Count; i++)
        {
            // -1 shows every item; otherwise an item shows only when its recipe's cuisine id
            // equals gastronomiaId. atleastone records whether any item stayed visible.
            if (gastronomiaId == -1 || recetaList[i].GetComponent<UIRecetarioItem>().Receta.Id_gastronomia == gastronomiaId) {
                recetaList[i].SetActive(true);
                atleastone = true;
            } else
            {
                recetaList[i].SetActive(false);

            }



        }

        // Any id without its own case, including -1, gets the all-cuisines title and no course
        // requirement. Carnivoros and Veggies also need no course.
        switch (gastro)
        {
            case CocinaLibraryDAO.Gastronomia.Carnivoros:
                filterText.text = LocaleManager.getLiteral("cook_genre_01");

                enableTexts(atleastone, Courses.CourseType.None);

                break;
            case CocinaLibraryDAO.Gastronomia.Veggies:
                filterText.text = LocaleManager.getLiteral("cook_genre_02");

                enableTexts(atleastone, Courses.CourseType.None);

                break;
            case CocinaLibraryDAO.Gastronomia.Pastalovers:
                filterText.text = LocaleManager.getLiteral("cook_genre_03");
                enableTexts(atleastone, Courses.CourseType.Gastronomia_Pastalovers);

                break;
            case CocinaLibraryDAO.Gastronomia.PasionCupcake:
                filterText.text = LocaleManager.getLiteral("cook_genre_04");
                enableTexts(atleastone, Courses.CourseType.Gastronomia_PasionCupcake);

                break;
            case CocinaLibraryDAO.Gastronomia.Healthies:
                filterText.text = LocaleManager.getLiteral("cook_genre_05");
                enableTexts(atleastone, Courses.CourseType.Gastronomia_Healthies);

                break;
            case CocinaLibraryDAO.Gastronomia.Creativos:
                filterText.text = LocaleManager.getLiteral("cook_genre_06");
                enableTexts(atleastone, Courses.CourseType.Gastronomia_Molecular);

                break;
            default:
                filterText.text = LocaleManager.getLiteral("cook_genre_00");
                enableTexts(atleastone, Courses.CourseType.None);

                break;
        }


        GamepadGUIController.instance.ResetPanel();
    }

    public void enableTexts(bool atleastone, Courses.CourseType type)
    {
        // When a course is needed and the youtuber lacks it, the course message replaces the
        // no-recipes message whatever atleastone says. The matching items themselves stay visible.
        if (type == Courses.CourseType.None || Game.instance.GetEngine().courses.HasCourse(type,Engine.Get().youtuber.GetID()))
        {
            NecesarioCurso.gameObject.SetActive(false);
            NecesarioCurso.text = string.Empty;
            if (atleastone == false)
            {
                sinRecetasText.gameObject.SetActive(true);
            } else
            {
                sinRecetasText.gameObject.SetActive(false);

            }
        } else
        {
            NecesarioCurso.gameObject.SetActive(true);

            NecesarioCurso.text = LocaleManager.getLiteral("_course_not_avaible");

            sinRecetasText.gameObject.SetActive(false);

        }

    }

    public void onClickClose()
    {

        // Closing is ignored while the gamepad controller reports being in an item of this screen,
        // or while the tutorial is active.
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject)) return;

        if (Engine.Get().tutorial.istutorialActive) return;
        
        foreach (GameObject go in recetaList)
            Destroy(go);

        Out();
    }

    public void RBClick()
    {
        // Stops at Creativos. From the all-cuisines marker, the first press moves on to the next
        // enum value.
        if (index < CocinaLibraryDAO.Gastronomia.Creativos)
        {
            index++;
            FilterCategory((int)index);
        }else { }

    }
    public void LBClick()
    {
        if (index > CocinaLibraryDAO.Gastronomia.Carnivoros)
        {
            index--;
            FilterCategory((int)index);
        }
        else
        {
            // At Carnivoros, index steps down to the value before it and everything is shown;
            // further LB presses from there only filter again with -1.
            if (index == CocinaLibraryDAO.Gastronomia.Carnivoros) index--;
            FilterCategory(-1);
        }
    }

    public override void In(delegate_InFinished callback = null)
    {

        // base.In runs without the callback. The callback runs here after FillData, before the
        // event subscriptions are added.
        base.In();
        FillData();
        if (callback != null)
            callback();

        InputEventManager.OnCancel += onClickClose;
        InputEventManager.OnTabRight += RBClick;
        InputEventManager.OnTabLeft += LBClick;

        // Reset after FillData has already shown all cuisines, so the first RB press moves on from
        // the all-cuisines marker.
        index = allGastronomias;

    }

    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();
        // While the game is loading, the callback is not called.
        if (Game.instance.loading)
            return;
        if(callback != null)
            callback();
    }
#endregion
}
