/*
 * Places and paints the player bike and up to three opponent bikes at race start. SetUpRiders
 * copies the player's colors from the saved profile and builds a pool of color indices from
 * cOptions. It may then remove the player's color and deal distinct random bike colors to the
 * opponents, call InitRiders, and parent the camera target to the player bike. InitRiders
 * activates each bike in use, passes its color settings to its BikeManager and calls SetUp.
 * Outside test mode, it then moves the bike to a start gate drawn without replacement from the
 * simulation's StartLocs. Awake hides all four bikes, so only the ones InitRiders activates
 * appear.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class RiderManager : MonoBehaviour
{
	public int opNumb;

	public int randRiderColors;

	public int pUseSet;

	public int pBikeColor;

	public int pRiderColor;

	public int pHelmetColor;

	public int op1UseSet;

	public int op1BikeColor;

	public int op1RiderColor;

	public int op1HelmetColor;

	public int op2UseSet;

	public int op2BikeColor;

	public int op2RiderColor;

	public int op2HelmetColor;

	public int op3UseSet;

	public int op3BikeColor;

	public int op3RiderColor;

	public int op3HelmetColor;

	/// <summary>
	/// Pool of color indices that shrinks as colors are taken, so no two riders draw the same
	/// entry.
	/// </summary>
	public Array colorList;

	public int colorListLength;

	public int pUsing;

	public int nc;

	/// <summary>
	/// Start gates not yet taken; each FindGate call removes the gate it picks.
	/// </summary>
	public Array gateList;

	public int gatePick;

	public int gateListLength;

	public GameObject obj;

	public Rigidbody pRB;

	public Rigidbody o1RB;

	public Rigidbody o2RB;

	public Rigidbody o3RB;

	public MxController o1BMx;

	public MxController o2BMx;

	public MxController o3BMx;

	public int[] cOptions;

	public GameObject pBikeObj;

	public BikeManager pBM;

	public GameObject o1BikeObj;

	public BikeManager o1BM;

	public GameObject o2BikeObj;

	public BikeManager o2BM;

	public GameObject o3BikeObj;

	public BikeManager o3BM;

	public AllScripts AS;

	public RiderManager()
	{
		colorList = new Array();

		gateList = new Array();
	}

	public virtual void Awake()
	{
		pBikeObj.SetActive(false);

		o1BikeObj.SetActive(false);

		o2BikeObj.SetActive(false);

		o3BikeObj.SetActive(false);
	}

	public virtual void SetUpRiders()
	{
		pBikeColor = AS.PD.pBikecolor;

		pRiderColor = AS.PD.pRidercolor;

		pHelmetColor = AS.PD.pHelmetcolor;

		// Rebuilt from cOptions on every call, so entries removed in an earlier setup do not carry
		// over.
		colorList = new Array((IEnumerable)cOptions);

		colorListLength = colorList.length;

		// The player uses a single set color when pUseSet is already nonzero or all three colors
		// match. RemoveAt takes a position, so pBikeColor is used as an index into the pool: with
		// cOptions {0,1,2,3} and pBikeColor 2, the pool becomes {0,1,3}.
		if (pUseSet != 0 || pBikeColor == pRiderColor && pRiderColor == pHelmetColor)
		{
			pUsing = pBikeColor;

			pUseSet = 1;

			colorList.RemoveAt(pUsing);

			colorListLength = colorList.length;
		}

		// All three opponent colors are dealt whenever at least one opponent races. Each pick is
		// removed from the pool, so the three differ from one another and from the player's
		// removed color.
		if (randRiderColors == 1 && opNumb > 0)
		{
			op1UseSet = 1;

			op2UseSet = 1;

			op3UseSet = 1;

			// The upper bound is the last index of the current pool, e.g. 0..4 while five colors
			// remain.
			nc = NGUITools.RandomRange(0, colorListLength - 1);

			op1BikeColor = (int)colorList[nc];

			colorList.RemoveAt(nc);

			colorListLength = colorList.length;

			nc = NGUITools.RandomRange(0, colorListLength - 1);

			op2BikeColor = (int)colorList[nc];

			colorList.RemoveAt(nc);

			colorListLength = colorList.length;

			nc = NGUITools.RandomRange(0, colorListLength - 1);

			op3BikeColor = (int)colorList[nc];

			colorList.RemoveAt(nc);

			colorListLength = colorList.length;
		}

		InitRiders();

		// Parents the camera target to the player bike and zeroes its local x and z, keeping only
		// its height offset, so it follows the bike centered.
		AS.sim.camTarget.transform.parent = AS.sim.playerObj.transform;

		Vector3 localPosition = AS.sim.camTarget.transform.localPosition;

		localPosition.x = 0;

		localPosition.z = 0;

		AS.sim.camTarget.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Moves the player bike onto a random remaining gate's position and rotation, then removes
	/// that gate so no later rider can land on it; the opponent versions below do the same for
	/// their bikes.
	/// </summary>
	public virtual void pFindGate()
	{
		gatePick = NGUITools.RandomRange(0, gateList.length - 1);

		obj = (GameObject)gateList[gatePick];

		pBikeObj.transform.position = obj.transform.position;

		pBikeObj.transform.rotation = obj.transform.rotation;

		gateList.RemoveAt(gatePick);

		gateListLength = gateList.length;

		// Caches the bike's Rigidbody for later physics access.
		pRB = pBikeObj.GetComponent<Rigidbody>();
	}

	public virtual void o1FindGate()
	{
		gatePick = NGUITools.RandomRange(0, gateList.length - 1);

		obj = (GameObject)gateList[gatePick];

		o1BikeObj.transform.position = obj.transform.position;

		o1BikeObj.transform.rotation = obj.transform.rotation;

		gateList.RemoveAt(gatePick);

		gateListLength = gateList.length;

		o1RB = o1BikeObj.GetComponent<Rigidbody>();
	}

	public virtual void o2FindGate()
	{
		gatePick = NGUITools.RandomRange(0, gateList.length - 1);

		obj = (GameObject)gateList[gatePick];

		o2BikeObj.transform.position = obj.transform.position;

		o2BikeObj.transform.rotation = obj.transform.rotation;

		gateList.RemoveAt(gatePick);

		gateListLength = gateList.length;

		o2RB = o2BikeObj.GetComponent<Rigidbody>();
	}

	public virtual void o3FindGate()
	{
		gatePick = NGUITools.RandomRange(0, gateList.length - 1);

		obj = (GameObject)gateList[gatePick];

		o3BikeObj.transform.position = obj.transform.position;

		o3BikeObj.transform.rotation = obj.transform.rotation;

		gateList.RemoveAt(gatePick);

		gateListLength = gateList.length;

		o3RB = o3BikeObj.GetComponent<Rigidbody>();
	}

	public virtual void InitRiders()
	{
		if (!AS.TM.testMode)
		{
			// Rebuilt from the StartLocs that Track hands to the simulation; every racing bike
			// removes one gate, so there must be at least one gate more than opNumb.
			gateList = new Array((IEnumerable)AS.sim.StartLocs);

			gateListLength = gateList.length;
		}

		pBikeObj.SetActive(true);

		pBM.useSet = pUseSet;

		pBM.bindex = pBikeColor;

		pBM.rindex = pRiderColor;

		pBM.hindex = pHelmetColor;

		pBM.SetUp();

		// In test mode no bike is moved to a gate, so bikes keep their scene positions.
		if (!AS.TM.testMode)
		{
			pFindGate();
		}

		// opNumb picks how many opponents race; each case repeats the setup for opponents 1 up to
		// that count, and any other value, including 0, leaves only the player bike active.
		switch (opNumb)
		{
		default:

			break;

		case 1:

			o1BikeObj.SetActive(true);

			o1BM.useSet = op1UseSet;

			o1BM.bindex = op1BikeColor;

			o1BM.rindex = op1RiderColor;

			o1BM.hindex = op1HelmetColor;

			o1BM.SetUp();

			// Gates are drawn in rider order: the player first, then opponent one, two and three,
			// each from what the earlier riders left.
			if (!AS.TM.testMode)
			{
				o1FindGate();
			}

			break;

		case 2:

			o1BikeObj.SetActive(true);

			o1BM.useSet = op1UseSet;

			o1BM.bindex = op1BikeColor;

			o1BM.rindex = op1RiderColor;

			o1BM.hindex = op1HelmetColor;

			o1BM.SetUp();

			if (!AS.TM.testMode)
			{
				o1FindGate();
			}

			o2BikeObj.SetActive(true);

			o2BM.useSet = op2UseSet;

			o2BM.bindex = op2BikeColor;

			o2BM.rindex = op2RiderColor;

			o2BM.hindex = op2HelmetColor;

			o2BM.SetUp();

			if (!AS.TM.testMode)
			{
				o2FindGate();
			}

			break;

		case 3:

			o1BikeObj.SetActive(true);

			o1BM.useSet = op1UseSet;

			o1BM.bindex = op1BikeColor;

			o1BM.rindex = op1RiderColor;

			o1BM.hindex = op1HelmetColor;

			o1BM.SetUp();

			if (!AS.TM.testMode)
			{
				o1FindGate();
			}

			o2BikeObj.SetActive(true);

			o2BM.useSet = op2UseSet;

			o2BM.bindex = op2BikeColor;

			o2BM.rindex = op2RiderColor;

			o2BM.hindex = op2HelmetColor;

			o2BM.SetUp();

			if (!AS.TM.testMode)
			{
				o2FindGate();
			}

			o3BikeObj.SetActive(true);

			o3BM.useSet = op3UseSet;

			o3BM.bindex = op3BikeColor;

			o3BM.rindex = op3RiderColor;

			o3BM.hindex = op3HelmetColor;

			o3BM.SetUp();

			if (!AS.TM.testMode)
			{
				o3FindGate();
			}

			break;
		}
	}

	public virtual void Main()
	{
	}
}
