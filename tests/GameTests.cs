using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start joins it: the start's scenes, driven with the lines a user types,
/// on the engine stand-in's clock.
/// </summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// Reassigned by every Boot, so a test that reboots reads the scripts of the latest start.
	/// </summary>
	AllScripts AS;

	public GameTests()
	{
		// xUnit builds a new instance for each test, so each test starts with an unused prefs file
		// and plays as a first start; Dispose deletes that file afterwards.
		PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "mx-prefs-" + Guid.NewGuid() + ".txt");
		Boot(false);
	}

	public void Dispose() => File.Delete(PlayerPrefs.file);

	void Boot(bool resetAll)
	{
		AS = Program.Boot();
		// Set before the first Engine.Frame, so that frame already runs with the chosen reset
		// flag.
		AS.resetAll = resetAll;
		Engine.Frame();
	}

	static void Type(params string[] lines)
	{
		foreach (string line in lines)
		{
			// Every kind of input goes through the same Program.Do path, in the order given,
			// including waits, stick positions, key presses and script method calls.
			Program.Do(line);
		}
	}

	static void Until(Func<bool> done)
	{
		// Steps frames until the condition holds or 40 seconds of game clock pass. A condition
		// that is never met ends the loop and leaves the failure to the assertion that follows.
		// For example, a start at Time.time 3 stops at 43 at the latest.
		for (float end = Time.time + 40; !done() && Time.time < end;)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// "wait 2" covers the loading screen; after it the track intro panel is up.
	/// </summary>
	void ToIntro(string track) => Type("IM.EnterMainMenu", "IM.ShowQuickRaceMenu", track, "IM.PlayQRace", "wait 2");

	void ToGo(string track = "EM.QRjMX1")
	{
		ToIntro(track);
		Type("IM.PlayerReady");
		Until(() => AS.IM.countD.text == "GO");
	}

	void RideTo(GameObject place)
	{
		// Teleports the player's bike, then runs one frame so the checkpoint, finish and wall
		// checks see the new position.
		AS.RM.pBikeObj.transform.position = place.transform.position;
		Engine.Frame();
	}

	/// <summary>
	/// The player comes first and the three rivals follow, which the colour check and the Skip(1)
	/// calls rely on.
	/// </summary>
	GameObject[] Bikes => new[] { AS.RM.pBikeObj, AS.RM.o1BikeObj, AS.RM.o2BikeObj, AS.RM.o3BikeObj };

	[Fact]
	public void FirstStartMakesTheProfileTheNextLoadsItAndResetAllWipesIt()
	{
		// With an empty prefs file, these are the defaults the first start writes.
		Assert.Equal(("MXPlayer", 2, 2, 2, 1), (AS.PD.pName, AS.PD.pBikecolor, AS.PD.pRidercolor, AS.PD.pHelmetcolor, AS.PD.pEventIndex));
		PlayerPrefs.SetInt("pBikecolor", 5);
		PlayerPrefs.SetFloat("t1BL", 80);
		Boot(false);
		Assert.Equal(("MXPlayer", 5, 80f), (AS.PD.pName, AS.PD.pBikecolor, AS.PD.t1BL));
		Assert.False(AS.resetWarn.activeSelf);
		// A reset start shows the warning and writes the defaults back over the saved values.
		Boot(true);
		Assert.True(AS.resetWarn.activeSelf);
		Assert.Equal((0f, 2), (PlayerPrefs.GetFloat("t1BL"), PlayerPrefs.GetInt("pBikecolor")));
	}

	[Fact]
	public void TrackRecordsComeBackWithTheirFractions()
	{
		(AS.PD.t1BL, AS.PD.t2BL, AS.PD.t3BL, AS.PD.t1tro) = (83.47f, 61.05f, 0, 3);
		// The best laps keep their fractions through the save and load, while the trophy set to 3
		// comes back as 0.
		AS.SaveTrackData();
		(AS.PD.t1BL, AS.PD.t2BL, AS.PD.t3BL) = (1, 1, 1);
		AS.LoadTrackData();
		Assert.Equal((83.47f, 61.05f, 0f, 0), (AS.PD.t1BL, AS.PD.t2BL, AS.PD.t3BL, AS.PD.t1tro));
	}

	[Fact]
	public void MainMenuShowsSavedBestLapsAndTrophiesAndUnlocksRecordedTracks()
	{
		PlayerPrefs.SetFloat("t2BL", 83.47f);
		PlayerPrefs.SetInt("t2tro", 2);
		PlayerPrefs.SetInt("t3tro", 1);
		Boot(false);
		Type("IM.EnterMainMenu");
		QRmenuTrack[] tracks = AS.TM.QRMenuTracks;
		Assert.True(AS.IM.mainMenu.activeInHierarchy);
		// Skip(1) passes over the first entry and keeps the three tracks. The 83.47 seconds show
		// as 1:23.47, trophies 2 and 1 map to silver and bronze, and only the track with a best
		// lap loses its lock.
		Assert.Equal(new[] { "0:00.00", "1:23.47", "0:00.00" }, tracks.Skip(1).Select(t => t.BT.text));
		Assert.Equal(new[] { "null", "silver", "bronze" }, tracks.Skip(1).Select(t => t.trophy.spriteName));
		Assert.Equal(new[] { true, false, true }, tracks.Skip(1).Select(t => t.locki.activeSelf));
	}

	[Fact]
	public void QuickRaceMenuOpensClosesAndShowsTheListOfItsClassAndType()
	{
		Type("IM.EnterMainMenu", "IM.ShowQuickRaceMenu");
		GameObject[] lists = { AS.TM.QRmenu1, AS.TM.QRmenu2, AS.TM.QRmenu3, AS.TM.QRmenu4, AS.TM.QRmenu5, AS.TM.QRmenu6 };
		// Gives the 1-based number of the first active list, or 0 when none is shown.
		Func<int> shown = () => Array.FindIndex(lists, list => list.activeSelf) + 1;
		Assert.True(AS.IM.quickRaceMenu.activeSelf && !AS.IM.mainMenu.activeSelf);
		Assert.Equal(1, shown());
		Type("TM.UpType");
		// The list shown follows ceClass * 2 + ceType + 1, so type 1 with class 0 gives list 2.
		Assert.Equal((2, 1, true), (shown(), AS.EM.ceType, AS.TM.QRsxType.activeSelf));
		Type("TM.UpClass");
		Assert.Equal((4, 1, true), (shown(), AS.EM.ceClass, AS.TM.QRClass1Lab.activeSelf));
		// Class 2 with the type wrapped back to 0 gives list 5.
		Type("TM.UpClass", "TM.UpType");
		Assert.Equal((5, false), (shown(), AS.TM.QRClass1Lab.activeSelf));
		// Class wraps from 2 to 0, leaving exactly one list shown: list 1.
		Type("TM.UpClass");
		Assert.Equal((1, 0, 1), (lists.Count(list => list.activeSelf), AS.EM.ceClass, shown()));
		Type("IM.HideQuickRaceMenu");
		Assert.True(AS.IM.mainMenu.activeSelf && !AS.IM.quickRaceMenu.activeSelf);
	}

	[Fact]
	public void ChoosingATrackSetsTheEventAndItsBestLap()
	{
		AS.PD.t2BL = 61.5f;
		Type("IM.EnterMainMenu", "IM.ShowQuickRaceMenu", "EM.QRjMX2");
		// The best lap label shows the raw float value, "61.5", not a m:ss.ff time.
		Assert.Equal(("Small Hills", 3, 2, 0.95f, "61.5"), (AS.IM.QRtiTrackName.text, AS.sim.lapsToRace, AS.RM.opNumb, AS.sim.opSpeedFactor, AS.IM.QRtiBL.text));
		// The selection marker is moved under the chosen track's root.
		Assert.Same(AS.TM.QRMenuTracks[2].root.transform, AS.TM.Selected.transform.parent);
		Type("EM.QRjMX3");
		Assert.Equal(("Fox Wood", 5, 3, 1f), (AS.IM.QRtiTrackName.text, AS.sim.lapsToRace, AS.RM.opNumb, AS.sim.opSpeedFactor));
	}

	[Fact]
	public void OpponentsAndLapsWrapAndTheOfficialMarksFollowTheTrack()
	{
		Type("IM.EnterMainMenu", "IM.ShowQuickRaceMenu", "EM.QRjMX1", "IM.UpOps");
		Assert.Equal(("0", false, true, false), (AS.IM.numOpsLab.text, AS.IM.offOps.activeSelf, AS.IM.offLaps.activeSelf, AS.IM.officialSet.activeSelf));
		// With three opponents the race counts as official again.
		Type("IM.UpOps", "IM.UpOps", "IM.UpOps");
		Assert.Equal((3, true, true), (AS.RM.opNumb, AS.IM.isOfficial, AS.IM.officialSet.activeSelf));
		// Six taps take the laps from 4 to 10; the next tap wraps them to 3.
		for (int laps = 5; laps <= 10; laps++)
		{
			Type("IM.UpLaps");
		}
		Assert.Equal(("10", false, false), (AS.IM.numLapsLab.text, AS.IM.offLaps.activeSelf, AS.IM.isOfficial));
		Type("IM.UpLaps");
		Assert.Equal(3, AS.sim.lapsToRace);
	}

	[Fact]
	public void QuickRaceLoadsTheTrackAndPutsTheRidersOnDistinctGatesInTheirColours()
	{
		Type("IM.EnterMainMenu", "IM.ShowQuickRaceMenu", "EM.QRjMX1", "IM.PlayQRace");
		Assert.True(AS.IM.loadTrackScreen.activeSelf);
		Type("wait 2");
		Assert.NotNull(GameObject.Find("SX_a_LittleLoop"));
		// The AllScripts found in the loaded scene is the same instance the boot returned, so AS
		// stays valid after the track loads.
		Assert.Same(AS, GameObject.Find("AllScripts").GetComponent<AllScripts>());
		Assert.True(AS.IM.trackIntroPanel.activeInHierarchy && !AS.IM.loadTrackScreen.activeSelf);
		Vector3[] gates = AS.sim.StartLocs.Select(gate => gate.transform.position).ToArray();
		Assert.All(Bikes, bike => Assert.Contains(bike.transform.position, gates));
		// Four distinct positions mean no two bikes share a start gate.
		Assert.Equal(4, Bikes.Select(bike => bike.transform.position).Distinct().Count());
		int[] colours = Bikes.Select(bike => bike.GetComponent<BikeManager>().bindex).ToArray();
		// The player rides the default bike colour 2, the rivals get other colours, and the
		// player's bike and helmet of index 2 are the ones shown.
		Assert.Equal(2, colours[0]);
		Assert.Equal(4, colours.Distinct().Count());
		Assert.True(AS.RM.pBM.bikes[2].activeSelf && AS.RM.pBM.helmets[2].activeSelf && !AS.RM.pBM.bikes[0].activeSelf);
	}

	[Fact]
	public void PracticeHasNoRivalsNoCountdownAndTheBikeRides()
	{
		Type("IM.EnterMainMenu", "IM.TestTrack", "stick 0 1", "wait 2");
		Assert.True(AS.TM.testMode && AS.IM.trackTestLabel.activeSelf && AS.IM.ControlCanvas.activeSelf);
		// Practice never sets the countdown text, so it stays null.
		Assert.Null(AS.IM.countD.text);
		Assert.All(Bikes.Skip(1), bike => Assert.False(bike.activeSelf));
		Assert.True(AS.RM.pBikeObj.transform.position.z > -5);
	}

	[Fact]
	public void PlayerReadyCountsDownDropsTheGateAndLetsEachRivalGoAfterItsReactionTime()
	{
		ToIntro("EM.QRjMX1");
		Type("IM.PlayerReady");
		Assert.False(AS.IM.trackIntroPanel.activeSelf);
		string counted = AS.IM.countD.text;
		// Appends the countdown text only when it differs from the end of what has been collected,
		// so a text that lasts many frames is added once.
		Until(() =>
		{
			counted += counted.EndsWith(AS.IM.countD.text) ? "" : AS.IM.countD.text;
			return AS.sim.raceGo;
		});
		Assert.Equal("321GO", counted);
		Assert.Equal("gateDrop", AS.sim.gate.GetComponent<Animation>().playing);
		Assert.True(AS.sim.pS.okgo && !AS.RM.pRB.isKinematic && !AS.RM.o1BMx.okgo);
		Type("wait 0.35");
		// The first rival leaves within 0.35 s of GO and the second later. The third has left by
		// 0.85 s.
		Assert.True(AS.RM.o1BMx.okgo && !AS.RM.o2BMx.okgo);
		Type("wait 0.5");
		Assert.True(AS.RM.o3BMx.okgo);
		Type("wait 2");
		Assert.True(AS.IM.restartRace.activeSelf);
		Assert.Equal("", AS.IM.countD.text);
	}

	[Fact]
	public void TheStickRidesAndTurnsThePlayerAndTheRivalsFollowTheCheckpoints()
	{
		ToGo();
		Type("stick 0 1", "wait 2");
		Assert.True(AS.RM.pBikeObj.transform.position.z > 10);
		Type("stick 1 1", "wait 0.5");
		// Stick x 1 turns the bike, giving a yaw between 20 and 90 degrees after half a second.
		Assert.InRange(AS.RM.pBikeObj.transform.eulerAngles.y, 20, 90);
		Type("wait 12");
		Assert.All(new[] { AS.sim.o1auto, AS.sim.o2auto, AS.sim.o3auto }, rival => Assert.InRange(rival.nwp, 3, 7));
		Assert.True(AS.sim.o1Tics >= 3 && AS.sim.o2didStart && AS.sim.o3didStart);
	}

	[Fact]
	public void CheckpointsCountInOrderASkipCountsTwoAndACutOrAWallPutsThePlayerBack()
	{
		ToGo();
		GameObject[] points = AS.sim.wayPoints;
		RideTo(points[0]);
		// Reaching the same checkpoint twice counts it once.
		RideTo(points[0]);
		Assert.Equal((1, 1), (AS.sim.pTics, AS.sim.pAuto.nwp));
		// Skipping checkpoint 1 and reaching 2 counts two more, so pTics goes from 1 to 3.
		RideTo(points[2]);
		Assert.Equal((3, 3, false), (AS.sim.pTics, AS.sim.pAuto.nwp, AS.sim.pFoul));
		// A jump ahead to checkpoint 6 is a cut; after a second the player is put back at
		// checkpoint 2, the last one counted.
		RideTo(points[6]);
		Assert.True(AS.sim.pFoul && AS.IM.trackCut.activeSelf);
		Type("wait 1");
		Assert.True(Vector3.Distance(AS.RM.pBikeObj.transform.position, points[2].transform.position) < 2);
		Assert.False(AS.sim.pFoul || AS.IM.trackCut.activeSelf);
		RideTo(GameObject.Find("wall"));
		Assert.True(AS.sim.pFoul && AS.sim.pS.foul);
		// The wall foul clears on its own and the bike is no longer kinematic. The checkpoint
		// count keeps its value of 3.
		Until(() => !AS.sim.pFoul);
		Assert.False(AS.sim.pS.m_Rigidbody.isKinematic);
		Type("wait 1");
		Assert.True(Vector3.Distance(AS.RM.pBikeObj.transform.position, points[2].transform.position) < 2);
		Assert.Equal((3, false), (AS.sim.pTics, AS.sim.pFoul));
	}

	[Fact]
	public void TheFinishCountsThePlayersLapOnlyAfterTheCheckpointsAndCountsTheRivalsLaps()
	{
		ToGo();
		GameObject finish = GameObject.Find("finish");
		// The finish is ignored before the checkpoints up to lastGate have been reached in order.
		RideTo(finish);
		Assert.Equal(0, AS.sim.plaps);
		foreach (GameObject point in AS.sim.wayPoints.Take(AS.sim.lastGate))
		{
			RideTo(point);
		}
		RideTo(finish);
		Assert.Equal(1, AS.sim.plaps);
		// The lap label turns from "Lap1/4" at the start to "lap2/4" after a lap.
		Assert.Equal("lap2/4", AS.IM.plapLab.text);
		Until(() => AS.sim.o1laps > 0 && AS.sim.o2laps > 0 && AS.sim.o3laps > 0);
		Assert.Equal((1, 1, 1), (AS.sim.o1laps, AS.sim.o2laps, AS.sim.o3laps));
	}

	[Fact]
	public void TheHudShowsLapTimeAndPlaceOnceTheHoleshotIsTaken()
	{
		ToGo();
		// The place label can still be null here, so it is read as "".
		Assert.Equal(("Lap1/4", "0:00.00", ""), (AS.IM.plapLab.text, AS.IM.pRTLab.text, AS.IM.pplaceLab.text ?? ""));
		RideTo(AS.sim.wayPoints[0]);
		// One checkpoint gives first place but no holeshot, and the place label stays empty.
		Assert.Equal((1, false, null), (AS.sim.ppos, AS.sim.wasHoleshot, AS.IM.pplaceLab.text));
		Type("wait 1");
		RideTo(AS.sim.wayPoints[1]);
		Assert.Equal((true, "1st"), (AS.sim.wasHoleshot, AS.IM.pplaceLab.text));
		// The lap timer reads just over the one second waited.
		Assert.Matches(@"^0:01\.\d\d$", AS.IM.pRTLab.text);
	}

	/// <summary>
	/// With 3 rivals the place is 1 plus the number of rivals ahead: 5 against 6 gives place 2.
	/// With fewer rivals the unused ones do not count, so a player on 0 behind one rival on 6 is
	/// second, not fourth.
	/// </summary>
	[Theory]
	[InlineData(3, 5, 6, 4, 3, 2)]
	[InlineData(3, 7, 6, 4, 3, 1)]
	[InlineData(3, 0, 6, 4, 3, 4)]
	[InlineData(1, 0, 6, 0, 0, 2)]
	[InlineData(2, 0, 6, 4, 0, 3)]
	public void PlacesRankByCheckpointsAndAreRemappedForFewerRivals(int rivals, int p, int o1, int o2, int o3, int place)
	{
		AS.RM.opNumb = rivals;
		// Gives the player a distance to the next checkpoint for the ranking to read.
		AS.sim.pAuto.dist2T = 10;
		(AS.sim.pTics, AS.sim.o1Tics, AS.sim.o2Tics, AS.sim.o3Tics) = (p, o1, o2, o3);
		AS.sim.ParsePositions();
		Assert.Equal(place, AS.sim.ppos);
	}

	[Fact]
	public void DistanceToTheNextCheckpointBreaksTies()
	{
		(AS.sim.pTics, AS.sim.o1Tics, AS.sim.o2Tics, AS.sim.o3Tics) = (5, 5, 0, 0);
		(AS.sim.pAuto.dist2T, AS.sim.o1auto.dist2T) = (10, 40);
		// With equal counts of 5, the player at 10 from the next checkpoint ranks ahead of the
		// rival at 40.
		AS.sim.ParsePositions();
		Assert.Equal((1, 2), (AS.sim.ppos, AS.sim.o1pos));
	}

	[Theory]
	[InlineData(4, 1f)]
	[InlineData(6, 0.5f)]
	[InlineData(8, 0.2f)]
	public void RivalsHoldBackWhenThePlayerFallsBehind(float behind, float opAdjust)
	{
		AS.sim.raceGo = true;
		(AS.sim.pDscore, AS.sim.o1Dscore, AS.sim.o2Dscore, AS.sim.o3Dscore) = (12 - behind, 12, 12, 12);
		// One frame of a running race recomputes opAdjust from the player's score gap: 4 behind
		// gives 1, 6 gives 0.5 and 8 gives 0.2.
		Engine.Frame();
		Assert.Equal(opAdjust, AS.sim.opAdjust);
	}

	[Fact]
	public void TwoQuickTapsOnTheBikeBoostForAMomentThenTheTorqueReturns()
	{
		Type("IM.EnterMainMenu", "IM.TestTrack", "wait 0.5", "key UpArrow", "key UpArrow");
		Assert.True(AS.sim.boosting);
		// A boost lifts the torque from 2500 to 4000 and half a second later returns it.
		Assert.Equal(4000, AS.sim.pS.m_FullTorqueOverAllWheels);
		Type("wait 0.5");
		Assert.False(AS.sim.boosting);
		Assert.Equal(2500, AS.sim.pS.m_FullTorqueOverAllWheels);
	}

	[Fact]
	public void SlowTapsOrOneWheelDownGiveNoBoost()
	{
		Type("IM.EnterMainMenu", "IM.TestTrack", "wait 0.5", "key UpArrow", "wait 0.4", "key UpArrow");
		Assert.False(AS.sim.boosting);
		// Tilting the bike 20 degrees leaves one wheel down (rwdn 1), and two quick taps then give
		// no boost.
		AS.RM.pBikeObj.transform.Rotate(Vector3.left * 20);
		Type("key UpArrow", "key UpArrow");
		Assert.Equal(1, AS.sim.pS.rwdn);
		Assert.False(AS.sim.boosting);
	}

	[Fact]
	public void ResetRaceZeroesTheRaceAndCountsDownAgain()
	{
		ToGo();
		Type("stick 0 1", "wait 4");
		Type("IM.ResetRace");
		// The reset zeroes the race and shows "RESET". The gate is set up again and every bike is
		// back on a start gate.
		Assert.Equal(("RESET", 0f, 0, false), (AS.IM.countD.text, AS.sim.runtime, AS.sim.pAuto.nwp, AS.sim.raceGo));
		Assert.Equal("gateSet", AS.sim.gate.GetComponent<Animation>().playing);
		Vector3[] gates = AS.sim.StartLocs.Select(gate => gate.transform.position).ToArray();
		Assert.All(Bikes, bike => Assert.Contains(bike.transform.position, gates));
		// The countdown starts again after the reset pause, with the bikes still held on the
		// gates.
		Type("wait 2.1");
		Assert.Equal("3", AS.IM.countD.text);
		Assert.All(Bikes, bike => Assert.Contains(bike.transform.position, gates));
		Until(() => AS.sim.raceGo);
		Assert.Equal("GO", AS.IM.countD.text);
	}

	[Fact]
	public void KeysCAndHShowAndHideTheCheckpoints()
	{
		ToGo();
		Type("key H");
		// H hides every checkpoint's renderer and C shows them again.
		Assert.All(AS.sim.wayPoints, point => Assert.False(point.GetComponent<Renderer>().enabled));
		Type("key C");
		Assert.All(AS.sim.wayPoints, point => Assert.True(point.GetComponent<Renderer>().enabled));
	}

	[Fact]
	public void MenuClickPlaysItsSound()
	{
		Type("LS.MenuClick");
		// The click is checked through the isPlaying state of the AudioSource on menuClick.
		Assert.True(AS.LS.menuClick.GetComponent<AudioSource>().isPlaying);
	}
}
