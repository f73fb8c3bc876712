/*
 * Builds a character's look from an AvatarData. cCustomize picks a prefab and texture for each
 * cloth type, instantiates the pieces under the SkinnedMeshCombiner's object, tints and textures
 * their materials, rebinds skinned pieces to the shared skeleton's bones, and sets up the body and
 * face animators. Before rebuilding, it saves the body and face animation state so playback can
 * resume at the same frame. Pieces stay in usedGameObjects between calls: they are reused while
 * the prefab name still matches and destroyed when their type gets no prefab. CombineCurrent then
 * moves the character to the origin, hides the separate renderers and lets the combiner merge
 * them. ReleaseMemory drops the cached references and unloads unused assets.
 */
using DAO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerCustomizer : MonoBehaviour
{
    /// <summary>
    /// Invoked once at the end of cCustomize, when one is given.
    /// </summary>
    public delegate void Callback_OnFinishedCustomize();

    /// <summary>
    /// Invoked after cCombine has restored the transform.
    /// </summary>
    public delegate void Callback_OnSinishedCombine();

    /// <summary>
    /// Owns the skeleton root (root, built from originalRoot). Every piece is parented under its
    /// object, and it does the merging in cCombine.
    /// </summary>
    public SkinnedMeshCombiner smc;

    /// <summary>
    /// Body animators already configured by AddAnimator. Awake replaces any list assigned in the
    /// inspector with an empty one.
    /// </summary>
    public List<Animator> animatorsBasic;
    /// <summary>
    /// Fetched from smc.root only while null. originalBones is filled from it at the same time.
    /// </summary>
    private BipedBones bipedBones;

    /// <summary>
    /// Rebuilt on every cCustomize with one entry per loaded cloth type. Values may be null.
    /// </summary>
    private Dictionary<CustomizerDAO.ClothType, Texture> usedTextures = new Dictionary<CustomizerDAO.ClothType, Texture>();
    private Dictionary<CustomizerDAO.ClothType, UnityEngine.Object> usedPrefabs = new Dictionary<CustomizerDAO.ClothType, UnityEngine.Object>();
    /// <summary>
    /// Not cleared by cCustomize, so a piece whose prefab did not change is reused instead of
    /// instantiated again.
    /// </summary>
    private Dictionary<CustomizerDAO.ClothType, GameObject> usedGameObjects = new Dictionary<CustomizerDAO.ClothType, GameObject>();
    /// <summary>
    /// Keyed by bone name and used to point equipment meshes at the shared skeleton's bones.
    /// </summary>
    private Dictionary<string, Transform> originalBones; //two bones.. one of them is in localizable and the other in the prefab. We keep position of the prefab
    //one or the other depending on the bone chosen. This is only necessary for the equipment, not the body

    private AvatarData currentAvatar;

    /// <summary>
    /// This and the two controllers below are reloaded from resource paths on each cCustomize. They
    /// may be null if a path holds no asset of that type.
    /// </summary>
    private UnityEngine.Avatar myAvatar;
    private RuntimeAnimatorController animController;
    private RuntimeAnimatorController animControllerExpression;

    /// <summary>
    /// Saved body state: layer 0 state hash and normalized time. It is replayed only when
    /// revertToOriginalAnimatorFrame is set.
    /// </summary>
    private float lastNormalizedTime;
    private int lastAnimation;
    private bool revertToOriginalAnimatorFrame;
    /// <summary>
    /// The same saved state for the face Animator on the eye bone.
    /// </summary>
    private int lastFaceAnimation;
    private float lastFaceNormalized;
    private bool revertToOriginalFrameFace;

    /// <summary>
    /// Set from the eye bone's Animator near the end of each cCustomize. SetAnimatorExpression can
    /// replace it until the next call.
    /// </summary>
    private Animator animExpression;

    /// <summary>
    /// Female and other non-male avatars try this path with " fem" appended.
    /// </summary>
    public string animator_controller_to_use = "Animator/Bip Controller";

    public bool useFaceAnimations = true;
    public string animator_face_to_use = "Animator/Face Controller";

    public void Awake()
    {
        // Replaces any list assigned in the inspector, so animators are only ever added by
        // AddAnimator.
        animatorsBasic = new List<Animator>();
    }

    public bool isReadyToCombine()
    {
        // True when the first child has no SkinnedMeshRenderer. At least one child is required,
        // since GetChild(0) throws otherwise.
        return transform.GetChild(0).GetComponent<SkinnedMeshRenderer>() == null;
    }

    public AvatarData GetCurrentAvatar()
    {
        return currentAvatar;
    }

    public void Customize(AvatarData data, Callback_OnFinishedCustomize _callback = null, bool visibleOnFinish = false)
    {
        // ignoreEventsListener is false here, so AddAnimator attaches a
        // CharacterAnimationEventsHandler when one is missing.
        StartCoroutine(cCustomize(data, _callback, visibleOnFinish, false));
    }

    public void CombineCurrent(bool packMaterials = false, int texResolution = 1024, Callback_OnSinishedCombine callback = null)
    {
        // packMaterials defaults to false here, but to true when cCombine is started directly.
        StartCoroutine(cCombine(packMaterials, texResolution, callback));
    }

    public IEnumerator cCombine(bool packMaterials = true, int texResolution = 1024, Callback_OnSinishedCombine callback = null)
    {
        // The character sits at the world origin with no rotation while the combiner runs. The
        // saved pose is restored only after that coroutine completes.
        Vector3 originalPosition = transform.position;
        Quaternion originalQuaternion = transform.rotation;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;

        SkinnedMeshRenderer[] smRenderers = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(); // get all children of applyPath where I will be looking for skinned meshes
        for (int i = 0; i < smRenderers.Length; i++)
        {
            // Every separate skinned renderer stays hidden. Afterwards only the combiner's own
            // renderer is re-enabled.
            smRenderers[i].enabled = false;
        }

        smc.packMaterials = packMaterials;
        smc.textureSize = texResolution;
        yield return StartCoroutine(smc.cCombine());

        transform.position = originalPosition;
        transform.rotation = originalQuaternion;

        // Nothing is enabled when the combiner holds no renderer.
        if (smc.GetSMR() != null)
            smc.GetSMR().enabled = true;

        if (callback != null)
            callback();
    }

    public IEnumerator cCustomize(AvatarData data, Callback_OnFinishedCustomize _callback = null, bool visibleOnFinish = true, bool ignoreEventsListener = false)
    {
        // Per-call state is reset here, but usedGameObjects is not cleared, so pieces from the
        // previous call can be reused below.
        currentAvatar = data;
        usedTextures.Clear();
        usedPrefabs.Clear();
        myAvatar = null;
        animController = null;
        animControllerExpression = null;
        revertToOriginalAnimatorFrame = false;
        revertToOriginalFrameFace = false;

        //Save the previous avatar's animator frame before it's destroyed so we can revert the change
        if (smc.gameObject)
        {
            // The body Animator is looked for on the combiner's object, then in its children.
            // Finding one marks the frame for restoring even when it is not initialized. In that
            // case the hash and time saved by an earlier call are reused.
            Animator a = smc.gameObject.GetComponent<Animator>();
            if (a != null)
            {
                if (a.isInitialized)
                {
                    AnimatorStateInfo info = a.GetCurrentAnimatorStateInfo(0);
                    lastNormalizedTime = info.normalizedTime;
                    lastAnimation = info.fullPathHash;
                }
                revertToOriginalAnimatorFrame = true;
            }
            else
            {
                a = smc.GetComponentInChildren<Animator>();
                if (a != null)
                {
                    if (a.isInitialized)
                    {
                        AnimatorStateInfo info = a.GetCurrentAnimatorStateInfo(0);
                        lastNormalizedTime = info.normalizedTime;
                        lastAnimation = info.fullPathHash;
                    }
                    revertToOriginalAnimatorFrame = true;
                }
            }

            //The same for the face
            if (smc.root)
            {
                // The skeleton root must carry BipedBones with an eye bone holding an Animator.
                // Without them this line throws.
                Animator faceAnim = smc.root.gameObject.GetComponent<BipedBones>().eyeBone.GetComponent<Animator>();
                if (faceAnim.isInitialized)
                {
                    AnimatorStateInfo info = faceAnim.GetCurrentAnimatorStateInfo(0);
                    lastFaceAnimation = info.fullPathHash;
                    lastFaceNormalized = info.normalizedTime;
                }
                revertToOriginalFrameFace = true;
            }
        }

        //Find the items of set 3
        List<Cloth_item> trooperItems = ClothDAO.GetAll().FindAll(cl => cl.Type == 13 && cl.Dresscode == 3
                                                                && (cl.Dresscode_color == 21 || cl.Dresscode_color == 22 || cl.Dresscode_color == 23));

        // Starts true and turns false when any worn piece matches a listed item by type and cloth
        // id. False makes the first loop skip beard, glasses and piercing.
        bool hasTrooperSet = true;

        //If the player has a trooper item - he won't be able to wear the protections
        if (data.pieces.Exists(pi => { return trooperItems.Exists(cl => { return cl.Type == pi.Enum_type && cl.Id == pi.Id_cloth; }); }))
        {
            hasTrooperSet = false;
        }

        SkinnedMeshRenderer prevSkinnedRender = smc.GetComponent<SkinnedMeshRenderer>();
        // A leftover merged renderer means the previous look was combined. That renderer, its
        // Animator and the whole skeleton are removed so a fresh skeleton is built, and the saved
        // body frame is not replayed.
        if (prevSkinnedRender != null)
        {
            revertToOriginalAnimatorFrame = false;
            Destroy(prevSkinnedRender);
            Destroy(smc.GetComponent<Animator>());

            DestroyImmediate(smc.root);
        }

        //creating the basic body with its skeleton
        if (!smc.root)
        {
            // A fresh skeleton is made from originalRoot, named Bip001 and parented without
            // keeping its world position.
            smc.root = InstantiatePrefab(smc.originalRoot);
            smc.root.name = "Bip001";
            smc.root.transform.SetParent(smc.transform, false);
        }

        string avatarPath = data.GetAvatarPath();
        myAvatar = CustomizerDAO.GetObjectAtPath(avatarPath) as UnityEngine.Avatar;

        // For example, a female avatar first tries "Animator/Bip Controller fem". If that does not
        // load as a controller, it falls back to "Animator/Bip Controller".
        var animControllerPath = data.sex == AvatarData.ESex.Male ? animator_controller_to_use : animator_controller_to_use + " fem";
        animController = CustomizerDAO.GetObjectAtPath(animControllerPath) as RuntimeAnimatorController;

        if (animController == null)
            animController = CustomizerDAO.GetObjectAtPath(animator_controller_to_use) as RuntimeAnimatorController;

        string faceController = animator_face_to_use;
        animControllerExpression = CustomizerDAO.GetObjectAtPath(faceController) as RuntimeAnimatorController;

        if (bipedBones == null)
        {
            bipedBones = smc.root.gameObject.GetComponent<BipedBones>();
            originalBones = bipedBones.GetBones();
        }

        //Save texture and prefab for each element. This does not add them to the character
        for (int i = 0; i < CustomizerDAO.ClothDataValuesHelper.Length; i++)
        {
            // First pass: this only loads assets. Each type not skipped gets an entry in both
            // dictionaries. Since they were cleared above, Add throws if ClothDataValuesHelper
            // lists a type twice.
            var cloth = CustomizerDAO.ClothDataValuesHelper[i];
            if (!hasTrooperSet)
            {
                if (cloth == CustomizerDAO.ClothType.beard
                 || cloth == CustomizerDAO.ClothType.glasses
                 || cloth == CustomizerDAO.ClothType.piercing)
                {
                    continue;
                }
            }

            string generic_prefab = string.Empty;
            // Hair is skipped when the avatar has a hat part. It then has no entry, so the second
            // pass destroys any hair object kept from before.
            if (cloth == CustomizerDAO.ClothType.hair && data.GetGenericPartAndTexture(ref generic_prefab, CustomizerDAO.ClothType.hat) != string.Empty)
                continue;

            string generic_texture = string.Empty;
            // The return value is the prefab path, and the texture path comes back through
            // generic_texture, matching how both are loaded below.
            string prefab = data.GetGenericPartAndTexture(ref generic_texture, cloth);

            //If no clothing generic is found, find the base values and assign them
            if (prefab == string.Empty)
            {
                // Only torso, legs, shoes and head fall back to a base item for the avatar's sex.
                // The first choice is model 0 with variation 0 and color 0, then any model 0.
                // Other types stay without a prefab.
                if (cloth == CustomizerDAO.ClothType.torso
                 || cloth == CustomizerDAO.ClothType.legs
                 || cloth == CustomizerDAO.ClothType.shoes
                 || cloth == CustomizerDAO.ClothType.head)
                {
                    Cloth_item baseCloth = ClothDAO.dClothItems[cloth].Find(c => { return c.Sex == (long)data.sex && c.Model == 0 && c.Variation == 0 && c.Color == 0; });
                    if (baseCloth == null)
                    {
                        baseCloth = ClothDAO.dClothItems[cloth].Find(c => { return c.Sex == (long)data.sex && c.Model == 0; });
                    }
                    if (baseCloth != null)
                    {
                        prefab = baseCloth.Path_prefab;
                        generic_texture = baseCloth.Path_texture;
                    }
                }
            }

            // The lookup result is stored even when null. A null prefab makes the second pass
            // destroy any object kept for this type.
            UnityEngine.Object prefabObject = CustomizerDAO.GetObjectAtPath(prefab);
            UnityEngine.Object textureObject = generic_texture != string.Empty ? CustomizerDAO.GetObjectAtPath(generic_texture) : null;

            usedPrefabs.Add(cloth, prefabObject);
            usedTextures.Add(cloth, textureObject as Texture);
        }

        //add skin and assign it to be used by the rest of the components
        Color skinCol = data.GetCurrentColor(CustomizerDAO.ClothType.skin);

        //Add all gameobjects if they have prefabs
        for (int i = 0; i < CustomizerDAO.ClothDataValuesHelper.Length; i++)
        {
            // Second pass: builds or reuses one object per type. Skin and eyebrows never get an
            // object here, though the skin texture still feeds materials named with skin.
            var cloth = CustomizerDAO.ClothDataValuesHelper[i];
            switch (cloth)
            {
                case CustomizerDAO.ClothType.skin:
                case CustomizerDAO.ClothType.eyebrows:
                    continue;
            }

            if (usedPrefabs.ContainsKey(cloth))
            {
                var prefabOb = usedPrefabs[cloth];
                if (prefabOb)
                {
                    GameObject go;
                    if (!usedGameObjects.ContainsKey(cloth))
                    {
                        usedGameObjects.Add(cloth, InstantiatePrefab(prefabOb));
                        go = usedGameObjects[cloth];
                    }
                    else
                    {
                        // A kept object survives only while its name still contains the prefab
                        // name, which InstantiatePrefab copies onto it. For example, an object
                        // named hat_03 is kept for prefab hat_03 but replaced for hat_04. Eyes and
                        // mouth are always rebuilt.
                        if (!usedGameObjects[cloth].name.Contains(prefabOb.name) || cloth == CustomizerDAO.ClothType.mouth || cloth == CustomizerDAO.ClothType.eyes)
                        { //for some of them, we always re-instantiate
                            DestroyImmediate(usedGameObjects[cloth]);
                            usedGameObjects.Remove(cloth);
                            usedGameObjects.Add(cloth, InstantiatePrefab(prefabOb));
                            go = usedGameObjects[cloth];
                        }
                        else
                        {
                            go = usedGameObjects[cloth];
                        }
                    }

                    if (go)
                    {
                        Renderer subRenderer = go.GetComponentInChildren<Renderer>();
                        if (subRenderer == null)
                        {
                            // A piece without any Renderer stays in usedGameObjects but is not
                            // styled, and eyes or mouth are then not moved to the eye bone.
                            continue;
                        }
                        // Only the first Renderer found is styled. It is hidden meanwhile, and
                        // every renderer under this object is enabled again near the end.
                        subRenderer.enabled = false;
                        Color cloth_color = data.GetCurrentColor(cloth);

                        // Renderer.materials returns this renderer's own material instances, so
                        // the edits below do not change the shared material assets.
                        foreach (Material mat in subRenderer.materials)
                        {
                            // Shaders are swapped only when Game.instance exists and its place is
                            // null. Sprites, eyes, mouth and materials named sinafeitar are never
                            // swapped. Shaders whose name contains Double get the double-sided
                            // shader when it is set; otherwise the default shader is used if set.
                            if (Game.instance != null)
                                if (Game.instance.place == null)
                            {
                                if (!(subRenderer is SpriteRenderer))
                                {
                                    if (cloth != CustomizerDAO.ClothType.eyes && cloth != CustomizerDAO.ClothType.mouth && !mat.name.Contains("sinafeitar"))
                                    {
                                        if (mat.shader.name.Contains("Double") && Game.instance.myShaderDoubleSided != null)
                                        {
                                            mat.shader = Game.instance.myShaderDoubleSided;
                                        }
                                        else if (Game.instance.myShader != null)
                                            mat.shader = Game.instance.myShader;
                                    }
                                }
                            }

                            bool exceptionHairAndHat = false;
                            // Hat materials whose name ends in _10, _01 or _04, after removing "
                            // (Instance)" and spaces, take the hair color. They then skip every
                            // texture, color and emission step below. For example, "hat 2_01
                            // (Instance)" becomes "hat2_01", whose last part is "01".
                            if (cloth == CustomizerDAO.ClothType.hat)
                            {
                                string name = mat.name.Replace(" (Instance)", string.Empty);
                                name = name.Replace(" ", string.Empty);
                                string[] splits = name.Split('_');
                                if (splits.Length > 0)
                                {
                                    string endPart = splits[splits.Length - 1];
                                    if (endPart == "10" || endPart == "01" || endPart == "04")
                                    {
                                        mat.color = data.GetCurrentColor(CustomizerDAO.ClothType.hair);
                                        exceptionHairAndHat = true;
                                    }
                                }
                            }
                            if (!exceptionHairAndHat)
                            {
                                // Skin-named materials take the skin texture, and the skin color
                                // unless the piece is the eyes. A stored null texture clears
                                // mainTexture.
                                if (mat.name.Contains("skin"))
                                {
                                    if (usedTextures.ContainsKey(CustomizerDAO.ClothType.skin))
                                    {
                                        mat.mainTexture = usedTextures[CustomizerDAO.ClothType.skin];
                                    }
                                    if (cloth != CustomizerDAO.ClothType.eyes)
                                    {
                                        mat.color = skinCol;
                                    }
                                }
                                else
                                {
                                    // Other materials take their own type's texture. They also
                                    // take the type's color, except on eyes or when the name
                                    // contains nocol in any letter case.
                                    if (usedTextures.ContainsKey(cloth))
                                    {
                                        mat.mainTexture = usedTextures[cloth];
                                    }



                                    if (cloth != CustomizerDAO.ClothType.eyes)
                                    {
                                        if( mat.name.ToLower( ).Contains( "nocol" ) == false )
                                        {
                                            mat.color = cloth_color;
                                        }
                                    }
                                }

                                if (mat.name.Contains("cloth_whiteBase"))
                                {
                                    // The emission keeps the cloth color's hue, doubles its
                                    // saturation capped at 1, and fixes value at 0.2. For example,
                                    // s 0.3 becomes 0.6 and s 0.7 becomes 1.
                                    float h, s, v;
                                    UtilsColor.RGBToHSV(cloth_color, out h, out s, out v);
                                    s = s * 2f;
                                    if (s > 1f)
                                    {
                                        s = 1f;
                                    }
                                    v = 0.2f;
                                    mat.SetColor("_EmissionColor", UtilsColor.HSVToRGB(h, s, v));
                                }

                                // The main texture serves as the emission map unless a matching
                                // _brillo texture is found below.
                                mat.SetTexture("_EmissionMap", mat.mainTexture);
                                if (mat.name.Contains("brillo"))
                                {
                                    // The path is folder plus main texture name plus "_brillo".
                                    // The folder is textures/hair/ for hair, textures/comple/ for
                                    // beard, and none otherwise. For example, hair texture hair_05
                                    // gives textures/hair/hair_05_brillo.
                                    string brillo_path = string.Empty;
                                    if (cloth == CustomizerDAO.ClothType.hair)
                                    {
                                        brillo_path = "textures/hair/";
                                    }
                                    else if (cloth == CustomizerDAO.ClothType.beard)
                                    {
                                        brillo_path = "textures/comple/";
                                    }
                                    UnityEngine.Object brillo_texture = CustomizerDAO.GetObjectAtPath(brillo_path + mat.mainTexture.name + "_brillo");
                                    if (brillo_texture != null)
                                    {
                                        mat.SetTexture("_EmissionMap", brillo_texture as Texture);
                                    }
                                }
                            }
                        }

                        // Eyes and mouth are moved under the eye bone with fixed local offsets,
                        // rotation and unit scale, so they follow that bone.
                        if (cloth == CustomizerDAO.ClothType.eyes)
                        {
                            go.name = "eyes_m_base";
                            go.transform.SetParent(smc.root.GetComponent<BipedBones>().eyeBone, true);
                            go.transform.localPosition = new Vector3(1.161f, 0.019f, 0.0f);
                            go.transform.localRotation = Quaternion.Euler(360.0f, -90.00009f, 179.9999f);
                            go.transform.localScale = Vector3.one;
                        }
                        else if (cloth == CustomizerDAO.ClothType.mouth)
                        {
                            go.transform.SetParent(smc.root.GetComponent<BipedBones>().eyeBone, true);
                            go.name = "mouth_m_base";
                            go.transform.localPosition = new Vector3(1.160961f, 0.01934419f, 0);
                            go.transform.localRotation = Quaternion.Euler(360.0f, -90.00009f, 179.999f);
                            go.transform.localScale = Vector3.one;
                        }
                    }
                }
                else
                {
                    // A type whose prefab loaded as null loses the object kept from the previous
                    // call.
                    if (usedGameObjects.ContainsKey(cloth))
                    {
                        DestroyImmediate(usedGameObjects[cloth]);
                        usedGameObjects.Remove(cloth);
                    }
                }
            }
            else
            {
                // A type with no entry at all, such as skipped hair or protections, also loses any
                // kept object.
                if (usedGameObjects.ContainsKey(cloth))
                {
                    DestroyImmediate(usedGameObjects[cloth]);
                    usedGameObjects.Remove(cloth);
                }
            }
        }
        smc.root.transform.SetAsFirstSibling();

        // isBoss true makes AddAnimator configure the Animator on the combiner's object.
        // ignoreEventsListener decides whether an events handler is attached.
        AddAnimator(smc.gameObject, true, ignoreEventsListener);

        //called after assigning the animator, since their position and scale are calculated once with their bones
        for (int i = 0; i < CustomizerDAO.ClothDataValuesHelper.Length; i++)
        {
            var cloth = CustomizerDAO.ClothDataValuesHelper[i];
            if (usedGameObjects.ContainsKey(cloth))
            {
                var go = usedGameObjects[cloth];
                var smr = go.GetComponentInChildren<Renderer>();
                if (smr is SkinnedMeshRenderer)
                {
                    var smro = smr as SkinnedMeshRenderer;
                    // Each bone is replaced by the skeleton bone of the same name, and a bone with
                    // no match is left out of the new list. The root bone is swapped only when its
                    // name is found.
                    List<Transform> converted = new List<Transform>();
                    if (originalBones.ContainsKey(smro.rootBone.name))
                    {
                        smro.rootBone = originalBones[smro.rootBone.name];
                    }
                    foreach (var b in smro.bones)
                    {
                        if (originalBones.ContainsKey(b.name))
                        {
                            converted.Add(originalBones[b.name]);
                        }
                    }
                    smro.bones = converted.ToArray();
                    // The piece's own Bip001 copy is destroyed at the end of the frame, leaving
                    // the mesh bound to the shared skeleton.
                    var bip = go.transform.Find("Bip001");
                    if (bip)
                    {
                        Destroy(bip.gameObject);
                    }
                }
            }
        }

        // Destroyed animators compare equal to null in Unity and are pruned before replay.
        animatorsBasic.RemoveAll(an => an == null);
        foreach (Animator anim in animatorsBasic)
        {
            if (anim.enabled)
            {
                //We return to the original animation frame
                if (revertToOriginalAnimatorFrame)
                {
                    // An enabled animator resumes the saved state at its normalized time only if
                    // the controller has that state; otherwise nothing is played. When nothing was
                    // saved, anim_stand_idle starts from 0.
                    if (anim.HasState(0, lastAnimation))
                    {
                        anim.Play(lastAnimation, 0, lastNormalizedTime);
                    }
                }
                else
                {
                    anim.Play("anim_stand_idle", 0, 0);
                }
            }
        }

        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            // This re-enables the renderers hidden during styling, and any others under this
            // object.
            renderers[i].enabled = true;
        }

        animExpression = bipedBones.eyeBone.gameObject.GetComponent<Animator>();
        

        if (revertToOriginalFrameFace)
        {
            //We return to the original animation frame
            if (animExpression.HasState(0, lastFaceAnimation))
            {
                animExpression.Play(lastFaceAnimation, 0, lastFaceNormalized);
            }
        }


        // Setting null first forces the controller to be assigned again even when it is the same
        // asset. That resets the face animator, so the saved frame is played again afterwards.
        animExpression.runtimeAnimatorController = null;
        animExpression.runtimeAnimatorController = animControllerExpression;

        if (revertToOriginalFrameFace) //We need to make the avatar update. Cannot do from Awake()
        {
            animExpression.Play(lastFaceAnimation, 0, lastFaceNormalized);
        }

        // cCustomize never yields before this point, so when started through StartCoroutine the
        // callback runs before StartCoroutine returns.
        if (_callback != null)
        {
            _callback();
        }
        yield break;
    }

    public Animator GetAnimatorExpression()
    {
        return animExpression;
    }

    public void SetAnimatorExpression(Animator _animExpression)
    {
        // The next cCustomize overwrites this with the eye bone's Animator.
        animExpression = _animExpression;
    }

    public void ReleaseMemory(bool didPackMaterials)
    {
        // Textures are kept unless materials were packed.
        if (didPackMaterials)
        {
            usedTextures.Clear();
        }

        usedPrefabs.Clear();
        // Objects are forgotten, not destroyed, so a later cCustomize instantiates new copies
        // instead of reusing them.
        usedGameObjects.Clear();

        Resources.UnloadUnusedAssets();
    }

    private void AddExtras()
    {
        // Builds separate eye and mouth copies under the eye bone from the loaded prefabs and
        // leaves their renderers disabled. usedTextures is indexed directly here, so the skin,
        // eyes and mouth entries must exist. The eye offset uses 0.025 in y, while cCustomize uses
        // 0.019.
        if (usedPrefabs.ContainsKey(CustomizerDAO.ClothType.eyes))
        {
            var eyesPrefab = usedPrefabs[CustomizerDAO.ClothType.eyes];
            if (eyesPrefab)
            {
                GameObject go = InstantiatePrefab(eyesPrefab);
                if (go)
                {
                    Renderer subRenderer = go.GetComponentInChildren<Renderer>();
                    subRenderer.enabled = false;

                    foreach (Material mat in subRenderer.materials)
                    {
                        if (mat.name.Contains("skin"))
                        {
                            mat.mainTexture = usedTextures[CustomizerDAO.ClothType.skin];
                        }
                        else
                        {
                            mat.mainTexture = usedTextures[CustomizerDAO.ClothType.eyes];
                        }
                    }

                    go.name = "eyes_m_base";
                    go.transform.SetParent(smc.root.GetComponent<BipedBones>().eyeBone, true);

                    go.transform.localPosition = new Vector3(1.161f, 0.025f, 0.0f);
                    go.transform.localRotation = Quaternion.Euler(360.0f, -90.00009f, 179.9999f);
                    go.transform.localScale = Vector3.one;
                }
            }
        }
        if (usedPrefabs.ContainsKey(CustomizerDAO.ClothType.mouth))
        {
            var mouthPrefab = usedPrefabs[CustomizerDAO.ClothType.mouth];
            if (mouthPrefab)
            {
                GameObject go = InstantiatePrefab(mouthPrefab);
                if (go)
                {
                    Renderer subRenderer = go.GetComponentInChildren<Renderer>();
                    subRenderer.enabled = false;

                    foreach (Material mat in subRenderer.materials)
                    {
                        if (mat.name.Contains("skin"))
                        {
                            mat.mainTexture = usedTextures[CustomizerDAO.ClothType.skin];
                        }
                        else
                        {
                            mat.mainTexture = usedTextures[CustomizerDAO.ClothType.mouth];
                        }
                    }

                    go.transform.SetParent(smc.root.GetComponent<BipedBones>().eyeBone, true);
                    go.name = "mouth_m_base";

                    go.transform.localPosition = new Vector3(1.160961f, 0.01934419f, 0f);
                    go.transform.localRotation = Quaternion.Euler(360.0f, -90.00009f, 179.9999f);
                    go.transform.localScale = Vector3.one;
                }
            }
        }
    }

    /// <summary>
    /// Only the isBoss path does anything. Each Animator gets its avatar and controller when first
    /// added or when they change, and AlwaysAnimate keeps it animating when off screen.
    /// </summary>
    private void AddAnimator(GameObject go, bool isBoss, bool ignoreEventsListener = false)
    {
        if (go)
        {
            if (isBoss)
            {
                //Add the basic animation set to the existing animator
                Animator animhero = go.GetComponent<Animator>();
                if (animhero == null)
                {
                    return;
                }
                if (!animatorsBasic.Contains(animhero) || animhero.avatar != myAvatar || animhero.runtimeAnimatorController != animController)
                {
                    animhero.avatar = myAvatar;
                    // Setting null first makes Unity bind the controller again even when the same
                    // asset is reassigned.
                    animhero.runtimeAnimatorController = null;
                    animhero.runtimeAnimatorController = animController;
                }
                if (!animatorsBasic.Contains(animhero))
                {
                    animhero.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                    animatorsBasic.Add(animhero);
                }

                if (!ignoreEventsListener)
                {
                    // The handler is added at most once. ignoreEventsListener only prevents adding
                    // one; it does not remove an existing one.
                    CharacterAnimationEventsHandler animEvents = animhero.gameObject.GetComponent<CharacterAnimationEventsHandler>();
                    if (animEvents == null)
                    {
                        animhero.gameObject.AddComponent<CharacterAnimationEventsHandler>();
                    }
                }
            }
        }
    }

    private GameObject InstantiatePrefab(UnityEngine.Object prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        // Copies take the prefab's exact name, without Unity's "(Clone)" suffix. cCustomize's
        // reuse check compares against that name. Each copy is then reset to the combiner's local
        // origin with unit scale.
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        go.name = prefab.name;
        go.transform.SetParent(smc.transform, true);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        return go;
    }
}
