/*
 * A finish-line trigger that counts laps per bike. A player lap counts only when pAuto.nwp equals
 * sim.lastGate, so the player must have cleared the checkpoints in order. An opponent's lap counts
 * on every entry. After each count, a flag blocks that bike for 10 seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class FinishGate : MonoBehaviour
{
	public GameObject lastCP;
	public GameObject AllScripts;
	public AllScripts AS;
	public GameObject theParent;
	public bool sawp;
	public bool sawo1;
	public bool sawo2;
	public bool sawo3;
	public virtual void Awake()
	{
		AllScripts = GameObject.Find("AllScripts");
		if (AllScripts != null)
		{
			AS = AllScripts.GetComponentInChildren<AllScripts>();
		}
	}

	public virtual void  OnTriggerEnter(Collider other)
	{
		// Same hierarchy assumption as the checkpoints: the collider is two levels under the bike
		// root object.
		theParent = other.transform.parent.transform.parent.gameObject;
		if (theParent == AS.RM.pBikeObj && !sawp && AS.sim.pAuto.nwp == AS.sim.lastGate)
		{
			AS.sim.plaps = AS.sim.plaps + 1;
			sawp = true;
			StartCoroutine(ClearP());
		}
		if (theParent == AS.RM.o1BikeObj && !sawo1)
		{
			AS.sim.o1laps = AS.sim.o1laps + 1;
			sawo1 = true;
			StartCoroutine(Clearo1());
		}
		if (theParent == AS.RM.o2BikeObj && !sawo2)
		{
			AS.sim.o2laps = AS.sim.o2laps + 1;
			sawo2 = true;
			StartCoroutine(Clearo2());
		}
		if (theParent == AS.RM.o3BikeObj && !sawo3)
		{
			AS.sim.o3laps = AS.sim.o3laps + 1;
			sawo3 = true;
			StartCoroutine(Clearo3());
		}
	}

	/// <summary>
	/// With a 10 second block, a second crossing inside that window is ignored, so laps shorter
	/// than 10 seconds would not count.
	/// </summary>
	public virtual IEnumerator ClearP()
	{
		yield return new WaitForSeconds(10);
		sawp = false;
	}

	public virtual IEnumerator Clearo1()
	{
		yield return new WaitForSeconds(10);
		sawo1 = false;
	}

	public virtual IEnumerator Clearo2()
	{
		yield return new WaitForSeconds(10);
		sawo2 = false;
	}

	public virtual IEnumerator Clearo3()
	{
		yield return new WaitForSeconds(10);
		sawo3 = false;
	}

	public virtual void  Main()
	{
	}
}
