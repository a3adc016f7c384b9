/*
 * Drives the UI labels and panel visibility across the intro, menus, track loading and race HUD.
 * Menu methods set race options on sim and RiderManager, then hand off to TrackManager for loading
 * and the countdown. While a track is loaded, Update refreshes the lap, time and place labels each
 * frame. ResetRace sets every race counter and flag back to its start value, re-places the riders
 * and restarts the countdown after two seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class InterfaceManager : MonoBehaviour
{
	public bool showQRmenu;
	public UILabel pplaceLab;
	public UILabel plapLab;
	public UILabel pRTLab;
	public UILabel countD;
	public UILabel QRtiTrackName;
	public UILabel QRtiBL;
	public GameObject introPanel;
	public GameObject ControlCanvas;
	public GameObject loadTrackScreen;
	public GameObject trackTestLabel;
	public GameObject mainPanel;
	public GameObject mainMenu;
	public GameObject restartRace;
	public GameObject trackCut;
	public GameObject quickRaceMenu;
	public GameObject officialSet;
	public bool isOfficial;
	public UILabel numOpsLab;
	public UILabel numLapsLab;
	public GameObject offLaps;
	public GameObject offOps;
	public GameObject champRaceMenu;
	public GameObject gamePanel;
	public GameObject gameHUD;
	public GameObject trackIntroPanel;
	public AllScripts AS;
	public float floatToFormat;
	public string formattedTimeString;
	public virtual void  Start()
	{
		introPanel.SetActive(true);
		loadTrackScreen.SetActive(false);
		ControlCanvas.SetActive(false);
		trackTestLabel.SetActive(false);
		gameHUD.SetActive(false);
		gamePanel.SetActive(false);
	}

	/// <summary>
	/// Digits are truncated, not rounded. Example: 83.47 gives min 1, seconds 23, fraction1
	/// floor(834.7 % 10) = 4, and fraction2 7, shown as "1:23.47".
	/// </summary>
	public virtual void  FormatTimeToString()
	{
		int min;
		int seconds;
		int fraction1;
		int fraction2;
		min = Mathf.FloorToInt(floatToFormat / 60f);
		seconds = Mathf.FloorToInt(floatToFormat % 60f);
		fraction1 = Mathf.FloorToInt((floatToFormat * 10) % 10);
		fraction2 = Mathf.FloorToInt((floatToFormat * 100) % 10);
		formattedTimeString = string.Format("{0}:{1:00}.{2}{3}", min, seconds, fraction1, fraction2);
	}

	public virtual void  Update()
	{
		if (AS.TM.trackLoaded)
		{
			// plaps counts finished laps, so the shown lap is plaps+1: two done of five reads
			// "lap3/5".
			if (AS.sim.plaps == 0)
			{
				plapLab.text = "Lap1/" + AS.sim.lapsToRace;
			}
			if (AS.sim.plaps > 0)
			{
				plapLab.text = "lap" + (AS.sim.plaps + 1) + "/" + AS.sim.lapsToRace;
			}
			floatToFormat = AS.sim.runtime;
			FormatTimeToString();
			pRTLab.text = formattedTimeString;
			// The place appears only after the holeshot. A ppos outside 1 to 4 leaves the label's
			// previous text.
			if (AS.sim.wasHoleshot)
			{
				if (AS.sim.ppos == 1)
				{
					pplaceLab.text = AS.sim.ppos + "st";
				}
				else if (AS.sim.ppos == 2)
				{
					pplaceLab.text = AS.sim.ppos + "nd";
				}
				else if (AS.sim.ppos == 3)
				{
					pplaceLab.text = AS.sim.ppos + "rd";
				}
				else if (AS.sim.ppos == 4)
				{
					pplaceLab.text = AS.sim.ppos + "th";
				}
			}
		}
	}

	public virtual void  SetupMainMenu()
	{
	}

	public virtual void  EnterMainMenu()
	{
		introPanel.SetActive(false);
		mainPanel.SetActive(true);
		mainMenu.SetActive(true);
		AS.TM.SetQRtMenuDatas();
		print("NEED- init QR menu datas");
	}

	public virtual void  ShowQuickRaceMenu()
	{
		showQRmenu = true;
		print("NEED- init QR menu lists");
		AS.TM.ParseQRtrkMenu();
		AS.EM.GetSetEventData();
		mainMenu.SetActive(false);
		quickRaceMenu.SetActive(true);
		AS.EM.ceMode = 0;
	}

	public virtual void  HideQuickRaceMenu()
	{
		showQRmenu = false;
		mainMenu.SetActive(true);
		quickRaceMenu.SetActive(false);
	}

	/// <summary>
	/// The opponent count cycles 0, 1, 2, 3, then back to 0.
	/// </summary>
	public virtual void  UpOps()
	{
		AS.RM.opNumb = AS.RM.opNumb + 1;
		if (AS.RM.opNumb > 3)
		{
			AS.RM.opNumb = 0;
		}
		numOpsLab.text = AS.RM.opNumb.ToString();
		ParseOfficialSet();
	}

	/// <summary>
	/// Laps cycle up to 10, then wrap to 3; a value below 3 simply counts up.
	/// </summary>
	public virtual void  UpLaps()
	{
		AS.sim.lapsToRace = AS.sim.lapsToRace + 1;
		if (AS.sim.lapsToRace > 10)
		{
			AS.sim.lapsToRace = 3;
		}
		numLapsLab.text = AS.sim.lapsToRace.ToString();
		ParseOfficialSet();
	}

	/// <summary>
	/// Each indicator lights when its value matches the event's ceLaps or ceOps; isOfficial needs
	/// both to match.
	/// </summary>
	public virtual void  ParseOfficialSet()
	{
		offOps.SetActive(false);
		offLaps.SetActive(false);
		officialSet.SetActive(false);
		isOfficial = false;
		if (AS.sim.lapsToRace == AS.EM.ceLaps)
		{
			offLaps.SetActive(true);
		}
		if (AS.RM.opNumb == AS.EM.ceOps)
		{
			offOps.SetActive(true);
		}
		if (AS.sim.lapsToRace == AS.EM.ceLaps && AS.RM.opNumb == AS.EM.ceOps)
		{
			isOfficial = true;
			officialSet.SetActive(true);
		}
	}

	public virtual void  PlayerReady()
	{
		AS.sim.pready = true;
		trackIntroPanel.SetActive(false);
		ControlCanvas.SetActive(true);
		gameHUD.SetActive(true);
		// The countdown coroutine runs on this component, so disabling this object would stop it.
		StartCoroutine(AS.TM.CountStart());
	}

	public virtual void  TestTrack()
	{
		// Index 0 selects the test track; GetSetEventData skips event data for it.
		AS.TM.trackToLoad = 0;
		PlayQRace();
	}

	public virtual void  PlayQRace()
	{
		AS.sim.pready = false;
		AS.TM.trackLoaded = false;
		loadTrackScreen.SetActive(true);
		introPanel.SetActive(false);
		quickRaceMenu.SetActive(false);
		mainMenu.SetActive(false);
		mainPanel.SetActive(false);
		AS.TM.LoadTrack();
	}

	/// <summary>
	/// Opponents are hidden with throttle zeroed, the player's rigidbody is made kinematic and
	/// moved to y -200, and the gate animation is reset. Every counter and flag is then cleared
	/// before SetUpRiders places the bikes. Throttle is zeroed again after SetUpRiders, and
	/// trackLoaded stays false until just before the delayed countdown.
	/// </summary>
	public virtual void  ResetRace()
	{
		print("begin reset race");
		AS.IM.countD.text = "RESET";
		AS.RM.o1BikeObj.SetActive(false);
		AS.RM.o2BikeObj.SetActive(false);
		AS.RM.o3BikeObj.SetActive(false);
		AS.sim.raceGo = false;
		AS.RM.o1BMx.okgo = false;
		AS.RM.o2BMx.okgo = false;
		AS.RM.o3BMx.okgo = false;
		AS.RM.o1BMx.abaccel = 0;
		AS.RM.o2BMx.abaccel = 0;
		AS.RM.o3BMx.abaccel = 0;
		AS.RM.pRB.isKinematic = true;
		AS.IM.restartRace.SetActive(false);
		Vector3 bikePos = AS.RM.pBikeObj.transform.position;
		bikePos.y = -200;
		AS.RM.pBikeObj.transform.position = bikePos;
		AS.sim.gate.GetComponent<Animation>().Play("gateSet");
		AS.sim.ppos = 0;
		AS.sim.runtime = 0;
		AS.TM.trackLoaded = false;
		AS.sim.pS.okgo = false;
		AS.sim.pS.foul = false;
		AS.sim.pready = false;
		AS.sim.posing = false;
		AS.sim.pFoul = false;
		AS.sim.raceGo = false;
		AS.sim.wasHoleshot = false;
		AS.sim.pdidStart = false;
		AS.sim.o1didStart = false;
		AS.sim.o2didStart = false;
		AS.sim.o3didStart = false;
		AS.sim.o1pos = 0;
		AS.sim.o2pos = 0;
		AS.sim.o3pos = 0;
		AS.sim.pDscore = 0;
		AS.sim.o1Dscore = 0;
		AS.sim.o2Dscore = 0;
		AS.sim.o3Dscore = 0;
		AS.sim.pTics = 0;
		AS.sim.o1Tics = 0;
		AS.sim.o2Tics = 0;
		AS.sim.o3Tics = 0;
		AS.sim.plaps = 0;
		AS.sim.o1laps = 0;
		AS.sim.o2laps = 0;
		AS.sim.o3laps = 0;
		AS.sim.pAuto.nwp = 0;
		AS.sim.o1auto.nwp = 0;
		AS.sim.o2auto.nwp = 0;
		AS.sim.o3auto.nwp = 0;
		pplaceLab.text = "pos";
		AS.RM.SetUpRiders();
		AS.RM.o1BMx.abaccel = 0;
		AS.RM.o2BMx.abaccel = 0;
		AS.RM.o3BMx.abaccel = 0;
		AS.TM.trackLoaded = true;
		StartCoroutine(ResetStart());
	}

	/// <summary>
	/// Waits two seconds after the reset, then starts TrackManager's countdown.
	/// </summary>
	public virtual IEnumerator ResetStart()
	{
		yield return new WaitForSeconds(2);
		StartCoroutine(AS.TM.CountStart());
	}

	public virtual void  Main()
	{
	}
}
