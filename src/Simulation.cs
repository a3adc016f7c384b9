/*
 * Runs the live race. Each frame it reads taps for a double-tap boost, applies boost force, and
 * starts a reset after a foul. Every three seconds it re-ranks the player and three opponents by a
 * distance score. ParsePositions computes each rider's tick count minus a scaled distance and
 * derives positions from the sorted scores. Update then sets SpeedFactor from the player's
 * position and opAdjust from how far the player trails the opponents' average. Track fills
 * StartLocs, wayPoints and gate data when a track loads, and RiderManager reads StartLocs and
 * playerObj.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Simulation : MonoBehaviour
{
	public float davg;

	public float diff;

	public bool helping;

	public int lapsToRace;

	public bool raceGo;

	public int ppos;

	public int plaps;

	public bool wasHoleshot;

	public bool useReactTimes;

	public bool randReactTimes;

	public float opSpeedFactor;

	public float SpeedFactor;

	public float opAdjust;

	public bool pready;

	public float runtime;

	public int holeGate;

	public int lastGate;

	public int o1pos;

	public int o2pos;

	public int o3pos;

	public float pdist;

	public float o1dist;

	public float o2dist;

	public float o3dist;

	public float pDscore;

	public float o1Dscore;

	public float o2Dscore;

	public float o3Dscore;

	public int pTics;

	public int o1Tics;

	public int o2Tics;

	public int o3Tics;

	public int o1laps;

	public int o2laps;

	public int o3laps;

	public bool boosting;

	public float timeToMove;

	public bool posing;

	public float o1Rtime;

	public float o2Rtime;

	public float o3Rtime;

	public float[] rtimes;

	public bool pdidStart;

	public bool o1didStart;

	public bool o2didStart;

	public bool o3didStart;

	public GameObject gate;

	public Auto_ pAuto;

	public Auto_ o1auto;

	public Auto_ o2auto;

	public Auto_ o3auto;

	public int resetToIndex;

	public int seekDist;

	public GameObject[] StartLocs;

	public GameObject[] wayPoints;

	public int loopTo;

	[HideInInspector]
	public float starttime;

	[HideInInspector]
	public float newTime;

	[HideInInspector]
	public float clickTime;

	public bool doubleclick;

	public string holdString;

	public Vector3 hitPos;

	public GameObject hitObj;

	public GameObject selectedObject;

	public string selectedObjectName;

	public GameObject holdObject;

	public string holdObjectName;

	public GameObject playerObj;

	public MxController pS;

	public GameObject camTarget;

	public GameObject camRig;

	public bool pFoul;

	public Vector3 pPos;

	public Quaternion pRot;

	public GameObject lastChk;

	public RaycastHit hit;

	public Ray ray;

	public AllScripts AS;

	public bool parsing;

	public Vector3 np;

	public Simulation()
	{
	}

	/// <summary>
	/// GetPlayer reads RiderManager's player bike, so that bike must already be assigned when Start
	/// runs.
	/// </summary>
	public virtual void Start()
	{
		GetPlayer();

		// Objects on layer 8 stop colliding with one another.
		Physics.IgnoreLayerCollision(8, 8);
	}

	public virtual void Update()
	{
		// Worked out before GetTapInfo, so the tap handler sees the time since the previous hit.
		clickTime = Time.time - newTime;

		GetTapInfo();

		if (raceGo || pS.okgo)
		{
			// Boost only acts while the boost window is open, rwdn is positive and speed is under
			// 23. It pushes forward with playerBoost times 1200 and tilts the bike about its local
			// x axis at 200 degrees per second. Extra torque is applied only on the ground;
			// UnBoost restores it.
			if (boosting && pS.rwdn > 0 && !(pS.m_Rigidbody.velocity.magnitude >= 23))
			{
				pS.m_Rigidbody.AddForce(playerObj.transform.forward * pS.playerBoost * 1200);

				playerObj.transform.Rotate(Vector3.left * 200 * Time.deltaTime);

				if (!pS.inAir)
				{
					pS.m_FullTorqueOverAllWheels = pS.boostTorque;
				}
			}

			// Starts the reset once; RePosePlayer sets posing before its first wait, which blocks a
			// second start while it runs.
			if (pFoul && !posing)
			{
				StartCoroutine(RePosePlayer());
			}

			// parsing keeps a single three-second ranking wait pending at a time; ParseInterval
			// clears it after ranking.
			if (!parsing)
			{
				parsing = true;

				StartCoroutine(ParseInterval());
			}

			if (ppos == 1)
			{
				SpeedFactor = 1;
			}
			else
			{
				SpeedFactor = opSpeedFactor;
			}

			// Averages all three opponent scores regardless of opNumb; a positive diff means the
			// player trails that average.
			davg = (o1Dscore + o2Dscore + o3Dscore) / 3;

			diff = davg - pDscore;

			opAdjust = 1f;

			// helping turns on above a gap of 5, turns off below 5, and stays as it was at exactly
			// 5. Examples: a diff of 6 gives opAdjust 0.5, a diff of 8 gives 0.2, and a diff of 3
			// gives 1.
			if (!(davg - pDscore <= 5))
			{
				helping = true;
			}

			if (!(davg - pDscore >= 5))
			{
				helping = false;
			}

			if (helping)
			{
				opAdjust = 0.5f;

				if (!(diff <= 7))
				{
					opAdjust = 0.2f;
				}
			}
		}
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void LateUpdate()
	{
		if (raceGo)
		{
			DoTimer();
		}
	}

	public virtual void DoTimer()
	{
		runtime += Time.deltaTime;
	}

	/// <summary>
	/// Waits three seconds, ranks, then clears parsing so the next Update schedules another round.
	/// </summary>
	public virtual IEnumerator ParseInterval()
	{
		yield return new WaitForSeconds(3);

		ParsePositions();

		parsing = false;
	}

	/// <summary>
	/// Fixed mode uses the first three entries of rtimes, so it needs at least three. Random mode
	/// picks any entry for each opponent, and repeats are allowed.
	/// </summary>
	public virtual void UseReactTimes()
	{
		if (!randReactTimes)
		{
			o1Rtime = rtimes[0];

			o2Rtime = rtimes[1];

			o3Rtime = rtimes[2];
		}

		if (randReactTimes)
		{
			o1Rtime = rtimes[UnityEngine.Random.Range(0, rtimes.Length)];

			o2Rtime = rtimes[UnityEngine.Random.Range(0, rtimes.Length)];

			o3Rtime = rtimes[UnityEngine.Random.Range(0, rtimes.Length)];
		}
	}

	public virtual void ParsePositions()
	{
		// Each score is ticks minus dist2T times 0.01, and a higher score ranks further ahead.
		// Example: 4 tics with dist2T 250 gives 4 - 2.5 = 1.5.
		pdist = pAuto.dist2T * 0.01f;

		o1dist = o1auto.dist2T * 0.01f;

		o2dist = o2auto.dist2T * 0.01f;

		o3dist = o3auto.dist2T * 0.01f;

		pDscore = pTics - pdist;

		o1Dscore = o1Tics - o1dist;

		o2Dscore = o2Tics - o2dist;

		o3Dscore = o3Tics - o3dist;

		Array array = new Array();

		array.Add(pDscore);

		array.Add(o1Dscore);

		array.Add(o2Dscore);

		array.Add(o3Dscore);

		// Ascending sort: index 0 is the lowest score, which means last place, and index 3 is
		// first place.
		array.Sort();

		bool flag = pDscore == (float)array[0];

		// Last place depends on the field size: 2 with one opponent, 3 with two, and 4 otherwise.
		if (flag)
		{
			ppos = 4;

			switch (AS.RM.opNumb)
			{
			default:

				break;

			case 1:

				ppos = 2;

				break;

			case 2:

				ppos = 3;

				break;
			}
		}

		flag = pDscore == (float)array[1];

		if (flag)
		{
			ppos = 3;

			if (AS.RM.opNumb == 1)
			{
				ppos = 2;
			}
		}

		flag = pDscore == (float)array[2];

		if (flag)
		{
			ppos = 2;
		}

		flag = pDscore == (float)array[3];

		if (flag)
		{
			ppos = 1;
		}

		array.Sort();

		// Opponent positions always map onto 4..1 with no opNumb adjustment. On equal scores the
		// later check wins, so a score matching both index 2 and index 3 ends as 1.
		flag = o1Dscore == (float)array[0];

		if (flag)
		{
			o1pos = 4;
		}

		flag = o1Dscore == (float)array[1];

		if (flag)
		{
			o1pos = 3;
		}

		flag = o1Dscore == (float)array[2];

		if (flag)
		{
			o1pos = 2;
		}

		flag = o1Dscore == (float)array[3];

		if (flag)
		{
			o1pos = 1;
		}

		array.Sort();

		flag = o2Dscore == (float)array[0];

		if (flag)
		{
			o2pos = 4;
		}

		flag = o2Dscore == (float)array[1];

		if (flag)
		{
			o2pos = 3;
		}

		flag = o2Dscore == (float)array[2];

		if (flag)
		{
			o2pos = 2;
		}

		flag = o2Dscore == (float)array[3];

		if (flag)
		{
			o2pos = 1;
		}

		array.Sort();

		flag = o3Dscore == (float)array[0];

		if (flag)
		{
			o3pos = 4;
		}

		flag = o3Dscore == (float)array[1];

		if (flag)
		{
			o3pos = 3;
		}

		flag = o3Dscore == (float)array[2];

		if (flag)
		{
			o3pos = 2;
		}

		flag = o3Dscore == (float)array[3];

		if (flag)
		{
			o3pos = 1;
		}
	}

	/// <summary>
	/// Sets posing before its first wait. The bike is then made kinematic, raised to the last
	/// checkpoint's height plus 1.5, turned to its rotation, and slid on x and z over about 0.2
	/// seconds before physics and the foul flags are restored.
	/// </summary>
	public virtual IEnumerator RePosePlayer()
	{
		posing = true;

		yield return new WaitForSeconds(0.2f);

		np = lastChk.transform.position;

		np.y = np.y + 1.5f;

		pS.m_Rigidbody.isKinematic = true;

		Vector3 position = playerObj.transform.position;

		position.y = np.y;

		playerObj.transform.position = position;

		playerObj.transform.rotation = lastChk.transform.rotation;

		StartCoroutine(MoveToPosition());

		yield return new WaitForSeconds(0.2f);

		pS.m_Rigidbody.isKinematic = false;

		posing = false;

		pFoul = false;

		pS.foul = false;

		AS.IM.trackCut.SetActive(false);
	}

	public virtual IEnumerator MoveToPosition()
	{
		Vector3 currentPos = playerObj.transform.position;

		float t = 0;

		while (t < 1f)
		{
			// t gains deltaTime / 0.2 each frame, so it reaches 1 after about 0.2 seconds, which
			// is roughly 12 frames at 60 fps.
			t += Time.deltaTime / 0.2f;

			playerObj.transform.position = Vector3.Lerp(currentPos, np, t);

			yield return null;
		}
	}

	public virtual void GetPlayer()
	{
		playerObj = AS.RM.pBikeObj;

		pS = playerObj.GetComponentInChildren<MxController>();
	}

	public virtual void GetTapInfo()
	{
		// On a click, Fire1 or the up arrow, a ray is cast from the main camera through the mouse
		// position.
		if (Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.UpArrow))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit))
			{
				newTime = Time.time - starttime;

				holdObject = hit.transform.gameObject;

				holdObject.name = hit.transform.gameObject.name;

				hitPos = hit.point;

				hitObj = hit.transform.gameObject;

				if (!(clickTime <= 0.3f) && hit.transform.name != holdString)
				{
					doubleclick = false;

					holdString = hit.transform.name;
				}

				// A second hit on an object with the same name within 0.3 seconds counts as a
				// double tap; it boosts only when no boost is running and rwdn is 2.
				if (!(clickTime >= 0.3f) && hit.transform.name == holdString)
				{
					doubleclick = true;

					holdString = hit.transform.name;

					if (!boosting && pS.rwdn == 2)
					{
						SetBoost();
					}
				}

				if (!(clickTime <= 0.3f) && hit.transform.name == holdString)
				{
					doubleclick = false;

					holdString = hit.transform.name;
				}
			}
		}
	}

	public virtual void SetBoost()
	{
		// This guard stops a second UnBoost from starting while one is pending.
		if (!boosting)
		{
			boosting = true;

			StartCoroutine(UnBoost());
		}
	}

	public virtual IEnumerator UnBoost()
	{
		// A boost lasts 0.45 seconds; after that, torque goes back to initTorque and the boost
		// flag clears.
		yield return new WaitForSeconds(0.45f);

		pS.m_FullTorqueOverAllWheels = pS.initTorque;

		boosting = false;
	}

	public virtual void Main()
	{
	}
}
