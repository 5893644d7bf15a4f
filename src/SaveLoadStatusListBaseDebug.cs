/*
 * Stores itself in a static field on Start, so getInst returns the most recently started instance,
 * or null before any has started.
 */
using UnityEngine;
using static GameDataStruct;


public class SaveLoadStatusListBaseDebug : MonoBehaviour {
	private static SaveLoadStatusListBaseDebug inst;

	void Start () {
		inst = this;
	}

	public static SaveLoadStatusListBaseDebug getInst() {
		return inst;
	}
}
