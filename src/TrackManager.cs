/*
 * Runs the track menu, track loading and race start. UpClass and UpType cycle QRmenuClass and
 * QRmenuType, copy them to AS.EM, and call ParseQRtrkMenu to show the one of six panels that fits
 * the pair. LoadTrack either starts a test run in the current scene or loads a track scene.
 * CountStart counts down, releases the bodies, drops the gate and starts the three delayed Starto
 * coroutines. SetQRtMenuDatas writes best times through the shared floatToFormat and
 * formattedTimeString fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable][ExecuteInEditMode]
public class TrackManager : MonoBehaviour {
	public bool testMode;
	public int trackToLoad;
	public bool trackLoaded;
	public int QRmenuClass;
	public int QRmenuType;
	public int QRmenuToShow;
	public QRmenuTrack[] QRMenuTracks;
	public GameObject Selected;
	public GameObject QRmxType;
	public GameObject QRsxType;
	public GameObject QRClass0Lab;
	public GameObject QRClass1Lab;
	public GameObject QRClass2Lab;
	public GameObject QRmenu1;
	public GameObject QRmenu2;
	public GameObject QRmenu3;
	public GameObject QRmenu4;
	public GameObject QRmenu5;
	public GameObject QRmenu6;
	public AllScripts AS;
	/// <summary>
	/// Scratch input and output for FormatTimeToString: set floatToFormat, call it, and read
	/// formattedTimeString before the next call overwrites it.
	/// </summary>
	public float floatToFormat;
	public string formattedTimeString;

	/// <summary>
	/// Floors each part separately; e.g. 75.25 gives min 1, seconds 15, fraction1 floor(752.5%10)=2
	/// and fraction2 floor(7525%10)=5, so "1:15.25". Seconds pad to two digits, minutes do not.
	/// </summary>
	public virtual void FormatTimeToString() {
		int min = Mathf.FloorToInt(floatToFormat/60);
		int seconds = Mathf.FloorToInt(floatToFormat%60);
		int fraction1 = Mathf.FloorToInt(((floatToFormat*10)%10));
		int fraction2 = Mathf.FloorToInt(((floatToFormat*100)%10));
		formattedTimeString = string.Format("{0}:{1:00}.{2}{3}", min, seconds, fraction1, fraction2);
	}

	/// <summary>
	/// Steps the class 0, 1, 2 and wraps to 0, hiding all three labels first so just the matching
	/// one is shown, then rebuilds the panel.
	/// </summary>
	public virtual void UpClass() {
		QRClass0Lab.SetActive(false);
		QRClass1Lab.SetActive(false);
		QRClass2Lab.SetActive(false);
		QRmenuClass = QRmenuClass + 1;
		if(QRmenuClass == 3) {QRmenuClass = 0;}
		if(QRmenuClass == 0) {QRClass0Lab.SetActive(true); AS.EM.ceClass = 0;}
		if(QRmenuClass == 1) {QRClass1Lab.SetActive(true); AS.EM.ceClass = 1;}
		if(QRmenuClass == 2) {QRClass2Lab.SetActive(true); AS.EM.ceClass = 2;}
		ParseQRtrkMenu();
	}

	/// <summary>
	/// Same as UpClass, alternating the type between 0 and 1.
	/// </summary>
	public virtual void UpType() {
		QRmxType.SetActive(false);
		QRsxType.SetActive(false);
		QRmenuType = QRmenuType + 1;
		if(QRmenuType == 2) {QRmenuType = 0;}
		if(QRmenuType == 0) {QRmxType.SetActive(true); AS.EM.ceType = 0;}
		if(QRmenuType == 1) {QRsxType.SetActive(true); AS.EM.ceType = 1;}
		ParseQRtrkMenu();
	}

	/// <summary>
	/// All six panels are switched off before one is switched on, so only the panel for the current
	/// pair stays visible; e.g. class 1 with type 0 shows QRmenu3 and sets QRmenuToShow to 3.
	/// </summary>
	public virtual void ParseQRtrkMenu() {
		QRmenu1.SetActive(false);
		QRmenu2.SetActive(false);
		QRmenu3.SetActive(false);
		QRmenu4.SetActive(false);
		QRmenu5.SetActive(false);
		QRmenu6.SetActive(false);
		if(QRmenuClass == 0 && QRmenuType == 0) {QRmenuToShow = 0; QRmenu1.SetActive(true);}
		if(QRmenuClass == 0 && QRmenuType == 1) {QRmenuToShow = 1; QRmenu2.SetActive(true);}
		if(QRmenuClass == 1 && QRmenuType == 0) {QRmenuToShow = 3; QRmenu3.SetActive(true);}
		if(QRmenuClass == 1 && QRmenuType == 1) {QRmenuToShow = 4; QRmenu4.SetActive(true);}
		if(QRmenuClass == 2 && QRmenuType == 0) {QRmenuToShow = 5; QRmenu5.SetActive(true);}
		if(QRmenuClass == 2 && QRmenuType == 1) {QRmenuToShow = 6; QRmenu6.SetActive(true);}
	}

	/// <summary>
	/// opAdjust, testMode and the test label are reset on every call. Track 0 sets up riders and
	/// starts in the current scene with testMode on, 1 to 3 load a scene asynchronously, and any
	/// other value loads nothing.
	/// </summary>
	public virtual void LoadTrack() {
		AS.sim.opAdjust = 1;
		testMode = false;
		AS.IM.trackTestLabel.SetActive(false);
		if(trackToLoad == 0) {
			testMode = true;
			AS.RM.opNumb = 0;
			AS.RM.SetUpRiders();
			AS.TM.trackLoaded = true;
			AS.IM.ControlCanvas.SetActive(true);
			AS.IM.loadTrackScreen.SetActive(false);
			AS.IM.trackTestLabel.SetActive(true);
			AS.sim.pS.okgo = true;
		}
		else if(trackToLoad == 1) {SceneManager.LoadSceneAsync("SX_a_LittleLoop");}
		else if(trackToLoad == 2) {SceneManager.LoadSceneAsync("MX_SmallHills");}
		else if(trackToLoad == 3) {SceneManager.LoadSceneAsync("MX_FoxWood");}
	}

	public virtual void DropGate() {
		AS.sim.gate.GetComponent<Animation>().Play("gateDrop");
	}

	/// <summary>
	/// Waits AS.sim.o1Rtime seconds from GO before setting okgo, so each of the three starts after
	/// its own delay.
	/// </summary>
	public virtual IEnumerator Starto1() {
		yield return new WaitForSeconds(AS.sim.o1Rtime);
		AS.RM.o1BMx.okgo = true;
	}

	public virtual IEnumerator Starto2() {
		yield return new WaitForSeconds(AS.sim.o2Rtime);
		AS.RM.o2BMx.okgo = true;
	}

	public virtual IEnumerator Starto3() {
		yield return new WaitForSeconds(AS.sim.o3Rtime);
		AS.RM.o3BMx.okgo = true;
	}

	/// <summary>
	/// Each count step waits one second, so GO comes three seconds in.
	/// </summary>
	public virtual IEnumerator CountStart() {
		AS.IM.countD.text = "3";
		yield return new WaitForSeconds(1);
		AS.IM.countD.text = "2";
		yield return new WaitForSeconds(1);
		AS.IM.countD.text = "1";
		yield return new WaitForSeconds(1);
		AS.IM.countD.text = "GO";
		// Clearing isKinematic hands the bodies to physics; the o1 to o3 bodies are changed only
		// when assigned.
		AS.RM.pRB.isKinematic = false;
		if(AS.RM.o1RB != null) {AS.RM.o1RB.isKinematic = false;}
		if(AS.RM.o2RB != null) {AS.RM.o2RB.isKinematic = false;}
		if(AS.RM.o3RB != null) {AS.RM.o3RB.isKinematic = false;}
		AS.sim.raceGo = true;
		DropGate();
		AS.sim.pS.okgo = true;
		StartCoroutine(Starto1());
		StartCoroutine(Starto2());
		StartCoroutine(Starto3());
		// GO stays on screen for two seconds before it is cleared and the restart control appears.
		yield return new WaitForSeconds(2);
		AS.IM.countD.text = string.Empty;
		AS.IM.restartRace.SetActive(true);
	}

	/// <summary>
	/// Fills menu entries 1 to 3 and leaves entry 0 alone. A nonzero best time hides locki; trophy
	/// values 0 to 3 pick the sprite, and other values leave it unchanged.
	/// </summary>
	public virtual void SetQRtMenuDatas() {
		floatToFormat = AS.PD.t1BL;
		FormatTimeToString();
		QRMenuTracks[1].BT.text = formattedTimeString;
		if(AS.PD.t1BL != 0) {QRMenuTracks[1].locki.SetActive(false);}
		int getTro =  AS.PD.t1tro;
		if(getTro == 0) {QRMenuTracks[1].trophy.spriteName = "null";}
		else if(getTro == 1) {QRMenuTracks[1].trophy.spriteName = "bronze";}
		else if(getTro == 2) {QRMenuTracks[1].trophy.spriteName = "silver";}
		else if(getTro == 3) {QRMenuTracks[1].trophy.spriteName = "gold";}

		floatToFormat = AS.PD.t2BL;
		FormatTimeToString();
		QRMenuTracks[2].BT.text = formattedTimeString;
		if(AS.PD.t2BL != 0) {QRMenuTracks[2].locki.SetActive(false);}
		int getTro2 =  AS.PD.t2tro;
		if(getTro2 == 0) {QRMenuTracks[2].trophy.spriteName = "null";}
		else if(getTro2 == 1) {QRMenuTracks[2].trophy.spriteName = "bronze";}
		else if(getTro2 == 2) {QRMenuTracks[2].trophy.spriteName = "silver";}
		else if(getTro2 == 3) {QRMenuTracks[2].trophy.spriteName = "gold";}

		floatToFormat = AS.PD.t3BL;
		FormatTimeToString();
		QRMenuTracks[3].BT.text = formattedTimeString;
		if(AS.PD.t3BL != 0) {QRMenuTracks[3].locki.SetActive(false);}
		int getTro3 =  AS.PD.t3tro;
		if(getTro3 == 0) {QRMenuTracks[3].trophy.spriteName = "null";}
		else if(getTro3 == 1) {QRMenuTracks[3].trophy.spriteName = "bronze";}
		else if(getTro3 == 2) {QRMenuTracks[3].trophy.spriteName = "silver";}
		else if(getTro3 == 3) {QRMenuTracks[3].trophy.spriteName = "gold";}
	}
}
