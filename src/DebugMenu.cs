/*
 * Menu click handler; item 0 flips the AllocMem panel on the object named Scene.
 */
using UnityEngine;

public class DebugMenu : MonoBehaviour {
	public void Click( int Number )
	{
		switch(Number)
		{
		case 0:
            (GameObject.Find("Scene")).GetComponent<AllocMem>().show = !(GameObject.Find("Scene")).GetComponent<AllocMem>().show;
			break;
		default:
			break;
        }
	}
}
