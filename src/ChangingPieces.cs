/*
 * Debug GUI for swapping character pieces with on-screen buttons. Each body part has a list of
 * alternative GameObjects. Start shows only the first entry of each list, and each part's OnGUI
 * button advances that part's index with wrap-around so only the entry at the new index is
 * visible. One button cycles head[0]'s colour through three skin tones, and another plays the next
 * of three morphing states on animChar.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangingPieces : MonoBehaviour
{
    public Animator animChar;
    /// <summary>
    /// Animator state names that the morphing button plays in turn; each must exist in animChar's
    /// controller.
    /// </summary>
    List<string> estadosMorph = new List<string>() { "morphingStep1", "morphingStep2", "morphingStep3" };

    //cambiar materiales
    //objetos
    public List<GameObject> hair = new List<GameObject>();
    public List<Texture2D> hairTextures = new List<Texture2D>();
    /// <summary>
    /// Each index marks the active entry of its list. They start at 0, which matches the entry that
    /// Start activates.
    /// </summary>
    int indexHair;

    public List<GameObject> head = new List<GameObject>();
    public List<Texture2D> headTextures = new List<Texture2D>();

    public List<GameObject> eyebrows = new List<GameObject>();
    public List<Texture2D> eyebrowsTextures = new List<Texture2D>();
    int indexEyebrows;

    public List<GameObject> eyes = new List<GameObject>();
    public List<Texture2D> eyesTextures = new List<Texture2D>();
    int indexEyes;

    public List<GameObject> mouth = new List<GameObject>();
    public List<Texture2D> mouthTextures = new List<Texture2D>();
    int indexMouth;

    public List<GameObject> torso = new List<GameObject>();
    public List<Texture2D> torsoTextures = new List<Texture2D>();
    int indexTorso;

    public List<GameObject> legs = new List<GameObject>();
    public List<Texture2D> legsTextures = new List<Texture2D>();
    int indexLegs;

    public List<GameObject> shoes = new List<GameObject>();
    public List<Texture2D> shoesTextures = new List<Texture2D>();
    int indexShoes;

    public List<GameObject> xtra = new List<GameObject>();
    public List<Texture2D> xtraTextures = new List<Texture2D>();
    int indexXtra;

    /// <summary>
    /// Index into estadosMorph. It starts at 0, so the first press plays the second state,
    /// morphingStep2.
    /// </summary>
    int indexMorph;

    //colores skin
    Color skinWhite = new Vector4(1f, 1f, 1f, 1f);
    /// <summary>
    /// The Vector4 converts to Color implicitly, taking x, y, z and w as r, g, b and a in the 0 to
    /// 1 range.
    /// </summary>
    Color skinTanned = new Vector4(0.859375f, 0.78125f, 0.78125f, 1f);
    Color skinBlack = new Vector4(0.734375f, 0.640625f, 0.54296875f, 1f);
    /// <summary>
    /// Holds only default colours until Start fills it with white, tanned and black, in that order.
    /// </summary>
    Color[] skinLista = new Color[3];
    int indexSkin;

    // Use this for initialization
    void Start()
    {
        //////cambiar materiales
        ////skin colors
        skinLista[0] = skinWhite;
        skinLista[1] = skinTanned;
        skinLista[2] = skinBlack;
        Debug.Log(skinLista.Length);

        ////cambiar objetos, todos los cuerpos menos 1 desactivado
        //ojos
        foreach (GameObject eye in eyes)
        {
            eye.SetActive(false);
        }
        // Every piece list used here must have at least one entry, or indexing element 0 throws.
        // The head list is not touched here.
        eyes[0].SetActive(true);

        //pelo
        foreach (GameObject hairStyle in hair)
        {
            hairStyle.SetActive(false);
        }
        hair[0].SetActive(true);

        //cejas
        foreach (GameObject eyebrow in eyebrows)
        {
            eyebrow.SetActive(false);
        }
        eyebrows[0].SetActive(true);

        //torso
        foreach (GameObject torsoPiece in torso)
        {
            torsoPiece.SetActive(false);
        }
        torso[0].SetActive(true);

        //mouth
        foreach (GameObject mouthPiece in mouth)
        {
            mouthPiece.SetActive(false);
        }
        mouth[0].SetActive(true);

        //gemelos
        foreach (GameObject legsPiece in legs)
        {
            legsPiece.SetActive(false);
        }
        legs[0].SetActive(true);

        //shoes
        foreach (GameObject shoesPiece in shoes)
        {
            shoesPiece.SetActive(false);
        }
        shoes[0].SetActive(true);

        //xtra
        foreach (GameObject xtraPiece in xtra)
        {
            xtraPiece.SetActive(false);
        }
        xtra[0].SetActive(true);
    }

    /// <summary>
    /// Immediate-mode GUI can run several times per frame, but GUI.Button returns true only on the
    /// click event, so each press advances an index once. The buttons form a column at x 10, 40
    /// pixels apart, starting at y 30.
    /// </summary>
    void OnGUI()
    {
        //skin colors
        if (GUI.Button(new Rect(10f, 30f, 50f, 30f), "skin"))
        {
            Debug.Log(skinLista.Length);
            // The index cycles 0, 1, 2, 0; from 2, (2 + 1) % 3 = 0 returns to white. Only head[0]
            // is tinted, through its _Color shader property.
            indexSkin = (indexSkin + 1) % (skinLista.Length);
            // Reading Renderer.material gives this renderer its own material instance, so the tint
            // does not change other objects that share the asset.
            Renderer headr = head[0].GetComponent<Renderer>();
            headr.material.SetColor("_Color", skinLista[indexSkin]);
        }

        //cambiar cuerpo activo
        //ojos
        if (GUI.Button(new Rect(10f, 70f, 50f, 30f), "eyes"))
        {
            // With 3 eyes, presses move the index to 1, 2, then 0. All eyes are hidden first so
            // that exactly one stays visible. An empty list makes the modulo divide by zero.
            indexEyes = (indexEyes + 1) % (eyes.Count);
            foreach (GameObject eye in eyes)
            {
                eye.SetActive(false);
            }
            eyes[indexEyes].SetActive(true);
        }

        //zapatos
        if (GUI.Button(new Rect(10f, 110f, 50f, 30f), "shoes"))
        {
            indexShoes = (indexShoes + 1) % (shoes.Count);
            foreach (GameObject shoesPiece in shoes)
            {
                shoesPiece.SetActive(false);
            }
            shoes[indexShoes].SetActive(true);
        }

        //gemelos
        if (GUI.Button(new Rect(10f, 150f, 50f, 30f), "legs"))
        {
            indexLegs = (indexLegs + 1) % (legs.Count);
            foreach (GameObject legsPiece in legs)
            {
                legsPiece.SetActive(false);
            }
            legs[indexLegs].SetActive(true);
        }

        //pelo
        if (GUI.Button(new Rect(10f, 190, 50f, 30f), "hair"))
        {
            indexHair = (indexHair + 1) % (hair.Count);
            foreach (GameObject hairStyle in hair)
            {
                hairStyle.SetActive(false);
            }
            hair[indexHair].SetActive(true);

        }

        //torso
        if (GUI.Button(new Rect(10f, 230, 50f, 30f), "torso"))
        {
            indexTorso = (indexTorso + 1) % (torso.Count);
            foreach (GameObject torsoPiece in torso)
            {
                torsoPiece.SetActive(false);
            }
            torso[indexTorso].SetActive(true);
        }

        //cejas
        if (GUI.Button(new Rect(10f, 270, 50f, 30f), "eyebrows"))
        {
            indexEyebrows = (indexEyebrows + 1) % (eyebrows.Count);
            foreach (GameObject eyebrow in eyebrows)
            {
                eyebrow.SetActive(false);
            }
            eyebrows[indexEyebrows].SetActive(true);
        }

        //mouth
        if (GUI.Button(new Rect(10f, 310, 50f, 30f), "mouth"))
        {
            indexMouth = (indexMouth + 1) % (mouth.Count);
            foreach (GameObject mouthPiece in mouth)
            {
                mouthPiece.SetActive(false);
            }
            mouth[indexMouth].SetActive(true);
        }

        //xtra
        if (GUI.Button(new Rect(10f, 350, 50f, 30f), "extras"))
        {
            indexXtra = (indexXtra + 1) % (xtra.Count);
            foreach (GameObject xtraPiece in xtra)
            {
                xtraPiece.SetActive(false);
            }
            xtra[indexXtra].SetActive(true);
        }

        ////cambiar animacion char
        if (GUI.Button(new Rect(10f, 390, 50f, 30f), "morphing"))
        {
            // Wraps over the three states: with indexMorph at 2, the next press gives 0 and plays
            // morphingStep1. Play switches at once, with no transition.
            indexMorph = (indexMorph + 1) % (estadosMorph.Count);
            //cambiar animacion
            animChar.Play(estadosMorph[indexMorph]);
            Debug.Log(estadosMorph.Count);
        }
    }
}
