/*
 * Each frame reads the horizontal and vertical axes from CnControls and writes them to the
 * player's controller, sim.pS, as steering and throttle. The values are passed through without
 * change.
 */
using System;
using CnControls;
using UnityEngine;

[Serializable]
public class Controls : MonoBehaviour
{
	public float inputX;
	public float inputY;
	public AllScripts AS;
	public virtual void  Start()
	{
		
	}

	public virtual void  Update()
	{
		SetupAxis();
		AS.sim.pS.abaccel = inputY;
		AS.sim.pS.absteering = inputX;
	}

	public virtual void  SetupAxis()
	{
		inputX = CnInputManager.GetAxis("Horizontal");
		inputY = CnInputManager.GetAxis("Vertical");
	}
    
	public virtual void  Main()
	{
	}
}
