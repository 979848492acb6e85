/*
 * Shared obstacle data for animals: the animator, hit points, a patrol waypoint and the movement
 * flags that subclasses read.
 */
using UnityEngine;

public class Animal : BaseObstacle { 

	public Animator animator;
	
	public int hp;
	public int totalhp;

	public Transform wayPoint;
	public bool stayStill;
	public bool retarded;
	
	private Vector3 pWayPoint;
	public Vector3 SetWayPoint{
		get{ return pWayPoint;}
		set{ pWayPoint = value;}
	}
}
