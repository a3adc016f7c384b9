/*
 * Steers a bike along the simulation's waypoint list during physics steps, unless the track
 * manager is in test mode. nwp indexes the current target and wraps to sim.loopTo past the end;
 * aheadWP is the waypoint after it. AI bikes turn the target, shifted sideways along world x by a
 * random r, into steering and throttle on their MxController. AI bikes advance nwp themselves when
 * they come near the target. The player's nwp is advanced by checkpoint triggers instead. Reaching
 * index 2 marks a bike as started and, for opponents, sets their race speed.
 */
using System;
using UnityEngine;

[Serializable]
public class Auto_ : MonoBehaviour
{
	public bool amPlayer;
	public float speed;
	public int nwp;
	public GameObject targetWP;
	public GameObject AM;
	public MxController AMS;
	public AllScripts AS;
	public Vector3 tPos;
	public Vector3 nPos;
	public float dist2T;
	public Vector3 InverseOffsetPosition;
	public float ox;
	public float r;
	public GameObject currentWP;
	public GameObject aheadWP;
	public virtual void  FixedUpdate()
	{
		if (!AS.TM.testMode)
		{
			
			if (!amPlayer && nwp < AS.sim.wayPoints.Length && AS.TM.trackLoaded)
			{
				targetWP = AS.sim.wayPoints[nwp];
			}
			if (amPlayer && nwp < AS.sim.wayPoints.Length && AS.TM.trackLoaded)
			{
				targetWP = AS.sim.wayPoints[nwp];
			}
			// Wrap example: 20 waypoints and loopTo 1; when nwp reaches 20 it becomes 1, so laps
			// skip waypoint 0.
			if (nwp == AS.sim.wayPoints.Length)
			{
				nwp = AS.sim.loopTo;
				targetWP = AS.sim.wayPoints[nwp];
			}
			int nXt = nwp + 1;
			if (nXt < AS.sim.wayPoints.Length)
			{
				aheadWP = AS.sim.wayPoints[nXt];
			}
			if (nXt >= AS.sim.wayPoints.Length)
			{
				aheadWP = AS.sim.wayPoints[AS.sim.loopTo];
			}
			tPos = targetWP.transform.position;
			ox = tPos.x;
			ox += r;
			nPos = tPos;
			nPos.x = ox;
			// The target is taken at the bike's own height, so the local point is flat and the
			// sign of its x says whether the target is left or right.
			InverseOffsetPosition = transform.InverseTransformPoint(nPos.x, transform.position.y, nPos.z);
			dist2T = Vector3.Distance(targetWP.transform.position, transform.position);
			if (!(dist2T <= 25) && amPlayer && AS.sim.pdidStart)
			{
			}
			if (!amPlayer && AS.sim.raceGo)
			{
				// Steering is x divided by distance, scaled by 1.5: a local target at (3,0,4)
				// gives 0.6 × 1.5 = 0.9.
				AMS.absteering = ((InverseOffsetPosition.x / InverseOffsetPosition.magnitude) * 1.5f);
				AMS.abaccel = speed;
			}
			// AI bikes switch to the next waypoint once closer than seekDist, and pick a new
			// lateral offset between -2.5 and 2.5 each time.
			if (!(dist2T >= AS.sim.seekDist) && !amPlayer)
			{
				r = UnityEngine.Random.Range(-2.5f, 2.5f);
				nwp++;
			}
			// An opponent's speed is set only once, the first time its nwp reaches 2, from
			// SpeedFactor times opAdjust.
			if (nwp == 2)
			{
				if (gameObject == AS.RM.pBikeObj && !AS.sim.pdidStart)
				{
					AS.sim.pdidStart = true;
				}
				
				if (gameObject == AS.RM.o1BikeObj && !AS.sim.o1didStart)
				{
					AS.sim.o1didStart = true;
					speed = (AS.sim.SpeedFactor * AS.sim.opAdjust);
					AMS.abaccel = speed;
				}
				if (gameObject == AS.RM.o2BikeObj && !AS.sim.o2didStart)
				{
					AS.sim.o2didStart = true;
					speed = (AS.sim.SpeedFactor * AS.sim.opAdjust);
					AMS.abaccel = speed;
				}
				if (gameObject == AS.RM.o3BikeObj && !AS.sim.o3didStart)
				{
					AS.sim.o3didStart = true;
					speed = (AS.sim.SpeedFactor * AS.sim.opAdjust);
					AMS.abaccel = speed;
				}
			}
		}
	}
	
	public virtual void  Main()
	{
	}
}
