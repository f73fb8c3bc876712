/*
 * Drives outline highlighting for an object or a player through HighlightingSystem Highlighter
 * components. RefreshRenderers, called from Start, gathers child renderers apart from VFX-tagged
 * ones, adds Highlighters where missing and collects them. SetOutline and DisableOutline set
 * isOutlined, and LateUpdate turns that flag into Hover or Off every frame. SetTutorialOutline
 * starts a gradient tween that LateUpdate does not switch off until DisableTutorialOutline stops
 * it. Player instances light up when any of the player's outlines is outlined.
 */
using HighlightingSystem;
using UnityEngine;
using System.Collections.Generic;

public class OutlineObject : MonoBehaviour
{
    public Renderer[] renderers;
    public bool isPlayer;
    public bool isOutlined;
    public bool isTutorialed;

    public PlayerStateManager player;

    private Color colorTutorial = new Color32(230,230,0,220);
    public Color colorOutline = new Color32 (255, 255, 255, 220);

    /// <summary>
    /// The Highlighters that LateUpdate drives; Contains checks keep duplicates out when
    /// refreshing.
    /// </summary>
    private List<Highlighter> highlighters = new List<Highlighter>();
    void Awake()
    {
        if (Game.instance == null)
            return;
    }

    // Use this for initialization
    void Start()
    {
        // For a set player, renderers is then replaced with all renderers under the parent, and
        // existing Highlighters there become occluders; no Highlighters are added in this step.
        this.RefreshRenderers();

        if (player != null)
        {
            Highlighter hs = null;
            // Uses transform.parent, so this object must have a parent when player is set.
            this.renderers = this.transform.parent.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer ren in this.renderers)
            {
                hs = ren.GetComponent<Highlighter>();
                if(hs != null){
                    hs.occluder = true;
                }
            }

        }
    }

    /// <summary>
    /// Clears isOutlined and, for non-players, collects child renderers, including inactive ones,
    /// into highlighters as non-occluders.
    /// </summary>
    public void RefreshRenderers()
    {
        this.renderers = null;
        this.isOutlined = false;

        if (!this.isPlayer)
        {
            if (this.renderers == null || this.renderers.Length == 0)
            {
                Highlighter hs = null;
                this.renderers = this.GetComponentsInChildren<Renderer>(true);
                foreach (Renderer ren in this.renderers)
                {
                    // VFX-tagged renderers never get a Highlighter here.
                    if(ren.tag == "VFX")
                        continue;

                    hs = ren.GetComponent<Highlighter>();
                    if (hs == null)
                    {
                        hs = ren.gameObject.AddComponent<Highlighter>();
                        highlighters.Add(hs);
                    }else{
                        if (!highlighters.Contains(hs))
                        {
                            highlighters.Add (hs);
                        }
                    }
                    if(hs != null){
                        hs.occluder = false;
                    }
                }

            }
            else
            {
                Highlighter hs = null;
                foreach (Renderer ren in renderers)
                {
                    hs = ren.GetComponent<Highlighter>();
                    if (hs == null)
                    {
                        hs = ren.gameObject.AddComponent<Highlighter>();
                        highlighters.Add(hs);
                    }else{
                        if (!highlighters.Contains(hs))
                        {
                            highlighters.Add (hs);
                        }
                    }
                    if(hs != null){
                        hs.occluder = false;    
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces the list with hs and enables each one; a null array throws.
    /// </summary>
    public void SetHighlighters(Highlighter[] hs)
    {
        highlighters.Clear();

        highlighters.AddRange(hs);
        foreach (Highlighter h in hs)
        {
            h.enabled = true;
        }
    }

    /// <summary>
    /// player must be set. Every renderer under it gets a Highlighter in overlay mode, and the list
    /// is rebuilt from scratch.
    /// </summary>
    public void GrabPlayerRenderers()
    {

        this.renderers = player.gameObject.GetComponentsInChildren<Renderer>(true);
        this.highlighters.Clear();
        for (var i = 0; i < this.renderers.Length; i++)
        {
            Highlighter hs = this.renderers[i].gameObject.GetComponent<Highlighter>();
            if (hs == null)
            {
                hs = this.renderers[i].gameObject.AddComponent<Highlighter>();
            }
            hs.overlay = true;
            this.highlighters.Add(hs);
        }

    }

    public void SetOutline()
    {
        // Returns when there is no engine, or when the selected youtuber is not interactable and
        // the object has no TMonitor or TTelevision. A TBasicPCBuyer skips this gate, even with no
        // engine.
        if (Engine.Get() == null || ( !Engine.Get().IsSelectedYoutuberInteractable() && GetComponent<TMonitor>() == null && GetComponent<TTelevision>() == null ) )
            if (GetComponent<TBasicPCBuyer>() == null)
                return;

        if (player != null)
            return;

        if (player != null)
        {
            if (player.isMom || player.isTechnician || player.isArrow)
                return;
        }
      
        // Stays true until DisableOutline or RefreshRenderers clears it; LateUpdate does not reset
        // it.
        this.isOutlined = true;

    }

    public void SetTutorialOutline(float timeout = -1f)
    {
       
        this.isTutorialed = true;

        foreach (Highlighter hg in highlighters)
        {

            // Colour fixed at colorTutorial, with alpha rising from 0 to 1 across the gradient; it
            // is tweened over 1 second with OutExponential easing.
            Gradient gradient = new Gradient
            {
                colorKeys = new GradientColorKey[] { 
                                new GradientColorKey(colorTutorial, 1f)},
                alphaKeys = new GradientAlphaKey[] { 
                                new GradientAlphaKey (0f, 0f),
                                new GradientAlphaKey(1f, 1f) }
            };


            hg.tweenGradient = gradient;
            hg.tweenEasing = Easing.OutExponential;
            hg.tweenDuration = 1f;
            hg.TweenStart();
        }

        // Cancels any pending disable so that a repeated call restarts the timeout; with a timeout
        // of 0 or less the outline stays until DisableTutorialOutline is called.
        CancelInvoke("DisableTutorialOutline");
        if (timeout > 0f)
            Invoke("DisableTutorialOutline", timeout);


        Transform targetOutline = null;

        // Searches this object and its active descendants, and the first one tagged AnchorIcon
        // gets the tutorial icon.
        Transform[] trs = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in trs)
        {
            if (t.gameObject.tag == "AnchorIcon")
            {
                targetOutline = t;
                break;
            }
        }

        if (targetOutline)
        {
            UIController.instance.uiGame.SetTargetIconTutorialMobile(targetOutline);
            Debug.Log(" Target object Icon Tutorial -> " + this.gameObject.name);
        }

    }

    public void DisableTutorialOutline()
    {
        this.isTutorialed = false;
        foreach (Highlighter hg in highlighters)
        {
            hg.TweenStop();
        }
    }

    void LateUpdate()
    {
        // Objects whose TActionObject reports CheckOutline are outlined again every frame.
        TActionObject tao = GetComponent<TActionObject>();

        if (tao && tao.CheckOutline())
        {
            SetOutline();
        }

        if (!isPlayer)
        {

            if (isOutlined)
            {
                foreach (Highlighter hg in highlighters)
                {
                    hg.overlay = true;
                    hg.Hover(colorOutline);
                }
            }

            else {
                // While isTutorialed is set, Off is skipped so the tutorial tween keeps running;
                // an active outline still applies Hover over it.
                if (!isTutorialed)
                {
                    foreach (Highlighter hg in highlighters)
                    {
                        hg.Off();
                    }
                }
            }
        }
        else
        {
            // Player instances follow player.outlines: if any of them is outlined, this one hovers
            // too, otherwise it is turned off.
            if (!isTutorialed)
            {
                bool found = false;
                for (int i = 0; i < player.outlines.Length; i++)
                {
                    if (player.outlines[i].isOutlined)
                    {
                        found = true;
                        break;
                    }
                }



                if (found)
                {
                    foreach (Highlighter hg in highlighters)
                    {
                        hg.overlay = true;
                        hg.Hover(colorOutline);
                    }
                }else{
                    foreach (Highlighter hg in highlighters)
                    {
                        hg.Off();
                    }
                }
            }
        }
    }

    public void DisableOutline()
    {
        // If the game, main camera or cursor is missing it returns without clearing the flag.
        if (Game.instance == null || Game.instance.cameras == null || Game.instance.cameras.mainCamera == null || GameCursor.instance == null)
            return;

        this.isOutlined = false;
        
    }
}
