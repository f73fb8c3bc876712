/*
 * Cooking test helper that resets owned ingredients, scores a recipe from its ingredients and
 * saves it with trending values taken from the channel. CrearReceta fills the nuevaReceta field
 * and passes it to ResultadoReceta, which stores the star rating in estrellasConseguidas.
 * SaveReceta then copies nuevaReceta, adds that rating and the trending figures, saves it and
 * records an owned entry. SaveReceta therefore depends on CrearReceta having run first for the
 * same recipe.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIutensilioTest : MonoBehaviour
{
    private DAO.Cocina_receta nuevaReceta = new DAO.Cocina_receta();
    private int estrellasConseguidas;

    public GameObject creardorReceta;
    private List<DAO.Cocina_ingrediente_owned> ownedIngredients;

    // Use this for initialization
    void Start()
    {

    }


    //EMPEZAR DE 0
    private void CromprasDefault()
    {
        // Clears stock by removing the full Cantidad of each owned ingredient.
        ownedIngredients = IngredienteDAO.getOwnedIngredients();
        foreach (DAO.Cocina_ingrediente_owned row in ownedIngredients)
            IngredienteDAO.RemoveOwnedIngredientAmount((int)row.Id_ingrediente, (int)row.Cantidad);

        // Random.Range with int bounds excludes 39, so the ten purchases pick ids 1 to 38, and
        // repeats are allowed.
        for (int i = 0; i < 10; i++)
            IngredienteDAO.PurchaseIngredient(Random.Range(1, 39), 1);
    }
    
   //Crear Recetas
    private void CrearReceta(string name, long id_gastronomia, long ingrediente_1, long ingrediente_2, long ingrediente_3, long ingrediente_4)
    {

        nuevaReceta = new DAO.Cocina_receta();
        nuevaReceta.Name = name;
        nuevaReceta.Id_gastronomia = id_gastronomia;
        nuevaReceta.Id_ingrediente1 = ingrediente_1;
        nuevaReceta.Id_ingrediente2 = ingrediente_2;
        nuevaReceta.Id_ingrediente3 = ingrediente_3;
        nuevaReceta.Id_ingrediente4 = ingrediente_4;

        ResultadoReceta(nuevaReceta);
    }

    private void ResultadoReceta(DAO.Cocina_receta receta)
    {
        List<DAO.Cocina_ingrediente_data> ingredientes = new List<DAO.Cocina_ingrediente_data>();

        // An ingredient id of -1 marks an empty slot, which is left out of the average.
        if (receta.Id_ingrediente1 != -1)
            ingredientes.Add(IngredienteDAO.getById((int)receta.Id_ingrediente1));
        if (receta.Id_ingrediente2 != -1)
            ingredientes.Add(IngredienteDAO.getById((int)receta.Id_ingrediente2));
        if (receta.Id_ingrediente3 != -1)
            ingredientes.Add(IngredienteDAO.getById((int)receta.Id_ingrediente3));
        if (receta.Id_ingrediente4 != -1)
            ingredientes.Add(IngredienteDAO.getById((int)receta.Id_ingrediente4));


        Debug.Log("Ingredientes: " + IngredienteDAO.getById((int)receta.Id_ingrediente1).Nombre);

        //Calcular Calidad
        float mediaIngredientes = 0;
        // A null lookup adds nothing to the sum but still counts in the divisor.
        foreach (DAO.Cocina_ingrediente_data ing in ingredientes)
        {
            if(ing != null)
                mediaIngredientes += ing.Calidad;
        }
        mediaIngredientes = mediaIngredientes / ingredientes.Count;

        //Calcualr  Adecuacion
        float ingredientAdecuacion = CocinaLibraryDAO.GetIngredientsAdecuation(receta.Id_ingrediente1, receta.Id_ingrediente2).adecuation + CocinaLibraryDAO.GetIngredientsAdecuation(receta.Id_ingrediente2, receta.Id_ingrediente3).adecuation + CocinaLibraryDAO.GetIngredientsAdecuation(receta.Id_ingrediente3, receta.Id_ingrediente4).adecuation + CocinaLibraryDAO.GetIngredientsAdecuation(receta.Id_ingrediente4, receta.Id_ingrediente1).adecuation;
        // Each of the four slots is scored against Id_gastronomia, and the scores are summed.
        float ingredientGastronomiaAdecuacion = CocinaLibraryDAO.GetGastronomiaIngredientAdecuation(receta.Id_ingrediente1, receta.Id_gastronomia).adecuation + CocinaLibraryDAO.GetGastronomiaIngredientAdecuation(receta.Id_ingrediente2, receta.Id_gastronomia).adecuation + CocinaLibraryDAO.GetGastronomiaIngredientAdecuation(receta.Id_ingrediente3, receta.Id_gastronomia).adecuation + CocinaLibraryDAO.GetGastronomiaIngredientAdecuation(receta.Id_ingrediente4, receta.Id_gastronomia).adecuation;
        // Example: a pair sum of 4 and a gastronomia sum of 4 give 4; times an ingredient average
        // of 1.5 that is 6, which the ladder below turns into 3 stars.
        float mediaAdecuacion = (ingredientAdecuacion + ingredientGastronomiaAdecuacion) / 2f;

        float calidad = (mediaAdecuacion * mediaIngredientes);
        int estrellas = 1;

        // Thresholds 3, 5, 7 and 9 split quality into one to five stars, and anything 9 or higher
        // gets 5.
        if (calidad < 3)
            estrellas = 1;
        else if (calidad < 5)
            estrellas = 2;
        else if (calidad < 7)
            estrellas = 3;
        else if (calidad < 9)
            estrellas = 4;
        else
            estrellas = 5;

        estrellasConseguidas = estrellas;
        Debug.Log("Valoracion: " + estrellas);

    }

    private void SaveReceta ()
  {
        DAO.Cocina_receta NuevaReceta = new DAO.Cocina_receta();
        NuevaReceta.Name = nuevaReceta.Name;
        NuevaReceta.Id_gastronomia = nuevaReceta.Id_gastronomia;
        NuevaReceta.Id_ingrediente1 = nuevaReceta.Id_ingrediente1;
        NuevaReceta.Id_ingrediente2 = nuevaReceta.Id_ingrediente2;
        NuevaReceta.Id_ingrediente3 = nuevaReceta.Id_ingrediente3;
        NuevaReceta.Id_ingrediente4 = nuevaReceta.Id_ingrediente4;
        NuevaReceta.Peso = nuevaReceta.Peso;
        NuevaReceta.Adecuacion = nuevaReceta.Adecuacion;
        NuevaReceta.Valoracion = estrellasConseguidas;
        // Example with Subscribers 50000 and Status 50: start is 5 × 0.5 = 2.5, clamped to 0–100.
        // With 3 stars, grow is 6 × 0.65 = 3.9, decrease is (5 − 3 + 1) × 5 = 15 and date change
        // is 15 + 0.5 × 15 = 22.5.
        NuevaReceta.Trending_start = Mathf.Clamp((ChannelDAO.getChannel().Subscribers / 10000f) * (ChannelDAO.getChannel().Status / 100f), 0f, 100f);
        NuevaReceta.Trending_grow = (estrellasConseguidas * 2f) * (0.3f + 0.7f *( ChannelDAO.getChannel().Status / 100f));
        NuevaReceta.Trending_decrease = (5 - estrellasConseguidas + 1) * 5;
        NuevaReceta.Trending_date_change = 15f+((ChannelDAO.getChannel().Status)/100f)*15f;
        NuevaReceta.Trending_current = nuevaReceta.Trending_start;
        NuevaReceta.Hype = 0;
        NuevaReceta.Launch_date = Engine.Get().current_day;
        NuevaReceta.Retire_date = float.PositiveInfinity;

        NuevaReceta.Save();
  

    // The owned record is built after Save and takes NuevaReceta.Id.
    DAO.Cocina_receta_owned purchase = new DAO.Cocina_receta_owned();
    purchase.Id_receta = NuevaReceta.Id;
    purchase.Purchase_state = 4;
    purchase.Save();
    }

}
