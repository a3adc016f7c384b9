/*
 * Holds references to the game's managers so other scripts can reach each other through one
 * object, and keeps player progress in PlayerPrefs. Because of ExecuteInEditMode, Awake and Start
 * also run in the editor, so the work that matters is guarded by Application.isPlaying. On play,
 * Start caps the frame rate and calls MainLoad. MainLoad either wipes saved data (resetAll),
 * creates a default player, or reads the saved player fields into PD. LoadGameData then pulls the
 * per-track values through LoadTrackData.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class AllScripts : MonoBehaviour
{
	public bool resetAll;
	public int platform;
	public GameObject resetWarn;
	public Simulation sim;
	public EventManager EM;
	public InterfaceManager IM;
	public RiderManager RM;
	public PlayerData PD;
    public UnityStandardAssets.Cameras.AutoCam AC;
	public TrackManager TM;
	public LocalSounds LS;
	/// <summary>
	/// Sets platform to 0 in the Windows editor and to 1 on iPhone, only while playing; on any
	/// other platform the serialized value is left as it is.
	/// </summary>
	public virtual void Awake()
	{

		if (Application.isPlaying && (Application.platform == RuntimePlatform.WindowsEditor))
		{
			platform = 0;
		}
		if (Application.isPlaying && (Application.platform == RuntimePlatform.IPhonePlayer))
		{
			platform = 1;
		}
	}

	public virtual void  Start()
	{
		Application.targetFrameRate = 24;
		if (Application.isPlaying)
		{
			MainLoad();
		}
	}

	/// <summary>
	/// The checks run in sequence, and each one sees pName as the earlier blocks left it. Example:
	/// resetAll false, inspector pName "Rider", no saved keys. The first block calls LoadGameData,
	/// and GetString returns "" for the missing key. The empty-name block then calls InitNewPlayer,
	/// which sets "MXPlayer". The last block loads that saved data again. With resetAll true, prefs
	/// are wiped and the warning is shown, but an empty or "init" name still gets a new player.
	/// </summary>
	public virtual void  MainLoad()
	{
		if (resetAll)
		{
			PlayerPrefs.DeleteAll();
			resetWarn.SetActive(true);
		}
		if (!resetAll && PD.pName != "init")
		{
			print("no init-...  loading data");
			LoadGameData();
		}
		if (!resetAll && PD.pName == "init")
		{
			
			
			print("force init");
			InitNewPlayer();
		}
		if (PD.pName == "init" || PD.pName == string.Empty || PD.pName == null)
		{
			InitNewPlayer();
		}
		
		
		if (PD.pName != "init" && PD.pName != string.Empty && PD.pName != null && !resetAll)
		{
			LoadGameData();
		}
	}

	public virtual void  InitNewPlayer()
	{
		print("init new MX player");
		
		
		// DeleteAll removes every key, including the track best laps, before the defaults are
		// written back.
		PlayerPrefs.DeleteAll();
		PD.pName = "MXPlayer";
		PD.pBikecolor = 2;
		PD.pRidercolor = 2;
		PD.pHelmetcolor = 2;
		PD.pEventIndex = 1;
		SaveGameData();
	}

	/// <summary>
	/// Key strings must match those in LoadGameData exactly, including "PlayerName" and
	/// "pcareerOver", or saved values read back as 0 or "".
	/// </summary>
	public virtual void  SaveGameData()
	{
		PlayerPrefs.SetString("PlayerName", PD.pName);
        PlayerPrefs.SetInt("pBikecolor", PD.pBikecolor);
        PlayerPrefs.SetInt("pRidercolor", PD.pRidercolor);
        PlayerPrefs.SetInt("pHelmetcolor", PD.pHelmetcolor);
        PlayerPrefs.SetInt("pDiv", PD.pDiv);
        PlayerPrefs.SetInt("pEventIndex", PD.pEventIndex);
        PlayerPrefs.SetInt("openedQR", PD.openedQR);
        PlayerPrefs.SetInt("pcareerOver", PD.careerOver);
	}

	
	/// <summary>
	/// Keys that were never saved read back as 0 or the empty string, which MainLoad relies on to
	/// detect a missing player.
	/// </summary>
	public virtual void  LoadGameData()
	{
		PD.pName = PlayerPrefs.GetString("PlayerName");
        PD.pBikecolor = PlayerPrefs.GetInt("pBikecolor");
        PD.pRidercolor = PlayerPrefs.GetInt("pRidercolor");
        PD.pHelmetcolor = PlayerPrefs.GetInt("pHelmetcolor");
        PD.pDiv = PlayerPrefs.GetInt("pDiv");
        PD.openedQR = PlayerPrefs.GetInt("openedQR");
        PD.pEventIndex = PlayerPrefs.GetInt("pEventIndex");
        PD.careerOver = PlayerPrefs.GetInt("pcareerOver");
		LoadTrackData();
	}

	public virtual void  LoadTrackData()
	{
		
		PD.t1BL = PlayerPrefs.GetFloat("t1BL");
		PD.t1tro = PlayerPrefs.GetInt("t1tro");
		PD.t2BL = PlayerPrefs.GetFloat("t2BL");
		PD.t2tro = PlayerPrefs.GetInt("t2tro");
		PD.t3BL = PlayerPrefs.GetFloat("t3BL");
		PD.t3tro = PlayerPrefs.GetInt("t3tro");
	}

	/// <summary>
	/// Writes only the three best-lap floats; the tNtro ints read in LoadTrackData are not written
	/// here.
	/// </summary>
	public virtual void  SaveTrackData()
	{
		
		PlayerPrefs.SetFloat("t1BL", PD.t1BL);
		
		
		
		PlayerPrefs.SetFloat("t2BL", PD.t2BL);
		
		
		
		PlayerPrefs.SetFloat("t3BL", PD.t3BL);
	}

	public virtual void  Main()
	{
	}
}
