/*
 * Keeps the player's saved profile as public fields on a component: a name, three color indices,
 * division and event indices, three float/int pairs per track, and two more integers.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerData : MonoBehaviour
{
	public string pName;

	public int pBikecolor;

	public int pRidercolor;

	public int pHelmetcolor;

	public int pDiv;

	public int pEventIndex;

	public float t1BL;

	public int t1tro;

	public float t2BL;

	public int t2tro;

	public float t3BL;

	public int t3tro;

	public int openedQR;

	public int careerOver;

	public PlayerData()
	{
	}

	public virtual void Main()
	{
	}
}
