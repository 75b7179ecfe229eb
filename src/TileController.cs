using UnityEngine;

public class TileController : MonoBehaviour {

	bool isBoyHit;

	// Use this for initialization
	void Start () {
		isBoyHit = false;	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision col){
		// Only the first landing on this tile counts, so later collisions leave the recorded tiles
		// unchanged.
		if (isBoyHit == false) {
			isBoyHit = true;
			//hit test
			MainGame.state = 1;
			// Shift the previous tile before overwriting, or both fields would hold this tile.
			MainGame.beforeHitTileTag = MainGame.hitTileTag;
			MainGame.hitTileTag = this.transform.tag;

		}
	}
}
