// Stand-in for the car camera asset: the camera that follows playerCar.
using UnityEngine;

public class RCC_Camera : MonoBehaviour {
	public Transform playerCar;
}
