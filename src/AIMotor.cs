/*
 * Moves a mob along a path of points with its Rigidbody and reports progress through SendMessage.
 * Init copies the path with one random x shift, reads the speed and starts a repeating 0.4-second
 * turn toward the latest movement; Update then steers, advances waypoints and sends the throw and
 * melee messages until the path is flagged over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AIMotor : MonoBehaviour
{

	InterpolatePath currentPath;
	private Vector3[] newPath;
	int currentIndex;
	Vector3 currentPathPoint;
	Vector3 nextPathPoint;
	Vector3 targetHeading;
	public Vector3 currentHeading;
	public float damping = 10f;
	public float speed = 0.2f;
	public float waypointRadius = 1.5f;
	/// <summary>
	/// Player distance at which the path ends and melee begins; Init raises it to 1.9 for nurses.
	/// </summary>
	private float pathOverRadius = 1.44f;
	/// <summary>
	/// Within this player distance, the first waypoint reached sends aiPathLaunchAttackComplete,
	/// once.
	/// </summary>
	private float pathToThrowRadius = 8f;
	Transform mobTransform;
	bool init;

	bool pathOver;
	bool pathToThrowOver;

	/// <summary>
	/// Speed read in Init, kept so speedRecovery can undo a zeroed speed.
	/// </summary>
	private float recoverySpeed;
	
	private Vector3 currentMovementOffset;
	
	
	private Transform playerTransform;
	
	private Rigidbody myRigidbody;
	
	private float randomFactor;
	
	void Awake(){
		myRigidbody = rigidbody;
	}
	
	/// <summary>
	/// nodeCount must be at least 2, since nodes 0 and 1 are read at once, and no smaller than the
	/// count of points in path. One randomFactor shifts every node, e.g. -0.1 moves the whole path
	/// 0.1 along negative x, so mobs given the same path walk slightly different lines.
	/// </summary>
	public void Init (IEnumerable<Vector3> path, MobInformation info, int nodeCount, Transform player)
	{
		mobTransform = transform;
		playerTransform = player;
		
		currentIndex = 0;
		
		newPath = new Vector3[nodeCount];
		
		randomFactor = UnityEngine.Random.Range(-0.2f, 0.2f);
		
		
		int nodeIndex = 0;
		foreach(Vector3 vector in path){
			
			newPath[nodeIndex] = randomizePosition(vector);
			
			nodeIndex++;
		}

		currentPathPoint = newPath[currentIndex];
		nextPathPoint = newPath[currentIndex + 1];

		init = true;
		
		if(info.mobType != MobType.BOSS)
			speed = info.specificValues.navSpeed;
		else
			speed = info.navInfo.speed;
			
		recoverySpeed = speed;
		if(info.mobType == MobType.NURSE) {
			pathOverRadius = 1.9f;
		}
		
		InvokeRepeating("MyUpdate", 0.0f, 0.4f);
	}
	
	public void speedRecovery(){
		speed = recoverySpeed;
	}
		
	public void setPathNotOver(){
		pathOver = false;
	}

	/// <summary>
	/// Faces the mob along the offset from the last Update; it runs every 0.4 seconds rather than
	/// each frame.
	/// </summary>
	void MyUpdate(){
		mobTransform.LookAt(mobTransform.position + currentMovementOffset);
	}


	void Update ()
	{
		if(!init || pathOver)
			return;
				
		targetHeading = nextPathPoint - mobTransform.position;
		// The heading is not normalized, so the step grows with distance: once settled, 10 units
		// from the next point with speed 0.2 and a 0.02-second frame gives about 0.04 units.
		currentHeading = Vector3.Lerp(currentHeading, targetHeading, damping * Time.deltaTime);
		currentMovementOffset = currentHeading * Time.deltaTime * speed;
		
		float distFromPlayer = Vector3.Distance(playerTransform.position, transform.position);
		myRigidbody.MovePosition(mobTransform.position + currentMovementOffset);
		
		
		// Waypoints advance on nearness to the current point, not the next; nextPathPoint is
		// refreshed only while currentIndex+2 is below the length.
		if(currentIndex+1 < newPath.Length) {
			if(Vector3.Distance(mobTransform.position, currentPathPoint) <= waypointRadius)
			{
				currentIndex ++;
				currentPathPoint = newPath[currentIndex];
				if(currentIndex+2 < newPath.Length){
					nextPathPoint = newPath[currentIndex + 1];
				}
				
				if(distFromPlayer <= pathToThrowRadius && !pathToThrowOver){
					pathToThrowOver = true;
					SendMessage("aiPathLaunchAttackComplete");
				}
				
				// Fires once, on reaching the last node within pathOverRadius+4 of the player, e.g.
				// 5.44 for regular mobs.
				if((currentIndex+1 >= newPath.Length) && !pathOver && distFromPlayer <= pathOverRadius + 4f){
					SendMessage("aiThrowsSequenceComplete");
				}
			}
		}
		
		// Checked every frame regardless of waypoints; pathOver then stops Update until
		// setPathNotOver clears it.
		if(!pathOver && distFromPlayer <= pathOverRadius){
			pathOver = true;
			SendMessage("aiPathComplete");
			SendMessage("setAtMelee");
		}
	}
	
	
	private Vector3 randomizePosition (Vector3 givenVector)
	{
		return new Vector3(givenVector.x + randomFactor, givenVector.y, givenVector.z);
	}
	
	public void AIDeath (AIDeathInfo deathInfo)
	{
	}
}
