using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// Script que, a través de una referencia, varía la opacidad de todos los componentes hijos que se encuentren
// en el gameObject que esté atado o de cualquier gameobject seleccionado que contenga este script. 
public class AlphaUIComponent : MonoBehaviour {

    // Listas para guardar los componentes
    List<Image> imageComps;
    /// <summary>
    /// Kept in parallel with imageComps/imageNums: index i in the alpha list is the original alpha
    /// of component i.
    /// </summary>
    List<Text> textComps;
    List<float> imageNums;
    List<float> textNums;

    // Boolean de comprobación
    bool initialized = false;

    // Referencia actual a la opacidad del componente. (por defecto es 1, valor base)
    public float actualAlpha = 1;

    Color auxColor = Color.white;


    void Start () {
        InitComponents();
	}

    // Método para inicializar la lista.
    // Añade todo lo que encuentra
    public void InitComponents()
    {
        // Rebuilding reads the current alphas as the new maximums, so call it while components are
        // at full opacity.
        initialized = false;
        imageComps = new List<Image>();
        textComps = new List<Text>();
        imageNums = new List<float>();
        textNums = new List<float>();
        RastrearHijos(transform);

        initialized = true;
    }

    // Método recursivo para recorrer todos los hijos de a parti de un transform.
    public void RastrearHijos(Transform trans)
    {
        Image newImage = trans.GetComponent<Image>();
        if (newImage != null)
        {
            imageComps.Add(newImage);
            imageNums.Add(newImage.color.a);
        }

        Text newText = trans.GetComponent<Text>();
        if (newText != null)
        {
            textComps.Add(newText);
            textNums.Add(newText.color.a);
        }

        // Depth-first over all descendants, including inactive ones, in transform order.
        foreach (Transform son in trans)
        {
            RastrearHijos(son);
        }
    }

    // Amplia funcionalidad para cambiar la opacidad de todos los componentes hijos con transparencia
    public void ApplyAlpha(float newAlpha)
    {
        // Does nothing before initialisation, and when the requested alpha equals the current one.
        if (!initialized || newAlpha == actualAlpha)
            return;

        actualAlpha = newAlpha;

        int count = 0;
        foreach (Image i in imageComps)
        {
            auxColor = i.color;
            // Comprobación de transparencia máxima
            if (actualAlpha < imageNums[count])
            {
                auxColor.a = actualAlpha;
            } else
            {
                auxColor.a = imageNums[count];
            }
            
            i.color = auxColor;
            
            count++;
        }
        count = 0;
        foreach (Text t in textComps)
        {
            auxColor = t.color;
            // Comprobación de transparencia máxima
            if (actualAlpha < textNums[count])
            {
                auxColor.a = actualAlpha;
            }
            else
            {
                auxColor.a = textNums[count];
            }
            
            t.color = auxColor;

            count++;
        }
    }
}
