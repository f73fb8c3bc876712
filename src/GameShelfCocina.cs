/*
 * Shows purchased Cocina_receta_owned entries on the shelf's boxes, in Id order. cSetBoxes runs as
 * a coroutine started by the base SetBoxes. It loads the list, waits a frame, then requests a
 * cover from CaratulaGenerator for each entry and yields a frame. The callback puts the texture on
 * the box's Renderer material. A second pass activates boxes for entries with a nonzero Id, and a
 * third hides the remaining boxes.
 */
using System.Collections.Generic;
using System.Collections;
using DAO;

public class GameShelfCocina : GameShelf {

	protected override void Awake(){
		base.Awake ();
	}

	protected override IEnumerator cSetBoxes(){
		int recetaNumber = 0;

		List<Cocina_receta_owned> ggos = CocinaRecetaOwnedDAO.GetRecetasOwned(StoreDAO.PuchaseState.Purchased);
		ggos.Sort(delegate (Cocina_receta_owned x, Cocina_receta_owned y){
			return x.Id.CompareTo(y.Id);
		});

		if (ggos == null)
			yield break;

		yield return null;

		// Caps both passes, so 10 recetas on 6 boxes fill only boxes 0 to 5.
		int Maxrecetas = UnityEngine.Mathf.Min (ggos.Count, boxesList.Count);

		Cocina_receta_owned ggo;
		for (int k=0; k < Maxrecetas; k++) {
			ggo = ggos [k];
			if(ggo==null || ggo.Id==0)
				continue;

			try{
				Cocina_receta gm = CocinaLibraryDAO.GetRecetaForID (ggo.Id_receta);
				if (gm != null && boxesList.Count> k ) {

					CaratulaGenerator.Instance.GetCaratulaForReceta(gm, boxesList[k], delegate(UnityEngine.Texture tex, object data)
						{
							if (data != null && data is UnityEngine.GameObject)
							{
								UnityEngine.Renderer rendererAux = (data as UnityEngine.GameObject).GetComponent<UnityEngine.Renderer>();
								if (rendererAux != null && rendererAux.material != null)
								{
									rendererAux.material.mainTexture = tex;
								}
							}
						}, true);

				}
			}catch(System.Exception e){
				// A failure is logged and the loop continues with the next entry.
				UnityEngine.Debug.Log("EXCEPTION: " + e.Message);
			}
			yield return null;
		}

		for (int i = 0; i < Maxrecetas; i++) {
			ggo = ggos [i];
			if(ggo==null || ggo.Id==0)
				continue;

			if (boxesList [i].activeSelf == false)
				boxesList [i].SetActive (true);

			{
				recetaNumber ++;
			}
		}

		// Hiding begins at recetaNumber, so with 5 boxes and 3 valid recetas, boxes 3 and 4 go
		// inactive.
		for (int i = recetaNumber; i < boxesList.Count; i++) {
			if (boxesList [i].activeSelf)
				boxesList [i].SetActive (false);
		}

		yield break;
	}

	/// <summary>
	/// Gets the free game spaces, space for all contents - gamein shelves
	/// </summary>
	/// <returns>The free game spaces.</returns>
	public override int FreeGameSpaces(){
		// Counts GetRecetasOwned without the Purchased filter used in cSetBoxes; e.g. space 20
		// with 12 owned returns 8.
		return (HouseData.recetasSpace [Engine.Get ().current_house] - CocinaRecetaOwnedDAO.GetRecetasOwned().Count);
	}

}
