/*
 * A checkpoint trigger on a waypoint. Once a track is loaded it finds its own index in
 * sim.wayPoints. On entry it counts passes per bike: for the player it accepts only the expected
 * or next checkpoint, advancing pAuto.nwp and pTics, and otherwise flags a track cut. For
 * opponents it just adds a tick. Per-bike flags block a recount for one second through the Clear
 * coroutines.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
[ExecuteInEditMode]
public class ChkPt : MonoBehaviour
{
	public int myIndex;
	public bool sawp;
	public bool sawo1;
	public bool sawo2;
	public bool sawo3;
	public GameObject theParent;
	public GameObject AllScripts;
	public AllScripts AS;
	public bool hide;
	public float myRot;
	public float diff;
	public bool handling;
	public virtual void Awake()
	{
		AllScripts = GameObject.Find("AllScripts");
		if (AllScripts != null)
		{
			AS = AllScripts.GetComponentInChildren<AllScripts>();
		}
	}

	public virtual void  Start()
	{
		// -100 means the index is not known yet; Update keeps calling FindIndex each frame until
		// the object is found in wayPoints.
		myIndex = -100;
	}

	public virtual void  FindIndex()
	{
		for (int i = 0; i < AS.sim.wayPoints.Length; i++)
		{
			if (gameObject == AS.sim.wayPoints[i])
			{
				myIndex = i;
			}
		}
	}

	public virtual void  Update()
	{
		if (AS != null && myIndex == -100 && AS.TM.trackLoaded)
		{
			myRot = transform.eulerAngles.y;
			FindIndex();
		}
		// Every checkpoint reads the C and H keys itself, so one press shows or hides all of their
		// renderers at once.
		if (Input.GetKeyDown(KeyCode.C))
		{
			hide = false;
			GetComponent<Renderer>().enabled = true;
			print("c");
		}
		if (Input.GetKeyDown(KeyCode.H))
		{
			hide = true;
			GetComponent<Renderer>().enabled = false;
			print("h");
		}
	}

	public virtual void  ShowMe()
	{
		GetComponent<Renderer>().enabled = true;
	}

	public virtual void  HideMe()
	{
		GetComponent<Renderer>().enabled = false;
	}

	public virtual void  OnTriggerEnter(Collider other)
	{
		if (!AS.TM.testMode)
		{
			// Assumes the entering collider sits two levels below the bike root object that
			// RiderManager holds.
			theParent = other.transform.parent.transform.parent.gameObject;
			// Any bike passing the holeGate waypoint sets wasHoleshot, which lets the HUD start
			// showing the player's place.
			if (this.transform.gameObject == AS.sim.wayPoints[AS.sim.holeGate].gameObject)
			{
				AS.sim.wasHoleshot = true;
			}
			if (theParent == AS.RM.pBikeObj && !sawp)
			{
				AS.sim.ParsePositions();
				// Example with nwp 5: checkpoint 5 gives nwp 6 and +1 tic. Checkpoint 6, having
				// skipped one, gives nwp 7 and +2 tics. Checkpoint 4 or 7 and up is a foul.
				// handling, set by the first two branches, stops the foul test from firing on the
				// nwp it just raised.
				if (myIndex == AS.sim.pAuto.nwp && !AS.sim.pFoul && !handling)
				{
					handling = true;
					AS.sim.pAuto.nwp = AS.sim.pAuto.nwp + 1;
					AS.sim.lastChk = gameObject;
					sawp = true;
					AS.sim.pTics = AS.sim.pTics + 1;
					StartCoroutine(ClearP());
				}
				if (myIndex == AS.sim.pAuto.nwp + 1 && !AS.sim.pFoul && !handling)
				{
					handling = true;
					AS.sim.pAuto.nwp = AS.sim.pAuto.nwp + 2;
					AS.sim.lastChk = gameObject;
					sawp = true;
					AS.sim.pTics = AS.sim.pTics + 2;
					StartCoroutine(ClearP());
				}
				if (myIndex < AS.sim.pAuto.nwp && !AS.sim.pFoul && !handling || myIndex > AS.sim.pAuto.nwp + 1 && !AS.sim.pFoul && !handling)
				{
					AS.sim.pFoul = true;
					AS.sim.pS.foul = true;
					AS.IM.trackCut.SetActive(true);
				}
			}
			if (theParent == AS.RM.o1BikeObj && !sawo1)
			{
				AS.sim.o1Tics = AS.sim.o1Tics + 1;
				sawo1 = true;
				StartCoroutine(Clearo1());
			}
			if (theParent == AS.RM.o2BikeObj && !sawo2)
			{
				AS.sim.o2Tics = AS.sim.o2Tics + 1;
				sawo2 = true;
				StartCoroutine(Clearo2());
			}
			if (theParent == AS.RM.o3BikeObj && !sawo3)
			{
				AS.sim.o3Tics = AS.sim.o3Tics + 1;
				sawo3 = true;
				StartCoroutine(Clearo3());
			}
		}
	}

	/// <summary>
	/// handling stays true until this clears one second later, so no further player checkpoint is
	/// handled here in that time.
	/// </summary>
	public virtual IEnumerator ClearP()
	{
		yield return new WaitForSeconds(1);
		sawp = false;
		handling = false;
	}

	public virtual IEnumerator Clearo1()
	{
		yield return new WaitForSeconds(1);
		sawo1 = false;
	}

	public virtual IEnumerator Clearo2()
	{
		yield return new WaitForSeconds(1);
		sawo2 = false;
	}

	public virtual IEnumerator Clearo3()
	{
		yield return new WaitForSeconds(1);
		sawo3 = false;
	}

	public virtual void  Main()
	{
		
	}
}
