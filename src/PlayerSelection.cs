/*
 * Turns on the vehicle, controls, camera and minimap target for the level number in
 * GameManager.CurrentLevel when the scene starts. Levels 1, 2 and 5 share the bus controls and
 * camera, 3 and 4 the helicopter, and 6 the plane. Any other number leaves everything as placed in
 * the scene. Helicopter and plane controls are shown through their CanvasGroup rather than by
 * activating an object.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerSelection : MonoBehaviour {
	public GameObject Bus1;
	public GameObject Bus2;
	public GameObject Helicopter;
	public GameObject Plane;
	public GameObject OilTankar;

	public GameObject BusControl;
	public GameObject HelicopterControl;
	public GameObject PlaneControl;

	public GameObject BusCamera;
	public GameObject HelicopterCamera;
	public GameObject PlaneCamera;
	public bl_MiniMap Map;

	public GameObject HealthBar;
	// Use this for initialization
	void Start () {
		switch (GameManager.Instance.CurrentLevel) {
		case 1:
			Bus1.SetActive (true);
			BusControl.SetActive (true);
			BusCamera.SetActive (true);
			Map.m_Target = Bus1;
			break;
		case 2:
			Bus2.SetActive (true);
			// Only level 2 shows the health bar.
			HealthBar.SetActive (true);
			BusControl.SetActive (true);
			BusCamera.SetActive (true);
			// The shared bus camera follows whatever transform playerCar holds, so levels 2 and 5
			// point it at their own vehicle, and level 1 keeps the camera's existing target.
			BusCamera.GetComponent<RCC_Camera> ().playerCar = Bus2.transform;
			Map.m_Target = Bus2;
			break;
		case 3:
			Helicopter.SetActive (true);
			// A fully opaque, interactable, raycast-blocking group is what makes the on-screen
			// helicopter buttons visible and usable.
			HelicopterControl.GetComponent<CanvasGroup> ().alpha = 1;
			HelicopterControl.GetComponent<CanvasGroup> ().interactable = true;
			HelicopterControl.GetComponent<CanvasGroup> ().blocksRaycasts = true;
			HelicopterCamera.SetActive (true);
			Map.m_Target = Helicopter;
			break;
		case 4:
			Helicopter.SetActive (true);
			HelicopterControl.GetComponent<CanvasGroup> ().alpha = 1;
			HelicopterControl.GetComponent<CanvasGroup> ().interactable = true;
			HelicopterControl.GetComponent<CanvasGroup> ().blocksRaycasts = true;
			Map.m_Target = Helicopter;
			HelicopterCamera.SetActive (true);
			break;
		case 5:
			OilTankar.SetActive (true);
			BusControl.SetActive (true);
			BusCamera.GetComponent<RCC_Camera> ().playerCar = OilTankar.transform;
			Map.m_Target = OilTankar;
			BusCamera.SetActive (true);
			break;
		case 6:
			Plane.SetActive (true);
			PlaneControl.GetComponent<CanvasGroup> ().alpha = 1;
			PlaneControl.GetComponent<CanvasGroup> ().interactable = true;
			PlaneControl.GetComponent<CanvasGroup> ().blocksRaycasts = true;
			Map.m_Target = Plane;
			BusCamera.GetComponent<RCC_Camera> ().playerCar = Bus2.transform;
			PlaneCamera.SetActive (true);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
