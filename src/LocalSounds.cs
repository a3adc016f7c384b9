/*
 * Plays the AudioSource on the menuClick object each time MenuClick is called.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalSounds : MonoBehaviour
{
	public GameObject menuClick;
	public AllScripts AS;
	public virtual void  MenuClick()
	{
		menuClick.GetComponent<AudioSource>().Play();
	}

	public virtual void  Main()
	{
	}
}
