/*
 * Silent gacha animation that ends as soon as its clip finishes, with no tap.
 */
using UnityEngine;



public class GachaAnimation02 : GachaAnimationBase {



	public GachaAnimation02(GameObject obj) : base( obj ) {

	}

}
