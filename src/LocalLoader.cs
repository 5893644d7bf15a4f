/*
 * Shares asynchronously loaded asset bundle loaders by name, using reference counts. A new
 * CLocalLoader starts at 1, standing for the manager's own hold. Prepare adds one per caller and
 * Unprepare removes one, and a loader back at 1 is offered to tryDispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 アセットバンドルの
  読み込みを管理する
 参照カウンターで何個から参照されているのかを管理し、
 必要なくなれば、事前に解放することができるようになる。
*/

public class CLocalLoader
{
	private int m_RefCounter;
	private AssetBundleLocalLoader m_LocalLoader;
	
	// コンストラクタで読み込み ------------
	public CLocalLoader(string Path,AssetPath.Type type)
	{
		m_RefCounter = 1;
		m_LocalLoader = AssetBundleLocalLoader.LoadAssetbundleASync(Path,type,AssetPath.FileType.Asset);
	}
	// 参照カウンターを増やす ------------
	public void IncRefCounter()
	{
		m_RefCounter += 1;
	}
	// 参照カウンターを減らす ------------
	public void DecRefCounter()
	{
		m_RefCounter -= 1;
	}
	// 参照カウンターを返す ------------
	public int GetRefCounter()
	{
		return m_RefCounter;
	}
	// ローカルロード ------------
	public AssetBundleLocalLoader GetLocalLoader()
	{
		return m_LocalLoader;
	}
}

public class CLocalLoaderManager
{
	// CLocalLoarderをちゃんと管理する ----------
	Dictionary<string, CLocalLoader> m_List;

	
	public CLocalLoaderManager()
	{
		m_List = new Dictionary<string, CLocalLoader>();
	}
	// プリロードで明示的に確保する
	public CLocalLoader Prepare(string Name,AssetPath.Type type)
	{
		Cleanup(); // カウンターが1の物に対して、解放処理を行う
		// For example, the first Prepare creates the loader at 1 and raises it to 2. Two Unprepare
		// calls later it is back at 1 and gets disposed. If tryDispose returns false, the entry
		// stays and Cleanup retries it.
		if (m_List.ContainsKey(Name) == false)
		{
			// なければ新規で読み込む
			m_List.Add(Name, new CLocalLoader(Name,type));
		}
		// あればカウンターを増やして、
		m_List[Name].IncRefCounter();
		
		// とりあえず、ローダーを返しておく
		return m_List[Name];
	}
	// アンプレパでカウンターを減らす
	public void Unprepare(string Name)
	{
		
		if (m_List.ContainsKey(Name) == false)
		{
			return; // 登録されていないものは減らすことができない
		}
		
		m_List[Name].DecRefCounter();
		if (m_List[Name].GetRefCounter() <= 1)
		{
			// カウンターが1以下の場合は、asset bundleを解放する
			if(m_List[Name].GetLocalLoader().tryDispose() == true ){
				m_List.Remove(Name);
			}
		}
	}
	private void Cleanup()
	{
		// 削除リストを作る
		List<string> Removelist = new List<string>();
		// Names are collected first, since removing from m_List while enumerating its Keys would
		// throw.
		foreach (string Name in m_List.Keys)
		{
			if (m_List[Name].GetRefCounter() > 1)
			{
				continue;
			}else{
				Removelist.Add(Name);
			}
		}
		foreach (string Name in Removelist)
		{
			if( m_List[Name].GetLocalLoader().tryDispose() == true ){
				m_List.Remove(Name);
			}
		}
	}
}
