/*
 * Entry component that, on Start, sets a 60 fps target and auto-rotation, then initializes the
 * Unity, Common and Scene components on the same GameObject in that order, keeping each in a
 * static field.
 */
using UnityEngine;

namespace Project
{
	public class Main : MonoBehaviour 
	{
		public Main()
		{
		}
		
		private static Common Common;
		private static Unity Unity;
		private static Scene Scene;
		
		public void Start()
		{
			this.InitializeApplication();
			this.InitializeComponent();
		}
		
		/// <summary>
		/// アプリケーション情報初期化
		/// </summary>
		public void InitializeApplication()
		{
			Application.targetFrameRate = 60;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
		
		/// <summary>
		/// コンポーネント情報初期化
		/// </summary>
		public void InitializeComponent()
		{
			Unity = this.GetComponent<Unity>();
			Unity.InitializeComponent();
			
			Common = this.GetComponent<Common>();
			Common.InitializeComponent();
			
			Scene = this.GetComponent<Scene>();
			Scene.InitializeComponent();
		}
	}
}
