/*
 * Idol profiles looked up by id. The birthday is stored as an integer parsed from text. Derived
 * properties build the full name and the display date from the fields, and pass the raw birthday
 * to Era and Constellations for the age and star sign.
 */
namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// アイドル可変情報
	/// </summary>
	///=============================================================
	public class BaseIdolList : StatusBase<BaseIdolList.BaseIdol, GameDataStruct.BaseIdol>
	{
		public BaseIdolList() : base(null) {}
		/// <summary>
		/// Linear scan that returns the first idol with the id, or null.
		/// </summary>
		public BaseIdol getIdol(uint id)
		{
			foreach(var idol in this.m_list)
			{
				if(idol.m_id == id)
				{
					return idol;
				}
			}
			return null;
		}
		///=============================================================
		/// <summary>
		/// アイドル情報
		/// </summary>
		///=============================================================
		public class BaseIdol
		{
			public readonly uint	m_id;			// id
			public readonly string 	m_lastName;		// 姓
			public readonly string 	m_firstName;	// 名
			public readonly uint	m_teamId;		// 所属チームID
			public readonly string	m_CV;			// 担当声優名
			public readonly int 	m_birthday;		// 誕生日
			public readonly string 	m_blood;		// 血液型
			public readonly int 	m_height;		// 身長
			public readonly int 	m_weight;		// 体重
			public readonly string 	m_hobby;		// 趣味
			public readonly string 	m_skill;		// 特技
			public readonly string 	m_like;			// 好きなもの
			public readonly string 	m_hate;			// 嫌いなもの

			public BaseIdol(GameDataStruct.BaseIdol info)
			{
				this.m_id = info.id;
				this.m_lastName = info.last_name;
				this.m_firstName = info.first_name;
				this.m_teamId = info.team_id;
				this.m_CV = info.cv_name;
				// int.Parse throws on birthday text that is not a number, which stops construction
				// of the row.
				this.m_birthday = int.Parse(info.birthday);
				this.m_blood = info.blood;
				this.m_height = info.height;
				this.m_weight = info.weight;
				this.m_hobby = info.hobby_text;
				this.m_skill = info.skill_text;
				this.m_like = info.like_text;
				this.m_hate = info.hate_text;
			}
			/// <summary>
			/// The last name comes first, followed by a space and the first name.
			/// </summary>
			public string m_fullName								{ get { return this.m_lastName + " " + this.m_firstName; } }
			/// <summary>
			/// Reads the last four digits as month and day: 19980314 and 314 both give "3/14". The
			/// D format adds no zero padding.
			/// </summary>
			public string m_birthdayStr								{ get { return string.Format("{0:D}/{1:D}",(this.m_birthday/100)%100,this.m_birthday%100); } }
			public int    m_age										{ get { return Era.getAge(this.m_birthday); } }
			public string m_constellation							{ get { return Constellations.getConstellation(this.m_birthday); } } 
		}
	}
}
