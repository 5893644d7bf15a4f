/*
 * Base for per-user status lists. getList hands out a new list holding the same elements.
 * _accessCheck is true only once the user card list exists and isData is set.
 */
using System.Collections.Generic;

namespace GameStatus
{
    public class UserStatusBase<InfoClass, StructClass> :StatusBase<InfoClass, StructClass>
    {
        public UserStatusBase():base()
        {

        }
		
		public List<InfoClass> getList()
		{
			_accessCheck();

			List<InfoClass> ret = new List<InfoClass>();
			foreach (InfoClass i in m_list)
			{
				ret.Add(i);
			}
			return ret;
		}
		
		protected bool _accessCheck(InfoClass data = default(InfoClass))
		{
			if (GameData.inst.m_userCardList != null && isData)
			{
				return true;
			}
			return false;
		}
    }
}
