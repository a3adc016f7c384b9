/*
 * Hands a loaded track's start locations, checkpoints and gate settings to the shared Simulation.
 * It then marks the track loaded, waits one second, has RiderManager place the riders, and swaps
 * the loading screen for the track intro panel.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Track : MonoBehaviour
{
	public GameObject gate;

	public int holeGate;

	public int lastGate;

	public int loopTo;

	public GameObject[] cPoints;

	public GameObject[] startLocs;

	public GameObject AllScripts;

	public AllScripts AS;

	public virtual void Awake()
	{
		AllScripts = GameObject.Find("AllScripts");

		// AS is left unset when no object named AllScripts exists.
		if (AllScripts != null)
		{
			AS = AllScripts.GetComponentInChildren<AllScripts>();
		}
	}

	public virtual void Start()
	{
		AS.sim.StartLocs = startLocs;

		AS.sim.wayPoints = cPoints;

		AS.sim.loopTo = loopTo;

		AS.sim.gate = gate;

		AS.sim.lastGate = lastGate;

		AS.sim.holeGate = holeGate;

		StartCoroutine(TrackLoaded());
	}

	public virtual IEnumerator TrackLoaded()
	{
		AS.TM.trackLoaded = true;

		AS.IM.gamePanel.SetActive(true);

		// Reaction times are chosen before the riders are set up.
		if (AS.sim.useReactTimes)
		{
			AS.sim.UseReactTimes();
		}

		// RiderManager setup waits one second after the game panel is shown.
		yield return new WaitForSeconds(1);

		AS.RM.SetUpRiders();

		AS.IM.loadTrackScreen.SetActive(false);

		AS.IM.trackIntroPanel.SetActive(true);
	}

	public virtual void Main()
	{
	}
}
