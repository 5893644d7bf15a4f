/*
 * Shows a full-screen loading overlay: a pulsing loading image at the bottom right and an optional
 * black dim mask, faded in and out on a canvas that is switched off while fully transparent. Other
 * code calls the static SetNowLoading, which acts on the instance registered in Awake. Update then
 * moves the fade value toward the requested state each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingMask : MonoBehaviour
{
	public static LoadingMask inst;
	public Sprite SpriteLoading;

	// ロード画像
	private GameObject loading;
	//マスク画像
	private GameObject mask;
	// レンダラー
	private Canvas canvas;
	//調整用
	private float startwait = 0;
	private float fade = 0;
	private float time = 0;

	private bool isActive = false;
	private bool isMaskActive = false;

	/// <summary>
	/// トランジションエフェクトの有効設定
	/// </summary>
	public static void SetNowLoading(bool isLoading, bool isFlush = false, bool isMaskSet = true)
	{
		if(inst == null)
		{
			return;
		}

		inst.isActive = isLoading;
		if(isMaskSet){
			inst.isMaskActive = isLoading;
		}
		else 
		{
			inst.isMaskActive = false;
		}
		
		// isFlush skips the fade and jumps straight to fully shown or fully hidden.
		if(isFlush == true)
		{
			inst.fade = isLoading ? 1 : 0;
		}
	}

	// 指定の画像でゲームオブジェクト作成
	private GameObject CreateSprite(string name, Sprite spr)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(false);
		obj.transform.SetParent(transform);

		RectTransform rect = obj.AddComponent<RectTransform>();
		rect.localPosition = Vector3.zero;
		rect.localScale = Vector3.one;
	SpriteRenderer sprPanel = obj.AddComponent<SpriteRenderer>();

		Image img = obj.AddComponent<Image>();
		//spriteが有る場合は、右下が基準になるように
		if(spr != null)
		{
			// An object given a sprite takes the sprite's size and sits 29 left and 37 up from the
			// bottom-right corner; without a sprite, it becomes a 1920x1080 black panel, which is
			// used as the mask.
			rect.sizeDelta = new Vector2 (spr.rect.width, spr.rect.height);
			img.sprite = spr;
			img.color = Color.white;

			// 基準点を右下に
			rect.pivot = new Vector2(1f,  0f);
			rect.anchorMin = new Vector2(1f,  0f);
			rect.anchorMax = new Vector2(1f,  0f);
			rect.anchoredPosition = new Vector2(-29, 37);

		}
		else
		{
			rect.sizeDelta = new Vector2 (1920, 1080);
			img.color =  Color.black;
		}

		return obj;
	}

	//スプライトのアルファ値を変えるメソッド
	private void SetAlpha(GameObject sprite, float alpha)
	{
		if(sprite == null)
		{
			return;
		}
		Image img = sprite.GetComponent<Image>();
		if(img == null)
		{
			return;
		}

		Color col = img.color;
		col.a = alpha;
		img.color = col;
	}

	void Awake()
	{
		inst = this;
		mask = CreateSprite("Mask", null);
		loading = CreateSprite("Loading", SpriteLoading);
		canvas = GetComponent<Canvas>();
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;

		if(isActive)
		{
			// The fade-in waits until loading has been on for more than 0.3 s, unless a fade is
			// already under way. It then rises at 4 per second, so going from 0 to 1 takes 0.25 s.
			startwait = Mathf.Clamp(startwait + Time.deltaTime, 0f, 1f);
			if (startwait > 0.3f || fade > 0.0001f)
			{
				fade = Mathf.Clamp(fade + Time.deltaTime * 4, 0f, 1f);
			}
		}

		if(!isActive)
		{
			// Turning loading off lowers both values at 2 per second, so a full fade-out takes 0.5
			// s.
			startwait = Mathf.Clamp(startwait - Time.deltaTime * 2, 0f, 1f);
			fade = Mathf.Clamp(fade - Time.deltaTime * 2, 0f, 1f);
		}

		if (fade <= 0.0001f)
		{
			//完全に表示が消えたらゲームの更新を止める
			if(canvas != null)
			{
				canvas.enabled = false;
			}

			if(loading != null)
			{
				loading.SetActive(false);
			}
			if(mask != null)
			{
				mask.SetActive(false);
			}
		}
		else 
		{
			if(canvas != null)
			{
				canvas.enabled = true;
			}
			if(loading != null)
			{
				loading.SetActive(true);
			}

			if(isMaskActive){
				if(mask != null)
				{
					mask.SetActive(true);
				}

				// The mask tops out at 40% black.
				SetAlpha(mask, fade * 0.4f);

			} else {

				if(mask != null)
				{
					mask.SetActive(false);
				}
			}
			
			// Pulse: (sin(2t)+1)/2 ranges from 0 to 1, is scaled to 0.3–1.0, and is multiplied by
			// fade; one cycle lasts π seconds.
			SetAlpha(loading, fade * ((Mathf.Sin(time * 2) + 1) * 0.5f * 0.7f + 0.3f));
		}
	}
}
