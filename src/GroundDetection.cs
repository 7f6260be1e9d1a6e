/*
 * Reports whether each wheel sits on ground tagged Terrain, and whether all wheels under one
 * parent object do. Create must run first: it stores the parent and registers this detector under
 * it in a static dictionary, and FixedUpdate does nothing until the parent is set. Each physics
 * step, DetectTerrain then refreshes isOnTerrain, and IsAllWheelOnTerrain combines the flags of
 * every detector listed for a parent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Detecting whether a wheel is on terrain or not.
/// </summary>
public class GroundDetection : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; maps each parent object to the detectors that Create registered for
    /// it.
    /// </summary>
    public static Dictionary<GameObject, List<GroundDetection>> groundDetectorDictionary = new Dictionary<GameObject, List<GroundDetection>>(); 
    

    private bool isOnTerrain = false;
    public bool IsOnTerrain { get { return isOnTerrain; } }

    private GameObject parentObj;

    public WheelCollider wheelCollider;

    void Start() { }

    void Update() { }

    void FixedUpdate() { if (parentObj != null) DetectTerrain(); }


    public static bool IsAllWheelOnTerrain(GameObject parentGo)
    {
        // A parent with no registered detectors counts as fully on terrain.
        return !groundDetectorDictionary.ContainsKey(parentGo) || groundDetectorDictionary[parentGo].TrueForAll(g => g.isOnTerrain);
    }

    public void Create(GameObject parentGo)
    {
        parentObj = parentGo;

        List<GroundDetection> groundDetectorList = null;

        if (!groundDetectorDictionary.ContainsKey(parentGo))
        {
            groundDetectorList = new List<GroundDetection>();
            groundDetectorDictionary.Add(parentGo, groundDetectorList);
        }
        else
        {
            groundDetectorList = groundDetectorDictionary[parentGo];
        }

        groundDetectorList.Add(this);
    }

    private void DetectTerrain()
    {
        RaycastHit hit;
        // Casts up to three rays: down first, then left, then right of the parent. Each is half
        // the collider's height plus 0.2 long. The method returns at the first ray that hits a
        // Terrain-tagged collider; if no ray does, the flag ends false.
        if (Physics.Raycast(transform.position, -parentObj.transform.up, out hit, collider.bounds.extents.y + 0.2f))
        {
            if (hit.collider.CompareTag("Terrain"))
            {
                isOnTerrain = true;
                return;
            }
           
            else
            {
                isOnTerrain = false;
            }
        }
        else
        {
            isOnTerrain = false;
        }

		if (Physics.Raycast(transform.position, -parentObj.transform.right, out hit, collider.bounds.extents.y + 0.2f))
		{
			if (hit.collider.CompareTag("Terrain"))
			{
				isOnTerrain = true;
				return;
			}
			
			else
			{
				isOnTerrain = false;
			}
		}
		else
		{
			isOnTerrain = false;
		}

		if (Physics.Raycast(transform.position, parentObj.transform.right, out hit, collider.bounds.extents.y + 0.2f))
		{
			if (hit.collider.CompareTag("Terrain"))
			{
				isOnTerrain = true;
				return;
			}
			
			else
			{
				isOnTerrain = false;
			}
		}
		else
		{
			isOnTerrain = false;
		}
    }
}
