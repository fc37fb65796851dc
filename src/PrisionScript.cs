using UnityEngine;

public class PrisionScript : MonoBehaviour {

	public Transform EntryPoint;
	public bool move;
	public bool moveStop;
	public float speed;

	float dist = 5.0f;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

		if (move) {
			transform.LookAt (EntryPoint);


			float step = speed * Time.deltaTime; // calculate distance to move
			transform.position = Vector3.MoveTowards(transform.position, EntryPoint.position, step);
			dist = Vector3.Distance (EntryPoint.position, transform.position);
			// MoveTowards never overshoots, so the prisoner lands on the entry point and is
			// removed once within 0.1 units.
			if (dist < 0.1) {
				Destroy (gameObject);
			}
		
		}

	}


	public void Move()
	{
		move = true;

	}


}
