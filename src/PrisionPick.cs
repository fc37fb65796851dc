/*
 * Reacts to the vehicle's trigger and collision contacts and reports outcomes to GameManager.
 * Entering a PickPrission point freezes the vehicle and shows a view camera. It also sets each
 * child Animator's speed and starts its PrisionScript moving, and a delayed Reset then unfreezes
 * the vehicle and completes the task. Finish and oil parking points also complete the task, and
 * hitting a Prision-tagged object loses the game.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class PrisionPick : MonoBehaviour {

	public Animator[] Prission;
	public GameObject ViweCamera;
	public bool Helicopter;

	public GameObject OilAnimation;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.name == "PickPrission") {
			print (col.gameObject.name);
			col.gameObject.GetComponent<BoxCollider> ().enabled = false;
			ViweCamera.SetActive (true);
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			col.gameObject.GetComponent<bl_MiniMapItem> ().HideItem ();
			Prission = col.gameObject.transform.GetComponentsInChildren<Animator> ();

			for (int a = 0; a <= Prission.Length - 1; a++) {
				Prission [a].SetFloat ("speed",0.2f);
				Prission [a].gameObject.GetComponent<PrisionScript> ().Move ();
			}


			// Helicopter pickups snap the vehicle onto the pickup point and wait 10 seconds before
			// Reset, while ground vehicles wait 5 seconds and stay where they stopped.
			if (Helicopter) {
				gameObject.transform.position = col.transform.position;
				gameObject.transform.rotation = col.transform.rotation;
				Invoke ("Reset", 10);
			} else {
				Invoke ("Reset", 5);
			}
		
		}

		if (col.gameObject.tag == "FinishPoint") {
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			GameManager.Instance.TaskComplete ();
		}

		if (col.gameObject.name == "OilParking") {
			gameObject.transform.position = col.transform.position;
			gameObject.transform.rotation = col.transform.rotation;
			col.gameObject.GetComponent<bl_MiniMapItem> ().HideItem ();
			col.gameObject.GetComponent<BoxCollider> ().enabled = false;
		   gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			ViweCamera.SetActive (true);
			OilAnimation.SetActive (true);
			// This branch leaves the vehicle kinematic and reports completion only after 10
			// seconds.
			Invoke ("LevelComplete", 10);
		}

	}

	void OnCollisionEnter (Collision col)
	{
		if (col.gameObject.tag == "Prision") {
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			GameManager.Instance.GameLoose ();
		}
	}
	void Reset ()
	{
		ViweCamera.SetActive (false);
		gameObject.GetComponent<Rigidbody> ().isKinematic = false;
		GameManager.Instance.TaskComplete ();
	}

	void LevelComplete()
	{
		GameManager.Instance.TaskComplete ();
	}
}
