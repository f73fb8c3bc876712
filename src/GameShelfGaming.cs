/*
 * Fills the shelf's boxes with purchased games in Id order, then lays out console objects on one
 * or more shelf levels. cSetBoxes requests covers from CaratulaGenerator one frame at a time and
 * activates boxes for valid entries. It counts those boxes in boxNumber, hides the rest and
 * finally calls SetConsoles. SetConsoles packs each active console first-fit by footprint along
 * the levels and leaves the unused width per level in shelfResting.
 */
using System.Collections.Generic;
using System.Collections;
using DAO;
using UnityEngine;

public class GameShelfGaming : GameShelf {

	public enum shelveOrientation{
		xUp,
		zUp,
		xDown,
		zDown
	}

	public Transform consolesShelf;
	public Transform consolesRefs;
	/// <summary>
	/// Children of consolesRefs keyed by name; a console is placed only when its parent is one of
	/// these.
	/// </summary>
	Dictionary<string, Transform> consoles;
	float[] shelfResting;

	public shelveOrientation orientation = shelveOrientation.zUp;

	/// <summary>
	/// Used by SetConsoles as the usable length per level, the drop between levels, and the gap
	/// before and between consoles.
	/// </summary>
	public float shelveWidth = 1.283f;
	public float shelveHeight = 0.3831f;
	public float shelveSpace = 0.04f;
	public int shelveLevels = 1;

	protected override void Awake(){
		base.Awake ();
		consoles = new Dictionary<string, Transform> ();
		if (consolesRefs != null) {
			foreach (Transform child in consolesRefs) {
				string nn = child.name;
				// A duplicate name is logged, and Add then throws for it.
				if (consoles.ContainsKey (nn)) {
					Debug.Log ("Contains KEY ******************** "+nn);
				}
				consoles.Add (nn, child);
			}
		}
	}

	protected override IEnumerator cSetBoxes(){

		// Reset so GetInitializedGameBoxesNumber reports only this run's count.
		boxNumber = 0;

		List<Gaming_game_owned> ggos = GamingGamesOwnedDAO.GetGamesOwned (StoreDAO.PuchaseState.Purchased);
		ggos.Sort(delegate (Gaming_game_owned x, Gaming_game_owned y){
			return x.Id.CompareTo(y.Id);
		});

		if (ggos == null)
			yield break;
			
		yield return null;

		int MaxGames = UnityEngine.Mathf.Min (ggos.Count, boxesList.Count);

		Gaming_game_owned ggo;
		for (int k=0; k < MaxGames; k++) {
			ggo = ggos [k];
			if(ggo==null || ggo.Id==0)
				continue;

			try{
				DAO.Gaming_game gm = DAO.DAOExcel.Gaming_game.getByid (ggo.Id_game);
				if (gm != null && boxesList.Count> k ) {

					CaratulaGenerator.Instance.GetCaratulaForGame(gm, boxesList[k], delegate(UnityEngine.Texture tex, object data)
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
				Debug.Log("EXCEPTION: " + e.Message);
			}
			yield return null;
		}
		for (int i = 0; i < MaxGames; i++) {
			ggo = ggos [i];
			if(ggo==null || ggo.Id==0)
				continue;

			if (boxesList [i].activeSelf == false)
				boxesList [i].SetActive (true);

			{
				boxNumber ++;
			}
		}

		for (int i = boxNumber; i < boxesList.Count; i++) {
			if (boxesList [i].activeSelf)
				boxesList [i].SetActive (false);
		}

		// Consoles are laid out only after all boxes are set.
		SetConsoles ();
		
		yield break;
	}

	/// <summary>
	/// Gets the free game spaces, space for all contents - gamein shelves
	/// </summary>
	/// <returns>The free game spaces.</returns>
	public override int FreeGameSpaces(){
		return GamingGamesOwnedDAO.FreeGamesSpace();
	}

	public void SetConsoles(){

		Vector3 localPos = Vector3.zero;

		Transform child;
		MeshRenderer mr;

		// Used length per level, starting with a shelveSpace margin.
		float[] resting = new float[shelveLevels];
		for (int i = 0; i < shelveLevels; i++)
			resting [i] = shelveSpace;
		
		Dictionary<GamingPlatformDAO.GamingPlatform, GameObject> conss = Engine.Get().objectsLoader.GetConsoles();
		foreach(GamingPlatformDAO.GamingPlatform plat in conss.Keys) {
			if(!conss[plat].activeSelf)
				continue;
			
			child = conss[plat].transform;
			if( consoles.ContainsValue(child.parent))
			{
				mr = child.GetComponentInChildren<MeshRenderer>();
				// Footprint is the larger of the x and z bounds of the first MeshRenderer found
				// under the console.
				float size_actual = Mathf.Max(mr.bounds.size.x, mr.bounds.size.z);
				int belowshelves = 0;
				// First fit: with width 1.283, level 0 at 1.0 and a 0.4 console, 1.4 exceeds
				// 1.283, so level 1 is tried.
				for ( ; belowshelves < shelveLevels ; belowshelves ++){
					if ( resting [belowshelves] + size_actual <= shelveWidth ) {
						break;
					}
				}
				// No level has room, so this console keeps its current place and state.
				if( belowshelves >= shelveLevels || resting [belowshelves] + size_actual > shelveWidth)
					continue;
				
				// Snaps to the parent origin, then offsets in world space from there.
				child.localPosition = Vector3.zero;
				localPos = child.position;

				float posob = 0f;
				// Offset to the console's center, e.g. 0.04 + 0.3/2 = 0.19.
				float sizes = resting [belowshelves] + size_actual / 2f;
				// From house index 4 on, the row runs along a 30 degree diagonal whatever the
				// orientation. An offset of 0.19 gives about 0.165 in x and 0.095 in z.
				if (Engine.Get ().current_house >= 4) {
					localPos.x += Mathf.Cos (Mathf.Deg2Rad * 30f) * sizes;
					localPos.z += Mathf.Sin (Mathf.Deg2Rad * 30f) * sizes;
				} else {
					if (orientation == shelveOrientation.zUp)
						sizes = resting [belowshelves] + size_actual / 2f;
					if (orientation == shelveOrientation.xUp)
						sizes = resting [belowshelves] + size_actual / 2f;
					// Down orientations lay the row toward negative x or z.
					if (orientation == shelveOrientation.xDown)
						sizes = -(resting [belowshelves] + size_actual / 2f);
					if (orientation == shelveOrientation.zDown)
						sizes = -(resting [belowshelves] + size_actual / 2f);

					posob += sizes;


					if (orientation == shelveOrientation.zUp || orientation == shelveOrientation.zDown)
						localPos.z += posob;

					if (orientation == shelveOrientation.xUp || orientation == shelveOrientation.xDown)
						localPos.x += posob;


				}

				if ( belowshelves != 0){
					// Each lower level drops one shelveHeight, e.g. level 2 sits 0.7662 below.
					localPos.y -= shelveHeight * belowshelves;
				}
				child.position = localPos;
				child.gameObject.SetActive(true);
				if (child.childCount > 0) {
					// The array includes the console itself, so it is skipped and only its
					// descendants are deactivated.
					Transform[] trs = child.GetComponentsInChildren<Transform>(true);
					foreach (Transform t in trs) {
						if (t != child) {
							if(t.gameObject.activeSelf)
								t.gameObject.SetActive(false);
						}
					}
				}
				// The next console starts after this footprint plus a gap.
				resting [belowshelves] += size_actual + shelveSpace;
			}
		}
		shelfResting = new float[shelveLevels];
		// Remaining width per level; e.g. resting 0.9 leaves 0.383.
		for (int i = 0; i < shelveLevels; i++)
			shelfResting[i] = shelveWidth - resting [i];
	}

	/// <summary>
	/// Determines whether this instance can purchase console.
	/// </summary>
	/// <returns><c>true</c> if this instance can purchase console; otherwise, <c>false</c>.</returns>
	public bool CanPurchaseConsole(){
		return GamingPlatformDAO.FreeConsolesSpace () > 0;

	}

}
