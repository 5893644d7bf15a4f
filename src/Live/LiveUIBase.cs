/*
 * Base class for live UI pieces. It keeps a list of owned children, which can be meshes, nested UI
 * objects or GameObjects, so Dispose and ActiveControl reach all of them recursively. Subclasses
 * register every piece they create through Add.
 */
using System.Collections;
using UnityEngine;
using Project;


namespace Live
{
	public abstract class LiveUIBase : LiveImpl
	{
		/// <summary>
		/// Created on the first Add. A piece that has added nothing keeps it null, and Dispose and
		/// ActiveControl then do nothing.
		/// </summary>
		private ArrayList m_uiList;
		
	
		protected LiveUIBase(){}
		
		
		public virtual void Dispose()
		{
			if (m_uiList != null)
			{
				for (int i = 0; i < m_uiList.Count; i++)
				{
					// Types are checked in order: nested UI first, then mesh, then GameObject.
					// Entries of any other type are skipped.
					var uiBase = m_uiList[i] as LiveUIBase;
					if (uiBase != null)
					{
						uiBase.Dispose();
						continue;
					}


					var mesh = m_uiList[i] as LiveMeshBase;
					if (mesh != null)
					{
						mesh.Dispose();
						continue;
					}
					
					
					var go = m_uiList[i] as GameObject;
					if (go != null)
					{
						go.Dispose();
						continue;
					}
				}

				m_uiList.Clear();
				// Setting the list to null makes a second Dispose a no-op; a later Add starts a
				// new list.
				m_uiList = null;
			}
		}
		
		
		// -------------------------------------------------------
		public virtual void ActiveControl(bool isActive)
		{
			if (m_uiList != null)
			{
				for (int i = 0; i < m_uiList.Count; i++)
				{
					var uiBase = m_uiList[i] as LiveUIBase;
					if (uiBase != null)
					{
						uiBase.ActiveControl(isActive);
						continue;
					}


					var mesh = m_uiList[i] as LiveMeshBase;
					if (mesh != null)
					{
						mesh.ActiveControl(isActive);
						continue;
					}
					
					
					var go = m_uiList[i] as GameObject;
					if (go != null)
					{
						go.ActiveControl(isActive);
						continue;
					}
				}
			}
		}


		protected virtual void Add(LiveMeshBase mesh)
		{
			NewList();
			m_uiList.Add(mesh);
		}
		
		
		protected virtual void Add(LiveUIBase uiBase)
		{
			NewList();
			m_uiList.Add(uiBase);
		}
		
		
		protected virtual void Add(GameObject obj)
		{
			NewList();
			m_uiList.Add(obj);
		}
		
		private void NewList()
		{
			if (m_uiList == null)
			{
				m_uiList = new ArrayList();
			}
		}
	}
}
