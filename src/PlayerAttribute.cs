/*
 * Serializable player stats; Init refills vital to maxVital and empties energy, leaving score,
 * distance and coin as they were.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAttribute
{
	public float vital;
	public float maxVital = 100f;
	public float damage = 10f;
	public float energy = 100f;
	public float maxEnergy = 100f;
	public float score;
	public float distance;
	public float coin;
	public int resurrectCount = 1;

	public void Init()
	{
		vital = maxVital;
		energy = 0f;
	}
}
