/*
 * Draws a textured or single-colour quad as a Unity mesh, with its own material from
 * LiveSpriteShader. Every factory ends in Init(Vector2), which builds a unit quad centred on the
 * origin and then scales the transform by the pixel size, so the on-screen size is localScale =
 * size times scale. Alpha and colour are written into the per-vertex colours rather than the
 * material. Slice9 replaces the quad with a 4x4 vertex grid for a nine-slice panel, and Clone
 * duplicates the whole GameObject and rebinds the fields to the copy's components.
 */
using UnityEngine;
using Project;

namespace Live {
	public class LiveGraphic : LiveMeshBase {
		/**
		 * 静的メンバ
		 */
		private static readonly int[] SLICE_TRIANGLES = {
			0, 4, 5, 0, 5, 1, 1, 5, 6, 1, 6, 2, 2, 6, 7, 2, 7, 3,
			4, 8, 9, 4, 9, 5, 5, 9, 10, 5, 10, 6, 6, 10, 11, 6, 11, 7,
			8, 12, 13, 8, 13, 9, 9, 13, 14, 9, 14, 10, 10, 14, 15, 10, 15, 11
		};

		/// <summary>
		/// One white colour per vertex of the 16-vertex nine-slice grid; the count has to match the
		/// vertex count set in Slice9.
		/// </summary>
		private static readonly Color[] SLICE_COLORS = {
			Color.white, Color.white,  Color.white,  Color.white,
			Color.white, Color.white,  Color.white,  Color.white,
			Color.white, Color.white,  Color.white,  Color.white,
			Color.white, Color.white,  Color.white,  Color.white
		};

		private static readonly Vector3[] DEFAULT_VERTICES = new Vector3[]{ 
			new Vector3( -0.5f, -0.5f, 1f ), new Vector3( 0.5f, -0.5f, 0f ),// 左下、右下
			new Vector3( -0.5f,  0.5f, 0f ), new Vector3( 0.5f,  0.5f, 0f ),// 左上、右上
		};
		
		private static readonly Vector2[] DEFAULT_UV = new Vector2[]{
			Vector2.zero, Vector2.right, // 左下、右下
			Vector2.up, Vector2.one // 左上、右上
		};
		
		private static readonly int[] DEFAULT_TRIANGLES = new int[]{
			0, 2, 1, 1, 2, 3,
		};

		private static readonly Color[] DEFAULT_COLORS = new Color[]{ 
			Color.white, Color.white,  // 左下、右下
		 	Color.white, Color.white   // 左上、右上
		};
		
		/**
		 * プロパティ
		 */
		public bool IsUse {  
			get { return m_isUse; }
			private set { m_isUse = value; }
		}
		
		/**
		 * フィールド
		 */
		private Vector3 m_size;
		/// <summary>
		/// Multiplier over m_size, kept separate so SetSize can be called again without losing it.
		/// </summary>
		private Vector2 m_scale;
		/// <summary>
		/// Last alpha written into the vertex colours; SetAlpha compares against it to skip
		/// redundant writes.
		/// </summary>
		protected float m_alpha;
		private bool m_isUse = true;
		private Material m_material;
		private Mesh m_mesh;
		
		/**
		 * constructor
		 */
		public LiveGraphic() {
		}

		public static LiveGraphic Create(Color color, Vector2 size, LiveSpriteShader.Type type = LiveSpriteShader.Type.UI) {
			LiveGraphic data = Create<LiveGraphic>();
			data.m_material = LiveSpriteShader.GetMaterial(type);
			// Tints the material directly; the vertex colours stay white.
			data.m_material.color = color;
			data.Init(size);
			return data;
		}
		
		/**
		 * テクスチャを基にインスタンスの作成
		 */
		public static LiveGraphic Create(Texture2D tex, LiveSpriteShader.Type type = LiveSpriteShader.Type.UI) {
			LiveGraphic data = Create<LiveGraphic>();
			data.Init(tex, type);
			return data;
		}

		/**
		 * ゲームオブジェクトを基にインスタンスの作成
		 */
		public static LiveGraphic Create(GameObject obj, bool disposeFlg = true, LiveSpriteShader.Type type = LiveSpriteShader.Type.UI) {
			LiveGraphic data = Create<LiveGraphic>();
			data.Init(obj, disposeFlg, type);
			return data;
		}

		public static LiveGraphic Create(string name, LiveSpriteShader.Type type = LiveSpriteShader.Type.UI) {
			// The loaded asset object is not disposed.
			return Create(GraphicsControl.LoadLiveAsset(name), false, type);
		}
		
		/**
		 * ゲームオブジェクトを基に初期化
		 */
		protected void Init(GameObject obj, bool disposeFlg, LiveSpriteShader.Type type = LiveSpriteShader.Type.UI) {
			// The whole texture behind the sprite is used, not just the sprite's rectangle.
			SpriteRenderer tmp = obj.SafeGetComponent<SpriteRenderer>();
			Texture2D tex = tmp.sprite.texture;
			
			Init(tex, type);
			
			if(disposeFlg) {
				obj.Dispose();
			}
		}
		
		/**
		 * テクスチャを基に初期化
		 */
		protected void Init(Texture2D tex, LiveSpriteShader.Type type = LiveSpriteShader.Type.UI) {
			m_material = LiveSpriteShader.GetMaterial(type);
			
			int width = tex.width;
			int height = tex.height;
			
			// 2べき計算
			if (!Mathf.IsPowerOfTwo(width)) {
				// Example: a 300x128 texture becomes 512x128; 128 is already a power of two and
				// stays.
				width = Mathf.NextPowerOfTwo(width);
			}
			
			if (!Mathf.IsPowerOfTwo(height)) {
				height = Mathf.NextPowerOfTwo(height);
			}
			
			// 2べき用意に伸ばしたテクスチャ
			if (width != tex.width || height != tex.height) {
				// Only a padded size needs a scaled copy; a texture that is already a power of two
				// is used as is.
				m_material.mainTexture = GraphicsControl.ScaleTexture(tex, width, height);
			} else {
				m_material.mainTexture = tex;
			}
			
			// The size passed on is the texture's original pixel size, so the quad keeps its
			// on-screen dimensions even when the texture was scaled up.
			Init(new Vector2(tex.width, tex.height));
		}

		private void Init(Vector2 size) {
			m_alpha = 1;
			m_scale = Vector2.one;
			
			var tmpMeshFilter = AddComponent<MeshFilter>();
			var tmpMeshRenderer = AddComponent<MeshRenderer>();

			m_mesh = new Mesh();
			// The mesh keeps its own copy of the assigned arrays, so later per-vertex edits do not
			// alter these static defaults.
			m_mesh.vertices  = DEFAULT_VERTICES;
			m_mesh.uv        = DEFAULT_UV;
			m_mesh.triangles = DEFAULT_TRIANGLES;
			m_mesh.colors    = DEFAULT_COLORS;
			m_mesh.name = "MyMesh";
			// Marked dynamic; SetAlpha, SetColor and Slice9 rewrite mesh data after creation.
			m_mesh.MarkDynamic();
			m_mesh.RecalculateNormals();
			m_mesh.RecalculateBounds();
			
			tmpMeshFilter.mesh = m_mesh;
			
			tmpMeshRenderer.material = m_material;
			tmpMeshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			tmpMeshRenderer.receiveShadows    = false;
			tmpMeshRenderer.useLightProbes    = false;
			tmpMeshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			
			// A Vector2 converts to a Vector3 with z 0, so the transform's z scale becomes 0 here.
			SetSize(size);
		}
		
		/// <summary>
		/// Builds a 4x4 vertex grid whose corner cells are border units wide while the middle row
		/// and column stretch. The grid starts at the origin and spans the value read back through
		/// GetLocalScale, so the SetSize call made before Slice9 decides its extent. Example: scale
		/// 200x52 with border 10 gives columns 0, 10, 190, 200 and rows 0, 10, 42, 52. UVs follow
		/// the same grid, with margin as the inner offset.
		/// </summary>
		public void Slice9(float border, float margin) {
			Vector2 scale = GetLocalScale();
			m_mesh.vertices = new Vector3[]{
				new Vector3(0, 0, 0),             new Vector3(border, 0, 0),             new Vector3(scale.x - border, 0, 0),             new Vector3(scale.x, 0, 0),
				new Vector3(0, border, 0),        new Vector3(border, border, 0),        new Vector3(scale.x - border, border, 0),        new Vector3(scale.x, border, 0),
				new Vector3(0, scale.y - border, 0), new Vector3(border, scale.y - border, 0), new Vector3(scale.x - border, scale.y - border, 0), new Vector3(scale.x, scale.y - border, 0),
				new Vector3(0, scale.y, 0),          new Vector3(border, scale.y, 0),          new Vector3(scale.x - border, scale.y, 0),          new Vector3(scale.x, scale.y, 0)
			};
			
			m_mesh.uv = new Vector2[]{
				new Vector2(0, 0),          new Vector2(margin, 0),          new Vector2(1.0f - margin, 0),          new Vector2(1.0f, 0),
				new Vector2(0, margin),     new Vector2(margin, margin),     new Vector2(1.0f - margin, margin),     new Vector2(1.0f, margin),
				new Vector2(0, 1.0f - margin), new Vector2(margin, 1.0f - margin), new Vector2(1.0f - margin, 1.0f - margin), new Vector2(1.0f, 1.0f - margin),
				new Vector2(0, 1f),         new Vector2(margin, 1f),         new Vector2(1.0f - margin, 1f),         new Vector2(1.0f, 1f)
			};
			
			// Six indices per cell, forming two triangles each, over vertex index row*4+column;
			// three rows of three cells make the nine slices.
			m_mesh.triangles = SLICE_TRIANGLES;
			
			// Resets colours to white, replacing any colour or alpha set earlier.
			m_mesh.colors = SLICE_COLORS;
		}
		
		public void SetUV(Vector2[] uv) {
			// The array length has to match the current vertex count: 4 for the default quad, 16
			// after Slice9.
			m_mesh.uv = uv;
		}
		
		public void SetSize(Vector3 size) {
			m_size = size;
			// Example: size 200x52 with scale 1.5 gives a local scale of 300x78; z is taken from
			// size alone.
			m_transform.localScale = new Vector3(m_size.x * m_scale.x, m_size.y * m_scale.y, m_size.z);
		}
		
		public Vector3 GetSize() {
			return m_size;
		}

		public float GetWidth() {
			return m_size.x;
		}

		public float GetHeight() {
			return m_size.y;
		}
		
		public void SetScale(float scale) {
			m_scale.x = scale;
			m_scale.y = scale;
			// Re-applies the stored size so the new scale reaches the transform.
			SetSize(m_size);
		}

		public void SetScaleX(float x) {
			m_scale.x = x;
			SetSize(m_size);
		}
		
		public void SetScaleY(float y) {
			m_scale.y = y;
			SetSize(m_size);
		}
		
		public void SetScale(float x, float y) {
			m_scale.x = x;
			m_scale.y = y;
			SetSize(m_size);
		}
		
		// メッシュだから、全頂点に反映が必要
		public override void SetScale(Vector2 scale) {
			m_scale = scale;
			SetSize(m_size);
		}
		
		public override Vector2 GetScale() {
			return m_scale;
		}
		
		public float GetScaleX() {
			return m_scale.x;
		}
		
		public float GetScaleY() {
			return m_scale.y;
		}
		
		public void SetColor(Color color) {
			// Mesh.colors returns a copy, so the edited array has to be assigned back.
			var tmp = m_mesh.colors;
			for (int i = 0; i < tmp.Length; i++) {
				// The whole colour, alpha included, is replaced on every vertex.
				tmp[i] = color;
			}
			m_mesh.colors = tmp;
		}
		
		public override void SetAlpha(float alpha) {
			if(Mathf.Approximately(alpha, m_alpha)) {
				return;
			}
			
			m_alpha = alpha;
			
			var tmp = m_mesh.colors;
			for (int i = 0; i < tmp.Length; i++) {
				// Only the alpha channel changes; the red, green and blue of each vertex stay.
				tmp[i].a = alpha;
			}
			m_mesh.colors = tmp;
		}
		
		public override float GetAlpha() {
			return m_alpha;
		}
		
		public void SetUse(bool isUse) {
			ActiveControl(isUse);
			m_isUse = isUse;
		}
		
		public LiveGraphic Clone() {
			//全コピー
			GameObject newObj = Object.Instantiate(gameObject);
			LiveGraphic data = newObj.GetComponent<LiveGraphic>();
			data.m_transform = newObj.transform;
			data.m_size = m_size;
			data.m_scale = m_scale;
			data.m_alpha = m_alpha;
			data.m_isUse = m_isUse;
			// Reading MeshFilter.mesh and MeshRenderer.material gives the copy its own mesh and
			// material instances, so later colour, UV or alpha changes on it leave this graphic
			// untouched.
			data.m_mesh = newObj.GetComponent<MeshFilter>().mesh;
			data.m_material = newObj.GetComponent<MeshRenderer>().material;
			data.ActiveControl(true);
			// Places the copy under the same parent as this graphic.
			data.SetParent(m_transform.parent.gameObject);
			return data;
		}

		/// <summary>
		/// Converts a position measured from the top-left of a 1920x1080 layout, with y pointing
		/// down, into centred coordinates for this graphic's centre. Example: size 200x100 at (0,
		/// 0) gives (-860, 490), which puts its top-left corner at the layout's top-left.
		/// </summary>
		public override Vector3 ToLeftTop(Vector3 pos) {
			return new Vector3(
				-960f + GetSize().x / 2 + pos.x,
				540f - GetSize().y / 2 - pos.y,
				pos.z
			);
		}
	}
}
