/*
 * A generic container that turns an array of raw structs into info objects and exposes them as an
 * indexed, enumerable list. update clears the list, builds one InfoClass per non-null struct
 * through a constructor that takes the struct, then sets isData. updateTestCsv feeds update from a
 * CSV parsed by GameData.LocalCSV.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameStatus
{
	public class StatusBase<InfoClass, StructClass> : IEnumerable, IEnumerable<InfoClass>
	{
		protected List<InfoClass> m_list = new List<InfoClass>();
		//--------------------
		public StatusBase(StructClass[] list = null)
		{
			isData = false;
		}
		//--------------------
		public bool isData
		{
			get;
			protected set;
		}
		protected virtual InfoClass[] getEnumeratorList
		{
			get { return m_list.ToArray(); }
		}
		public int Length
		{
			get { return getEnumeratorList.Length; }
		}
		public InfoClass this[int index]
		{
			get
			{
				// An index past the end yields default(InfoClass) instead of throwing; a negative
				// index still throws from the array access.
				if (index >= getEnumeratorList.Length){
					return default(InfoClass);
				}
				return getEnumeratorList[index];
			}
		}
		//--------------------
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		public IEnumerator<InfoClass> GetEnumerator()
		{
			// Enumerates a copied array, so the loop is unaffected if update or add changes m_list
			// during iteration.
			InfoClass[] list = getEnumeratorList;
			foreach (InfoClass info in list){
				yield return info;
			}
		}
		//--------------------
		public virtual void update(StructClass[] list)
		{
			clear();
			// A null array leaves the list empty and isData false.
			if (list == null){ return; }
			foreach (StructClass data in list){
				if (data == null){
					continue;
				}
				// InfoClass needs a public constructor taking one StructClass; otherwise
				// Activator.CreateInstance throws and the list is left partly filled with isData
				// false.
				InfoClass info = (InfoClass)Activator.CreateInstance(typeof(InfoClass), new object[]{ data });
				add(info);
			}
			isData = true;
		}
		public void updateTestCsv(string csvfile)
		{
			object[] objs = new GameData.LocalCSV(csvfile).toObjects(typeof(StructClass));
			StructClass[] list = new StructClass[objs.Length];
			for (int i = 0; i < objs.Length; i++){
				list[i] = (StructClass)objs[i];
			}
			update(list);
		}
		public void clearTest()
		{
			isData = false;
		}
		protected void clear()
		{
			m_list.Clear();
			clearTest();
		}
		protected virtual void add(InfoClass data)
		{
			m_list.Add(data);
		}
	}
}
