// Stand-in for the Unity Standard Assets BlurOptimized image effect: holds its shader, blurs nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		public Shader blurShader;
	}
}
