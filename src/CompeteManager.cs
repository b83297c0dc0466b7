/*
 * Serves obstacle cars, their shared speed and the wreck objects shown on death, reached through
 * the static self set in Awake. Update changes the obstacle speed only while the player is
 * running, following the player's accelerate flag. GetObstacleCar picks prefabs without repeats
 * through usedSign, and each getter returns an object taken from ObjectPool by the prefab's name.
 */
using UnityEngine;

public class CompeteManager : MonoBehaviour
{
	public static CompeteManager self;

	public int m_TotalCompetitor;
	public string[] m_CarNames;

	//两侧的障碍车
	public GameObject[] ObstacleCars;
	public bool[] usedSign;
	public int usedCount;
	public float obstacleCarSpeed;
	public float obstacleCarMinSpeed = 10f;
	public float obstacleCarMaxSpeed = 50f;
	public float obstacleCarSpeedDamping = 10f;

	public GameObject ObstacleExplosionPrefab;

	//死亡时显示的车和人
	public GameObject[] deadCharacters;
	public GameObject[] deadCars;

	void Awake()
	{
		self = this;

		obstacleCarSpeed = obstacleCarMinSpeed;
		reset();
	}

	void Update()
	{
		if ( MotorbikeSimu.self.m_GameState != GameState.running )
		{
			return;
		}

		if ( MotorbikeSimu.self.m_IsAccelerate )
		{
			// Holding accelerate climbs at obstacleCarSpeedDamping per second; with the defaults,
			// going from 10 to 50 takes four seconds, and releasing falls back at the same rate.
			obstacleCarSpeed = Mathf.Clamp( obstacleCarSpeed + Time.deltaTime*obstacleCarSpeedDamping, obstacleCarMinSpeed, obstacleCarMaxSpeed );
		}
		else
		{
			obstacleCarSpeed = Mathf.Clamp( obstacleCarSpeed - Time.deltaTime*obstacleCarSpeedDamping, obstacleCarMinSpeed, obstacleCarMaxSpeed );
		}
	}
	
	void reset()
	{
		usedCount = 0;
		usedSign = new bool[ObstacleCars.Length];
		for ( int i = 0; i < usedSign.Length; ++i )
		{
			usedSign[i] = false;
		}
	}

	public GameObject GetObstacleCar()
	{
		// With three prefabs, picks 2 then 0 make the third call retry until it draws 1; usedCount
		// then reaches 3 and reset clears every mark, so each prefab appears once per cycle.
		int index = Random.Range(0, ObstacleCars.Length);
		while ( usedSign[index] )
		{
			index = Random.Range(0, ObstacleCars.Length);
		}
		
		++usedCount;
		usedSign[index] = true;
		if ( usedCount >= usedSign.Length )
		{
			reset();
		}
		
		return ObjectPool.self.getObject(ObstacleCars[index].name);
	}

	public GameObject GetDeadCharacter(int index)
	{
		return ObjectPool.self.getObject(deadCharacters[index].name);
	}

	public GameObject GetDeadCar(int index)
	{
		return ObjectPool.self.getObject(deadCars[index].name);
	}
}
