/*
 * Pools inactive copies of inspector-listed prefabs, keyed by each FactoryItem's name. The
 * Inizialize coroutine rebuilds the dictionary and spreads instantiation over frames, one copy per
 * frame, under a FactoryItems parent. GetFactoryItem hands out the first inactive copy and
 * activates it, growing the pool when none is free. DisposeFactoyItem reparents and deactivates a
 * copy so it can be handed out again. The GetCopyOf methods take a pooled gamemodel and ask
 * CaratulaGenerator to put a cover texture on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ItemsAssigner : MonoBehaviour
{

    /// <summary>
    /// fields
    /// </summary>
    [Header("Items to add factory")]
    public List<FactoryItem> factoryItems;

    /// <summary>
    /// Created only when the Inizialize coroutine body actually runs, and the lookup methods need
    /// it to exist. In each list, inactive entries are free and active ones are in use.
    /// </summary>
    private Dictionary<string, List<GameObject>> dFactoryItems;
    private Transform trFactoryParent;


    /// <summary>
    /// functions
    /// </summary>

    public IEnumerator Inizialize(bool comesFromInit = false)
    {
        dFactoryItems = new Dictionary<string, List<GameObject>>();
        yield return GenerateFactoryItems(comesFromInit);
    }

    /// <summary>
    /// Adds the copy to instances and returns it inactive, with an identity local transform under
    /// parent. A FactoryItem with no prefab only logs a warning and yields null.
    /// </summary>
    GameObject InstantiateOneItem(FactoryItem fact, List<GameObject> instances, Transform parent)
    {
        if (fact.go != null)
        {
            GameObject go = Instantiate(fact.go, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(false);
            instances.Add(go);

            return go;
        }
        else
        {
            Debug.LogWarning(fact.name + " factoryItem. GameObject(go) to instantiate not referenced!!!");
        }

        return null;
    }

    public IEnumerator GenerateFactoryItems(bool comesFromInit = false)
    {
        GameObject goParent = new GameObject("FactoryItems");
        trFactoryParent = goParent.transform;

        int totalNumberItems = factoryItems.Count;

        for (int i = 0; i < factoryItems.Count; i++)
        {
            FactoryItem fact = factoryItems[i];
            if (fact != null)
            {
                List<GameObject> instances = new List<GameObject>();
                // The yield after every copy spreads the work across frames: a quantity of 3 takes
                // three frames for this entry.
                for (int k = 0; k < fact.quantity; k++)
                {
                    InstantiateOneItem(fact, instances, trFactoryParent);
                    yield return null;
                }

                // With a duplicate name, the first list is kept. Later copies are still created
                // under the parent but are never handed out.
                if (!dFactoryItems.ContainsKey(fact.name))
                {
                    dFactoryItems.Add(fact.name, instances);
                }
            }

            if (comesFromInit)
            {
                // Progress runs from 0.2 toward 0.4. With 5 entries, i = 2 gives 0.2 + 0.2 * 2/5 =
                // 0.28 and the last entry gives 0.36. Null entries still advance it.
                float percent = 0.2f + (0.2f * ((float)i / (float)totalNumberItems));
                UILoading.instance.SetPercent(percent);
          
            }
        }
    }

    public GameObject GetCopyOfGame(int id)
    {
        // Checking the key first keeps GetFactoryItem from registering an empty gamemodel list
        // when no such entry was configured.
        if (!dFactoryItems.ContainsKey("gamemodel") || dFactoryItems["gamemodel"] == null)
            return null;

        GameObject go = GetFactoryItem("gamemodel");

        if (go)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(true);


            // The callback casts data to GameObject and sets that object's renderer main texture;
            // a null data or a missing renderer is skipped.
            CaratulaGenerator.Instance.GetCaratulaForGame(GamingGameLibraryDAO.GetGameForID(id), go, (Texture tex, System.Object data) =>
            {
                if (data != null)
                {
                    Renderer r = (data as GameObject).GetComponent<Renderer>();
                    if (r != null && r.material != null)
                    {
                        r.material.mainTexture = tex;
                    }
                }

            }, true);
        }

        return go;
    }

    public GameObject GetCopyOfSong(int id)
    {
        if (!dFactoryItems.ContainsKey("gamemodel") || dFactoryItems["gamemodel"] == null)
            return null;

        GameObject go = GetFactoryItem("gamemodel");

        if (go)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(true);

            CaratulaGenerator.Instance.GetCaratulaForSong(MusicLibraryDAO.GetSongForID(id), go, (Texture tex, System.Object data) =>
            {
                if (data != null)
                {
                    Renderer r = (data as GameObject).GetComponent<Renderer>();
                    if (r != null)
                    {
                        r.material.mainTexture = tex;
                    }
                }
            }, true);
        }

        return go;
    }

    public GameObject GetCopyOfReceta(int id)
    {
        if (!dFactoryItems.ContainsKey("gamemodel") || dFactoryItems["gamemodel"] == null)
            return null;

        GameObject go = GetFactoryItem("gamemodel");

        if (go)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(true);

            CaratulaGenerator.Instance.GetCaratulaForReceta(CocinaLibraryDAO.GetRecetaForID(id), go, (Texture tex, System.Object data) =>
            {
                (data as GameObject).GetComponent<Renderer>().material.mainTexture = tex;
            }, true);
        }

        return go;
    }


    /// <summary>
    /// Reparenting under the pool root and deactivating the copy makes GetFactoryItem treat it as
    /// free again.
    /// </summary>
    public void DisposeFactoyItem(GameObject go)
    {
        if (!go)
            return;

        go.transform.SetParent(trFactoryParent);
        go.SetActive(false);
    }

    public GameObject GetFactoryItem(string name)
    {
        if (!dFactoryItems.ContainsKey(name))
        {
            Debug.Log("FACTORY ITEMS NO CONTENIA " + name + " asi que llamamos a INIZIALIZE");
            // Inizialize is a coroutine; calling it without StartCoroutine does not run its body,
            // so an empty list is registered here and the pool grows on demand below.
            Inizialize();
            dFactoryItems.Add(name, new List<GameObject>());
        }

        // Takes the first free copy, skipping destroyed (null) entries and active ones.
        GameObject go = dFactoryItems[name].Find(g => g != null && !g.activeSelf);

        if (go == null)//para cuando pides muchos de golpe y no le ha dado tiempo a crearlos con el yield
            Inizialize();

        go = dFactoryItems[name].Find(g => g != null && !g.activeSelf);

        if (go == null)
        {
            // An object made here comes back inactive, because InstantiateOneItem deactivates
            // every copy; pooled hits are activated below.
            go = InstantiateNewItem(name);
            return go;
        }
        else
        {
            go.SetActive(true);
        }

        return go;
    }

    GameObject InstantiateNewItem(string name)
    {
        // Looks up the configuration by name, and an unknown name returns null. Each new copy gets
        // its own new FactoryItems parent object and joins the pool list.
        FactoryItem f = factoryItems.Find(it => it != null && it.name == name);

        if (f != null)
        {
            GameObject nullParent = new GameObject("FactoryItems");
            GameObject go = InstantiateOneItem(f, dFactoryItems[name], nullParent.transform);
            return go;
        }
        return null;
    }

    [Serializable]
    public class FactoryItem
    {
        public string name;
        public GameObject go;
        public int quantity;

        public FactoryItem()
        {
            name = string.Empty;
            go = null;
            quantity = 0;
        }
    }
}
