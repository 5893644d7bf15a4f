/*
 * Scrolls the main texture offset of the renderer's shared material, so every object using that
 * material scrolls with it.
 */
using UnityEngine;






public class UVScroll : MonoBehaviour {

	[SerializeField]

	private	float	scrollSpeedX = 0.1f;

	[SerializeField]

	private	float	scrollSpeedY = 0.1f;



	void Start () {

		GetComponent<Renderer>().sharedMaterial.SetTextureOffset( "_MainTex", Vector2.zero );

	}

	void Update () {

		// Repeat wraps the offset into [0,1). For example, speed 0.1 at 12 seconds gives 1.2,
		// which becomes 0.2.
		float x = Mathf.Repeat( Time.time * scrollSpeedX, 1.0f );

		float y = Mathf.Repeat( Time.time * scrollSpeedY, 1.0f );

		Vector2 offset = new Vector2(x, y);

		GetComponent<Renderer>().sharedMaterial.SetTextureOffset( "_MainTex", offset );

	}

}
