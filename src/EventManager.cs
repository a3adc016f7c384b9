/*
 * Holds data for the event chosen in the quick race menu. QRjMX1 to QRjMX3 set the track index to
 * 1 through 3 and show that track's stored best lap. They then call GetSetEventData, which copies
 * the laps, opponent count and speed factor from TrackManager's menu entry into sim and
 * RiderManager, and moves the Selected marker under that entry.
 */
using System;
using UnityEngine;

[Serializable]
public class EventManager : MonoBehaviour
{
	public string ceTrackName;
	public int ceClass;
	public int ceLaps;
	public int ceOps;
	public int ceType;
	public float ceFact;
	public int ceMode;
	public int eventLapsToRace;
	public int eventNumbOps;
	public int eventType;
	public AllScripts AS;
	public virtual void Update()
	{
		if (AS.IM.showQRmenu)
		{
		}
	}

	public virtual void  GetSetEventData()
	{
		// Index 0 is the test track (see InterfaceManager.TestTrack), so nothing is copied and the
		// previous event settings stay.
		if (AS.TM.trackToLoad != 0)
		{
			this.ceTrackName = AS.TM.QRMenuTracks[AS.TM.trackToLoad].TrackNameLab.text;
			this.ceLaps = AS.TM.QRMenuTracks[AS.TM.trackToLoad].Laps;
			this.ceOps = AS.TM.QRMenuTracks[AS.TM.trackToLoad].Ops;
			this.ceFact = AS.TM.QRMenuTracks[AS.TM.trackToLoad].Fact;
			AS.sim.opSpeedFactor = this.ceFact;
			AS.IM.QRtiTrackName.text = this.ceTrackName;
			AS.TM.Selected.transform.parent = AS.TM.QRMenuTracks[AS.TM.trackToLoad].root.transform;
			// Zeroing the local position after reparenting places the marker at the entry root's
			// origin.
			AS.TM.Selected.transform.localPosition = new Vector3(0f, 0f, 0f);
			AS.sim.lapsToRace = this.ceLaps;
			AS.RM.opNumb = this.ceOps;
			print("DIDset");
		}
	}

	public virtual void  QRjMX1()
	{
		AS.TM.trackToLoad = 1;
		AS.IM.QRtiBL.text = Convert.ToString(AS.PD.t1BL);
		GetSetEventData();
		print("set1");
	}

	public virtual void  QRjMX2()
	{
		AS.TM.trackToLoad = 2;
		AS.IM.QRtiBL.text = Convert.ToString(AS.PD.t2BL);
		GetSetEventData();
		print("set2");
	}

	public virtual void  QRjMX3()
	{
		AS.TM.trackToLoad = 3;
		AS.IM.QRtiBL.text = Convert.ToString(AS.PD.t3BL);
		GetSetEventData();
		print("set3");
	}

	public virtual void  Main()
	{
	}
}
