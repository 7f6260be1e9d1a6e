/*
 * Applies a bike's upgrade levels to its Motorcycle_Controller and physics components: engine
 * torque and top wheel speed, suspension hinge limits, wheel physic materials, front-wheel
 * friction and mass, and fuel tank size. autoLoadUpgrade reads the levels from PlayerPrefs keys
 * built from part name plus car index, while LoadUpgrades takes them as arguments. Both set car
 * and carIndex first, because every Parse method uses them. Each value scales linearly from its
 * minimum at level 0 and reaches its maximum at level 15.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {

	public Motorcycle_Controller car;
	int carIndex;

	public PhysicMaterial[] physicMaterials;

	// Use this for initialization
	void Start () {
	
	}


	float minTorque;
	float maxTorque;

	float minVelocity;
	float maxVelocity;
	
	float minLimit;
	float maxLimit;

	public void autoLoadUpgrade(Motorcycle_Controller theCar)
	{
		car = theCar;
		carIndex = car.carIdx;

		// Missing keys default to level 0.
		car.upgradesLevel[0] = PlayerPrefs.GetInt("Engine"+carIndex,0);
		car.upgradesLevel[1] = PlayerPrefs.GetInt("Suspension"+carIndex,0);
		car.upgradesLevel[2] = PlayerPrefs.GetInt("Wheel"+carIndex,0);
		car.upgradesLevel[3] = PlayerPrefs.GetInt("WheelDrive"+carIndex,0);
		car.upgradesLevel[4] = PlayerPrefs.GetInt("Gas"+carIndex,0);

		ParseEngine(car.upgradesLevel[0]);
		ParseSuspension(car.upgradesLevel[1]);
		ParseWheel(car.upgradesLevel[2]);
		ParseWheelDrive(car.upgradesLevel[3]);
		ParseGas(car.upgradesLevel[4]);

		AvailabilityCheck(carIndex);

	}

	public void AvailabilityCheck(int idx)
	{

		// Car 6 gets its suspension key set to -1; ParseSuspension also skips that car.
		if(idx == 6)
		{
			PlayerPrefs.SetInt("Suspension"+idx,-1);
		}
	}

	public void LoadUpgrades(Motorcycle_Controller theCar, int engine, int suspension, int wheel, int wheelDrive, int gas)
	{
		car = theCar;
		carIndex = car.carIdx;

		ParseEngine(engine);
		ParseSuspension(suspension);
		ParseWheel(wheel);
		ParseWheelDrive(wheelDrive);
		ParseGas(gas);
		
	}

	/// <summary>
	/// The min and max values are fields, so a carIndex outside 0-9 reuses the values from the
	/// previous call.
	/// </summary>
	private void ParseEngine(int level)
	{

		// Per Car Value
		if(carIndex == 0)
		{
			minTorque = 90;
			maxTorque = 375;
			
			minVelocity = 60;
			maxVelocity = 85;

		}
		else if(carIndex == 1)
			{
				minTorque = 200;
				maxTorque = 350;
				
				minVelocity = 57;
				maxVelocity = 84;
				
			}
		else if(carIndex == 2)
		{
			minTorque = 250;
			maxTorque = 500;
			
			minVelocity = 40;
			maxVelocity = 62;
			
		}
		else if(carIndex == 3)
		{
			minTorque = 300;
			maxTorque = 600;
			
			minVelocity = 50;
			maxVelocity = 74;
			
		}
		else if(carIndex == 4)
		{
			minTorque = 300;
			maxTorque = 500;
			
			minVelocity = 50;
			maxVelocity = 65;
			
		}
		else if(carIndex == 5)
		{
			minTorque = 170;
			maxTorque = 350;
			
			minVelocity = 65;
			maxVelocity = 90;
			
		}
		else if(carIndex == 6)
		{
			minTorque = 140;
			maxTorque = 220;
			
			minVelocity = 70;
			maxVelocity = 105;
			
		}else if(carIndex == 7)
			{
				minTorque = 200;
				maxTorque = 450;
				
				minVelocity = 65;
				maxVelocity = 81;
				
			}
		else if(carIndex == 8)
		{
			minTorque = 180;
			maxTorque = 350;

			minVelocity = 80;
			maxVelocity = 95;

		}
		else if(carIndex == 9)
		{
			minTorque = 300;
			maxTorque = 500;

			minVelocity = 50;
			maxVelocity = 70;

		}

		float interval = (maxTorque - minTorque)/15f;
		
		// Example, car 0 at level 5: torque is 90 + 5 * 19 = 185, and top speed is 60 + 5 * (25 /
		// 15) ≈ 68.3.
		car.driveTorque = minTorque + (level * interval);

		interval = (maxVelocity - minVelocity)/15f;
		car.maxDriveWheelVelocity =  minVelocity + (level * interval);
	}

	private void ParseSuspension(int level)
	{
		// Per Car Value
		
		if(carIndex == 6)
		{
			return;
		}

		HingeJoint hingeFront = car.frontFork.GetComponent<HingeJoint>();
		// JointLimits is a struct copy, so changes only take effect once it is assigned back to
		// the joint at the end.
		JointLimits hingeFrontLimits = hingeFront.limits;

		HingeJoint hingeRear = car.rearFork.GetComponent<HingeJoint>();
		JointLimits hingeRearLimits = hingeRear.limits;

		if(carIndex == 0)
		{
			minLimit = 15;
			maxLimit = 50;

		}
		else if(carIndex == 1)
		{
			minLimit = 15;
			maxLimit = 50;
			
		}
		else if(carIndex == 2)
		{
			minLimit = 15;
			maxLimit = 35;

			// Car 2 also sets its middle fork's lower limit to the negated rear value.
			float interval2 = (maxLimit - minLimit)/15;
			hingeRearLimits.min = minLimit + (level * interval2);

			HingeJoint hingeMiddle = car.middleFork.GetComponent<HingeJoint>();
			JointLimits hingeMiddleLimits = hingeMiddle.limits;
			hingeMiddleLimits.min = -hingeRearLimits.min;
			hingeMiddle.limits = hingeMiddleLimits;
			
		}
		else if(carIndex == 3)
		{
			minLimit = 10;
			maxLimit = 45;
			
		}
		else if(carIndex == 4)
		{
			minLimit = 15;
			maxLimit = 40;
			
		}
		else if(carIndex == 5)
		{
			minLimit = 15;
			maxLimit = 42;

		}
		else if(carIndex == 7)
		{
			minLimit = 3;
			maxLimit = 20;
			
		}
		else if(carIndex == 8)
		{
			minLimit = 10;
			maxLimit = 50;

		}
		else if(carIndex == 9)
		{
			minLimit = 10;
			maxLimit = 40;

		}

		float interval = (maxLimit - minLimit)/15;
		// Example, car 0 at level 3: interval is 35 / 15 ≈ 2.33, so rear min = 22 and front min =
		// -22; car 2 keeps its front value positive.
		hingeRearLimits.min = minLimit + (level * interval);
		hingeFrontLimits.min = -hingeRearLimits.min;

		if(carIndex == 2)
		{
			hingeFrontLimits.min = hingeRearLimits.min;
		}
		
		car.frontFork.GetComponent<HingeJoint>().limits = hingeFrontLimits;
		car.rearFork.GetComponent<HingeJoint>().limits = hingeRearLimits;
		
	}

	private void ParseWheel(int level)
	{
		// The level indexes physicMaterials directly, so the array needs an entry for every level
		// used.
		car.rearWheel.GetComponent<SphereCollider>().material = physicMaterials[level];
	}

	private void ParseWheelDrive(int level)
	{
		float interval = level/15f;

		// Index 16 holds the front wheel's base material; the next line sets its static friction
		// from the level.
		car.frontWheel.GetComponent<SphereCollider>().material = physicMaterials[16];

		// Level 15 gives friction 8 and mass 12; level 0 gives friction 0 and mass 2.
		car.frontWheel.GetComponent<SphereCollider>().material.staticFriction = 8f * interval;
		car.frontWheel.rigidbody.mass = 2f + (10f*interval);
	}

	private void ParseGas(int level)
	{
		Debug.Log("Parse Gas : "+level);
		float interval = level/15f;

		// Level 0 gives 180 and level 15 gives 300; for example, level 5 gives 220.
		float tankSize = 180f + (120f*interval);

		Debug.Log("Gas Tank : "+tankSize);
		car.fuelTank = tankSize;
	
	}

}
