/*
 * Builds a Hermite spline through the mTransforms list with a SplineInterpolator. Setup samples it
 * every 0.01 time units into local-space nodes, and GetNextPoint then moves a caller along those
 * nodes at a given speed. The point getters run Setup lazily when needed. In the editor,
 * OnDrawGizmos draws the curve, can measure its length into m_Length, and on the doSmooth flag
 * resamples evenly spaced points into pivots. Recycle raises an event and clears
 * nextSplineController.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Splines/Spline Controller")]
[RequireComponent(typeof(SplineInterpolator))]
public class SplineController : MonoBehaviour {
	
	public delegate void SplineControllerRecycle();
	public event SplineControllerRecycle m_SplineControllerRecycle;
	
	public GameObject SplineRoot;
	/// <summary>
	/// Private and set only in Setup; until then it stays 1.
	/// </summary>
	private float Duration = 1f;
	public float m_Length;
	public float m_Speed = 1f;
	public eOrientationMode OrientationMode;
	public eWrapMode m_WrapMode;
	public bool doSmooth;
	public bool m_CalculateLength;
	public bool AutoStart = true;
	public bool AutoClose = true;
	public bool HideOnExecute = true;
	public LayerMask castLayer;
	//---------------------------------------------
	private SplineInterpolator mSplineInterp;			//Spline component
	//-----Control Points------------------------------
	public List<Transform> mTransforms;
	public List<Vector3> pivots;
	public bool generateLeftPivots;
	private List<Vector3> leftPivots;
	public bool generateRightPivots;
	private List<Vector3> rightPivots;
	//----end control point----------------------------
	//-----node----------------------------------------
	private List<Vector3> nodes;
	private bool isSetup;
	//----end node-------------------------------------
	
	[HideInInspector]
	public SplineController nextSplineController;
	
	public void Setup() {
		// Duration is the time needed to travel the path at m_Speed: a length of 50 at speed 5
		// gives 10. m_Speed must be nonzero, since the sampling loop runs until Duration.
		Duration = m_Length / m_Speed;
		mSplineInterp = GetComponent(typeof(SplineInterpolator)) as SplineInterpolator;
		SetupSplineInterpolator(mSplineInterp, mTransforms);
		mSplineInterp.StartInterpolation(true, m_WrapMode);
		
		//------node--------
		nodes = new List<Vector3>();
		float currentTime = 0;
		Vector3 newPos = mSplineInterp.GetHermiteAtTime(currentTime);
		// Nodes are kept in local space, so moving this object moves the path; the getters convert
		// them back with TransformPoint.
		newPos = transform.InverseTransformPoint(newPos);
		Vector3 lastNode = newPos;
		nodes.Add(newPos);
		
		// Steps of 0.01 match the divisor used in GetPointAtTime, and <= adds one sample past
		// Duration. Repeated positions are skipped, so a node index equals time/0.01 only when no
		// sample was dropped.
		while(currentTime <= Duration) {
			currentTime += 0.01f;
			newPos = transform.InverseTransformPoint(mSplineInterp.GetHermiteAtTime(currentTime));
			if(newPos != lastNode) {
				nodes.Add(newPos);
				lastNode = newPos;
			}
		}
		//-------------------
		
		isSetup = true;
	}
	
	//------Editor Inspector--------
	
	void OnDrawGizmos() {
		// Drawing needs at least two control transforms and none of them null.
		if(mTransforms == null || mTransforms.Count < 2) {
			return;
		}
		
		for(int i=0; i<mTransforms.Count; i++) {
			if(mTransforms[i] == null) {
				return;
			}
		}
		
		// A local lookup that leaves the mSplineInterp field alone, although it still resets the
		// shared interpolator component.
		SplineInterpolator mSplineInterp = GetComponent(typeof(SplineInterpolator)) as SplineInterpolator;
		
		SetupSplineInterpolator(mSplineInterp, mTransforms);
		mSplineInterp.StartInterpolation(false, m_WrapMode);
		
		Vector3 lastPos = mTransforms[0].position;
		float currentTime = 0;
		if(m_CalculateLength) {
			m_Length = 0;
		}
		
		while(currentTime < Duration) {
			currentTime += 0.01f;
			
			Vector3 newPos = mSplineInterp.GetHermiteAtTime(currentTime);
			
			// Red brightness grows with the step length: a step of 0.3 gives 0.6, and steps of 0.5
			// or more are full red.
			float c = (newPos-lastPos).magnitude*2;
			Gizmos.color = new Color(c, 0, 0, 1);
			Gizmos.DrawLine(lastPos, newPos);
			
			if(m_CalculateLength) {
				// Adds up the lengths of the straight 0.01-time steps; the flag is cleared after
				// one pass, so measuring runs once each time it is ticked.
				m_Length += Vector3.Distance(lastPos, newPos);
			}
			
			lastPos = newPos;	
		}
		m_CalculateLength = false;
		
		// doSmooth acts once: it is cleared before smoothing so the next gizmo pass does not
		// repeat it.
		if(doSmooth) {
			doSmooth = false;
			SmoothSpline();
		}
	}
	
	private void SmoothSpline() {
		Setup();
		float currentLength = 0;
		float distance;
		// Splits the length into whole pieces of roughly 10: a length of 35 gives (int)3.5 = 3
		// pieces of 11.67 each. m_Length must be at least 10 so the divisor is not zero.
		float averageLength = m_Length/(int)(m_Length/10);
		Debug.Log("average length = " + averageLength);
		
		List<Vector3> newPivots = new List<Vector3>();
		Vector3 beginPoint = nodes[0];
		newPivots.Add(beginPoint);
		int i;
		
		// Walks the nodes, adding a pivot each time the running distance reaches averageLength;
		// once a pivot is placed, measuring starts again from it toward the next node.
		for(i=1; i<nodes.Count-1; i++) {
			distance = Vector3.Distance(beginPoint, nodes[i]);
			
			if(currentLength + distance >= averageLength) {
				Vector3 newPoint = Vector3.MoveTowards(beginPoint, nodes[i], (averageLength-currentLength));
				newPivots.Add(newPoint); 
				beginPoint = newPoint;
				currentLength = 0;
			} else {
				currentLength += distance;
				beginPoint = nodes[i];
			}
		}
		// After the loop, i equals nodes.Count-1, so the final node ends the list.
		newPivots.Add(nodes[i]);
		// Only pivots is replaced; mTransforms is left unchanged.
		pivots = newPivots;
	}
	//-------------------------------
	
	private void SetupSplineInterpolator( SplineInterpolator interp, List<Transform> trans ) {
		
		interp.Reset();
		
		// With AutoClose, the segment back to the first point gets its own time slot: 4 points and
		// a Duration of 8 give steps of 2, points at 0, 2, 4 and 6, and the close at 8. Without
		// it, the step is 8/3.
		float stepTime = AutoClose ? Duration/trans.Count : Duration/(trans.Count-1);
		int i;
		for(i=0; i<trans.Count; i++) {
			
			// NODE keeps each transform's own rotation; TANGENT aims toward the next point; any
			// other mode adds no points.
			if( OrientationMode == eOrientationMode.NODE ) {
				
				interp.AddPoint( trans[i].position, trans[i].rotation, stepTime*i, new Vector2(0, 1) );
				
			} else if( OrientationMode == eOrientationMode.TANGENT ) {
				
				//Calculate rotation based on tangents
				Quaternion tangentRot = Quaternion.identity;
				// The last point faces back to the first when closing, and otherwise keeps its own
				// rotation.
				if( i != trans.Count-1 ) {
					tangentRot = Quaternion.LookRotation(trans[i+1].position - trans[i].position, trans[i].up);
				} else if( AutoClose ) {
					tangentRot = Quaternion.LookRotation(trans[0].position - trans[i].position, trans[i].up);
				} else {
					tangentRot = trans[i].rotation; 
				}
				
				interp.AddPoint( trans[i].position, tangentRot, stepTime*i, new Vector2(0, 1) );
				
			}
			
		}
		if( AutoClose ) {
			// After the loop, i equals trans.Count, so the closing time equals Duration.
			interp.SetAutoCloseMode( stepTime*i );
		}
		
	}
	
	public Vector3 GetPoint( float percent ) {
		// A percent from 0 to 1 is scaled to 0 to Duration.
		return mSplineInterp.GetHermiteAtTime(percent * Duration);
	}
	
	public Vector3 GetPointAtTime( float time ) {
		// Converts time into a node index at 0.01 per node; the clamp below makes out-of-range
		// times return the first or last node.
		return GetPointByIndex((int)(time / 0.01f));
	}
	
	public Vector3 GetPointByIndex(int index) {
		if(!isSetup) {
			Setup();
		}
		return transform.TransformPoint(nodes[Mathf.Clamp(index, 0, nodes.Count-1)]);
	}
	
	//获取Spline控制下的下一个点（锚点生成的线段）
	public NextPoint GetNextPoint(NextPoint prePoint, float deltaTime, float speed) {
		//确保Spline初始化~
		if(!isSetup) {
			Setup();	
		}
		// Clamping keeps the carried index valid for this node list.
		prePoint.nextIndex = Mathf.Clamp(prePoint.nextIndex, 0, nodes.Count-1);
		prePoint.isLastIndex = false;
		
		// The distance budget for this step; it may cross several nodes within one call.
		float distance = deltaTime*speed;
		Vector3 lastPoint = prePoint.point;
		
		//一次计算如有多个点({ node为锚点 })：
		//|---*-----node---*--*--*--node-----------X|, 则还没到X,*是计算的点
		while(true) {
			Vector3 nodePoint = transform.TransformPoint(nodes[prePoint.nextIndex]);
			float len = Vector3.Distance(prePoint.point, nodePoint);
			
			// Example: with a budget of 3 and the next node 2 away, the point jumps to that node,
			// the budget drops to 1, the index advances, and the point then moves 1 toward the
			// following node.
			if(distance <= len) {
				prePoint.point = Vector3.MoveTowards(prePoint.point, nodePoint, distance);
				prePoint.preTime += deltaTime;
				// Rotation changes only on real movement, since LookRotation needs a nonzero
				// direction.
				if(prePoint.point-lastPoint != Vector3.zero) {
					prePoint.rotation = Quaternion.LookRotation(prePoint.point-lastPoint, transform.up);
				}
				break;
			} else {
				distance -= len;
				prePoint.point = nodePoint;
				//如果是最后一个Node，则isLastIndex = true;
				if(prePoint.nextIndex == nodes.Count - 1) {
					prePoint.preTime += deltaTime;
					prePoint.isLastIndex = true;
					break;
				} else {
					prePoint.nextIndex = Mathf.Clamp(prePoint.nextIndex + 1, 0, nodes.Count-1);
				}
			}
		}
		
		return prePoint;
	}
	
	
	public Quaternion GetQuaternion( float percent ) {
		// Takes a percent, while GetQuaternionAtTime takes raw interpolator time.
		return mSplineInterp.GetQuaternionAtTime(percent * Duration);
	}
	
	public Quaternion GetQuaternionAtTime( float time ) {
		return mSplineInterp.GetQuaternionAtTime(time);
	}
	
	public void Recycle() {
		// Subscribers are told first, and then the link to the next controller is cleared.
		if(m_SplineControllerRecycle != null) {
			m_SplineControllerRecycle();
		}
		nextSplineController = null;
	}
	
	[ContextMenu("rename children")]
	void RenameChildren() {
		for(int i=0; i<mTransforms.Count; i++) {
			// D2 pads the number to two digits, so name order matches list order for up to 99
			// pivots.
			mTransforms[i].name = "pivot" + string.Format("{0:D2}", i+1);
		}
	}
}

[System.Serializable]
public class NextPoint {
	/// <summary>
	/// Mover state carried from one GetNextPoint call to the next; GetNextPoint changes this
	/// instance in place and also returns it.
	/// </summary>
	public Vector3 point;
	public Quaternion rotation;
	public int nextIndex;
	public float preTime;
	public bool isLastIndex;
	
	public Vector3 forward;
}
