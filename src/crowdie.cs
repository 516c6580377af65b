/*
 * Animates one crowd member and, for the player's member, turns Space presses into waves that are
 * reported to Crowd.
 */
using UnityEngine;

public class crowdie : MonoBehaviour {

	private Animator anim;
	public bool isPlayerControlled;
	public Crowd crowdCode;

	// Use this for initialization
	void Start () {
		GameObject mainCrowd = GameObject.Find ("Crowd");
		this.crowdCode = mainCrowd.GetComponent<Crowd> ();
		anim = GetComponent<Animator> ();
		if (!isPlayerControlled) {
			// Only non-player members get a random size of 0.8 to 1.2 on each axis.
			transform.localScale = new Vector3 (UnityEngine.Random.Range(.8f,1.2f), UnityEngine.Random.Range(.8f,1.2f), 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isPlayerControlled) {
			// Key down raises the arm and reports the press; key up drops it.
			if (Input.GetKeyDown(KeyCode.Space)) {
				this.playerwave();
				this.crowdCode.processPlayerPress();
			}
			if (Input.GetKeyUp(KeyCode.Space)) {
				backToIdle();
			}
		}
	}

	public void wave() {
		// Row waves skip the player, whose pose follows the key.
		if (!isPlayerControlled) {
			playerwave ();
		}
	}

	public void playerwave() {
		anim.SetBool ("wave", true);
	}

	public void backToIdle() {
		anim.SetBool("wave", false);
	}

	public void addShade(float row) {
		SpriteRenderer crowdieRend = gameObject.GetComponent<SpriteRenderer> ();
		// Each unit of row darkens every channel by 0.02 and lifts the member by 0.04, so row 20
		// gives 0.4 darker and 0.8 up. The three-value Color sets alpha back to 1.
		float shadeAmt = row * .02f;
		Color shade = new Color (crowdieRend.color.r-shadeAmt, crowdieRend.color.g-shadeAmt, crowdieRend.color.b-shadeAmt);
		crowdieRend.color = shade;
		Vector2 loc = gameObject.transform.position;
		float movePos = row * .04f;
		Vector2 newLoc = new Vector2(loc.x, loc.y+movePos);
		gameObject.transform.position = newLoc;
	}
}
