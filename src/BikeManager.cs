/*
 * Shows one bike, rider and helmet model chosen by index. SetUp hides every entry first, then
 * enables the chosen three. When useSet is 1, the rider and helmet follow the bike index, so
 * riders and helmets then need at least bindex+1 entries.
 */
using System;
using UnityEngine;

[Serializable]
public class BikeManager : MonoBehaviour
{
	public int useSet;
	public int bindex;
	public int rindex;
	public int hindex;
	public GameObject[] bikes;
	public GameObject[] riders;
	public GameObject[] helmets;
	public virtual void  AllOff()
	{
		GameObject[] bikeList = this.bikes;
		for (int i = 0; i < bikeList.Length; i++)
		{
			bikeList[i].SetActive(false);
		}
		GameObject[] riderList = this.riders;
		for (int j = 0; j < riderList.Length; j++)
		{
			riderList[j].SetActive(false);
		}
		GameObject[] helmetList = this.helmets;
		for (int k = 0; k < helmetList.Length; k++)
		{
			helmetList[k].SetActive(false);
		}
	}

	public virtual void  SetUp()
	{
		AllOff();
		if (this.useSet == 1)
		{
			this.rindex = this.bindex;
			this.hindex = this.bindex;
		}
		this.bikes[this.bindex].SetActive(true);
		this.riders[this.rindex].SetActive(true);
		this.helmets[this.hindex].SetActive(true);
	}
	public virtual void  Main()
	{
	}
}
