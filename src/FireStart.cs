/*
 * Drains a health slider while GameManager's shared Fire flag is set; the trigger named FireStart
 * raises that flag on entry and clears it on exit while switching its child animations.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class FireStart : MonoBehaviour {

	public Animation[] Gangstrs;
	public Slider Energy;

	private float HP;

	void Start ()
	{
		HP = 500;

		Energy.value = HP;
		GameManager.Instance.Fire = false;
	}

	void Update ()
	{
		if (GameManager.Instance.Fire && HP > 0) {
			// One point per frame, so 500 points last 500 frames, about 8 seconds at 60 fps.
			HP--;
			Energy.value = HP;

			if (HP <= 0) {
				GameManager.Instance.GameLoose ();
			}
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.name == "FireStart") {
			Gangstrs = col.gameObject.transform.GetComponentsInChildren<Animation> ();
			for (int a = 0; a <= Gangstrs.Length - 1; a++) {
				Gangstrs [a].Play ("Fire");
				GameManager.Instance.Fire = true;
			}
		}
	}

	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.name == "FireStart") {
			for (int a = 0; a <= Gangstrs.Length - 1; a++) {
				GameManager.Instance.Fire = false;
				Gangstrs [a].Play ("Rest2");
			}
		}
	}
}
