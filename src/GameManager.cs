/*
 * Keeps the level number, objectives and fire flag, publishes itself as Instance on Awake, and
 * shows the completed or failed panel.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	public int CurrentLevel;
	public int Objectives;
	public bool Fire;

	public GameObject LevelComplete;
	public GameObject LevelFailed;

	void Awake ()
	{
		Instance = this;
	}

	public void TaskComplete ()
	{
		LevelComplete.SetActive (true);
	}

	public void GameLoose ()
	{
		LevelFailed.SetActive (true);
	}
}
