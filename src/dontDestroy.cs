/*
 * Keeps this object and its children alive across scene loads through DontDestroyOnLoad.
 */
using System;
using UnityEngine;

[Serializable]
public class dontDestroy : MonoBehaviour
{
	public virtual void  Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(transform.gameObject);
	}

	public virtual void  Main()
	{
	}
}
