/*
 * Keeps one persistent loader and a shared cache of sprites keyed by resource path. cLoadUIImages
 * creates the cache, so it must run before GetImage. On a cache miss, GetImage loads a whole
 * Resources folder and wraps each texture in a sprite under a path key. It then looks the key up
 * again and returns an empty image when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AssetsLoader : MonoBehaviour
{

    #region Singelton
    private static AssetsLoader _instance;
    public static AssetsLoader Instance
    {
        get
        {
            // An existing loader in the scene is reused; only if none exists is a hidden object
            // created that survives scene loads.
            if (_instance == null)
            {
                _instance = FindObjectOfType<AssetsLoader>();
                if (_instance == null)
                {
                    GameObject go = new GameObject("Assets");
                    go.hideFlags = HideFlags.HideAndDontSave;
                    _instance = go.AddComponent<AssetsLoader>();
                }
            }
            return _instance;
        }
    }
    #endregion

    virtual public void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // A second loader destroys itself, so the first one stays the instance.
        if (_instance == null || _instance == this)
            _instance = this;
        else
            Destroy(gameObject);
    }

    static Dictionary<string, MyImage> images;

    public IEnumerator cLoadUIImages()
    {
        // The cache is static, so once it exists later calls skip both the setup and the
        // loading-progress update.
        if (images != null)
            yield break;

        images = new Dictionary<string, MyImage>();
        UILoading.instance.SetPercent(0.55f);

        yield break;
    }

    public MyImage GetImage(string groupName, string imageName = "")
    {
        string path = groupName;
        if (!string.IsNullOrEmpty(imageName))
            path = groupName + "/" + imageName;

        // The load uses groupName, not the full path. With groupName "Store/Other/arrow_face", a
        // texture named arrow_face keeps the key "Store/Other/arrow_face" because the path already
        // contains the name. A texture named other would instead get
        // "Store/Other/arrow_face/other".
        if(!images.ContainsKey(path)){
            Object[] array_textures = Resources.LoadAll(groupName);
            ConvertAndAdd(array_textures, groupName);
        }

        if (images.ContainsKey(path))
        {
            return images[path];
        }

        return new MyImage(null, null);
    }

    static void ConvertAndAdd(Sprite[] _sprites, string _path)
    {
        for (int i = 0; i < _sprites.Length; i++)
        {
            if (_sprites[i] == null)
                continue;

            Debug.Log(_sprites[i].name);
            string key = _path;
            if(!key.Contains(_sprites[i].name))
            {
                key = _path + "/" + _sprites[i].name;
            }
                
            if (images.ContainsKey(key))
                continue;

            MyImage myimg = new MyImage(null, _sprites[i]);

            images.Add(key, myimg);
        }
    }

    static void ConvertAndAdd(Object[] _textures, string _path)
    {
        for (int i = 0; i < _textures.Length; i++)
        {
            if (_textures[i] == null)
                continue;

            Texture tex2D = _textures[i] as Texture;
            if (tex2D == null)
                continue;

            string key = _path;
            if(!key.Contains(tex2D.name))
                key = _path + "/" + tex2D.name;

            // Existing keys are kept, so the first asset stored under a key wins.
            if (images.ContainsKey(key))
                continue;

            Sprite s = null;
            if (_textures[i] is Sprite)
            {
                s = _textures[i] as Sprite;
            }
            else
            {
                // The new sprite covers the whole texture with its pivot at the center.
                s = Sprite.Create(tex2D as Texture2D, new Rect(0, 0, tex2D.width, tex2D.height), new Vector2(0.5f, 0.5f));
            }

            MyImage myimg = new MyImage(null, s);
            images.Add(key, myimg);
        }
    }

	public class  MyImage {
		public Texture2D texture;
        public Sprite sprite;

        public MyImage(Texture2D _texture, Sprite _sprite) {
            texture = _texture;
            sprite = _sprite;
        }
	}

}
