/*
 * Flags a foul once when any collider enters this trigger, reaching shared state through the
 * AllScripts object found by name in Awake.
 */
using System;
using UnityEngine;
[Serializable]
public class wall : MonoBehaviour {
	public GameObject AllScripts;
	public AllScripts AS;


	public virtual void Awake() {
		AllScripts = GameObject.Find("AllScripts");
		if(AllScripts != null ) {AS = AllScripts.GetComponentInChildren<AllScripts>();}
	}


	public virtual void OnTriggerEnter(Collider other) {
	if(AS.sim.pFoul == false) {AS.sim.pFoul = true; AS.sim.pS.foul = true;}
	}
}
