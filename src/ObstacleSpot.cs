using UnityEngine;

/// <summary>
/// A place on a road where RoadUtil.ShowTrap sets a traffic car: the node it stands at on the road's
/// spline, and its side offset.
/// </summary>
public class ObstacleSpot : MonoBehaviour
{
	public SplineController m_SplineController;
	public int index;
	public float shift;
	
	public void InitObstacleCar()
	{
		GameObject car = CompeteManager.self.GetObstacleCar();
		car.SetActive( true );
		car.GetComponent<ObstacleController>().SetSplineControllerAndSpeed( m_SplineController, CompeteManager.self.obstacleCarSpeed, index, shift );
	}
}
