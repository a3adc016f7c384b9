/*
 * A serializable record that ties one menu track entry's scene objects, labels and sprite to its
 * numeric settings.
 */
using System;
using UnityEngine;

[Serializable]
public class QRmenuTrack
{
	public GameObject root;

	public int Div;

	public int Laps;

	public int Ops;

	public int Type;

	public float Fact;

	public UILabel TrackNameLab;

	public UILabel number;

	public UILabel BT;

	public UISprite trophy;

	public GameObject locki;
}
