using UnityEngine;

// Race pick-ups and hazards for the player's vehicle: on its body, and (rider = true) on its rider's collider.
// Coins are triggers tagged Coin1, Coin5 or Coin10, fuel cans triggers tagged Gas, water a trigger on the Water layer.
public class VehicleContact : MonoBehaviour {

	public bool rider;

	private int fxIdx;

	void OnTriggerEnter(Collider other)
	{
		if (!InRace() || !other.gameObject.activeInHierarchy) return;

		GameManager gm = GameManager.instance;
		switch (other.tag)
		{
			case "Coin1": Coin(other, 1, gm.coin1); return;
			case "Coin5": Coin(other, 5, gm.coin5); return;
			case "Coin10": Coin(other, 10, gm.coin10); return;
			case "Gas":
				gm.gas = gm.maxGas;
				PlayAt(gm.jerryCan, other.transform.position);
				gm.PlayFX("gas");
				other.gameObject.SetActive(false);
				gm.RemoveFuel(other.transform);
				return;
		}

		if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
		{
			Motorcycle_Controller mc = transform.root.GetComponent<Motorcycle_Controller>();
			gm.Lose(GameManager.LoseState.Drown);
			gm.waterSplash.position = mc.body.position;
			mc.Dead();
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		// The rider's collider touching anything outside the vehicle is a crash.
		if (rider && InRace() && collision.transform.root != transform.root)
		{
			GameManager.instance.Lose(GameManager.LoseState.Crash);
			GameManager.instance.Explode();
			transform.root.GetComponent<Motorcycle_Controller>().Dead();
		}
	}

	bool InRace()
	{
		return GameManager.Exists() && GameManager.instance.player == transform.root.gameObject
			&& !GameManager.instance.isDead && !GameManager.instance.isFinish;
	}

	void Coin(Collider coin, int value, ParticleSystem[] fx)
	{
		GameManager gm = GameManager.instance;
		gm.cash += value;
		gm.HUDCoin.Text = "" + (gm.cash + gm.balance);
		gm.PlayCoin();
		PlayAt(fx, coin.transform.position);
		coin.gameObject.SetActive(false);
	}

	void PlayAt(ParticleSystem[] fx, Vector3 position)
	{
		ParticleSystem ps = fx[fxIdx++ % fx.Length];
		ps.transform.position = position;
		ps.Play();
	}
}
