/*
 * Prepares one track module's props. Start makes each coin spin once, InitObjects spawns fresh
 * bridge and bark copies from Resources at the placeholders' pose and hides diamonds, and CleanUp
 * destroys the spawned copies so the next InitObjects starts clean.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectReference : MonoBehaviour {

	private bool isRotated;
	public Transform modulEnd;
	public Transform gas;
	public Transform bridge;
	private GameObject newBridge;
	
	public List<GameObject> diamonds = new List<GameObject>();
	public List<Transform> barks = new List<Transform>();
	public List<GameObject> coins = new List<GameObject>();
	
	List<GameObject> newBarks = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		// The flag keeps a second Start pass from stacking another RotateForever on each coin.
		if(!isRotated){
			
			foreach (var coin in coins)
			{
				coin.AddComponent<RotateForever>();
			}
			isRotated = true;
		}
	}

	public void ActivateCoinCollider()
	{
		foreach (var coin in coins)
		{
			coin.collider.isTrigger = false;
		}
	}

	public void InitObjects(){


		if(bridge != null){
			UnityEngine.Object bridgeAsset = Resources.Load("Prefabs/_InGame/_Track/_obstacles/bridge");
			
			newBridge = (GameObject)Instantiate(bridgeAsset, bridge.position, bridge.rotation);
			// Copying parent and local scale makes the spawn match the placeholder inside the
			// module's hierarchy.
			newBridge.transform.parent = bridge.parent;
			newBridge.transform.localScale =  bridge.localScale;
			Debug.Log("NEW BRIDGE!");
		}
		if(barks.Count>0){
			UnityEngine.Object barkAsset = Resources.Load("Prefabs/_InGame/_Terrains/_World_05/05_bark");
			foreach (var item in barks)
			{
				GameObject obj = (GameObject)Instantiate(barkAsset, item.position, item.rotation);
				obj.transform.parent = item.parent;
				obj.transform.localScale = item.localScale;
				newBarks.Add(obj);
				Debug.Log("NEW BARK!");
			}
		}
		if(diamonds.Count>0){
			foreach (var item in diamonds)
			{
				item.SetActive(false);
			}
		}
	}

	public void CleanUp(){
		Destroy(newBridge);
		foreach (var item in newBarks)
		{
			Destroy(item);
		}
		// Clearing keeps destroyed objects from being destroyed again on the next CleanUp.
		newBarks.Clear();
	}
	
}
