using UnityEngine;

/// <summary>
/// Entry point of the "Descarga" scene: frees player data and unused assets, then continues to the
/// requested scene.
/// </summary>
public class LoaderDescarga : MonoBehaviour
{
    private void Start()
    {
        if(Game.instance != null)
        {
            Game.instance.ReleaseLoadedPlayers();
        }


        // Runs after ReleaseLoadedPlayers so that assets referenced by the released players can
        // also be unloaded.
        Resources.UnloadUnusedAssets();


        Loader.LoadSceneDescarga();
    }
}
