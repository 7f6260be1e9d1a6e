using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {

	private static EnemyManager s_Instance = null;
	public static EnemyManager instance {
		get {
			if (s_Instance == null)
				s_Instance = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
			return s_Instance;
		}
	}

	[System.Serializable]
	public class EnemyData {
		public VehicleType vehicle;
		public TextAsset record;
	}

	// This world's CPU rivals in order, each a vehicle and its recorded run.
	public List<EnemyData> enemies = new List<EnemyData>();
	// One ghost prefab per vehicle type (index = VehicleType), each with a Ghost on its root.
	public GameObject[] ghostPrefabs;

	void Awake () {
		// After the last rival, Battle races the player's own best run, on the vehicle it was made with.
		EnemyData self = new EnemyData();
		self.vehicle = (VehicleType)PlayerPrefs.GetInt("VehicleGhost" + GameManager.instance.levelIdx, 0);
		enemies.Add(self);
	}

	public void LoadEnemy(VehicleType type, Vector3 position, int enemyIndex)
	{
		Ghost ghost = LoadVehicle(type, position);
		if (enemyIndex < enemies.Count)
			ghost.ghostData = enemies[enemyIndex].record;
	}

	public Ghost LoadVehicle(VehicleType type, Vector3 position)
	{
		GameObject go = Instantiate(ghostPrefabs[(int)type], position, Quaternion.identity) as GameObject;
		Ghost ghost = go.GetComponent<Ghost>();
		// Ghost.Start finds the driver too late: GameManager reads it as soon as this returns.
		ghost.driver = go.transform.FindChild("driver");
		return ghost;
	}
}
