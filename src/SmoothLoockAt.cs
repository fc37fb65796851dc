using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;


public class SmoothLoockAt : MonoBehaviour {

	public Transform Player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


		var direction = Player.transform.position - transform.position;
		// Zeroing y keeps the turn in the horizontal plane, so the object never tilts.
		direction.y = 0;
		var targetRotation = Quaternion.LookRotation(direction);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 50);

	}

}
