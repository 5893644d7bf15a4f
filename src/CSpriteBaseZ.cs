/// <summary>
/// Draw-order offset added to each sprite's own Z; shared by reference.
/// </summary>
public class CSpriteBaseZ {

	// メンバ変数.

	private int m_Z;						// Z.



	// コンストラクタ.

	public CSpriteBaseZ() {

		m_Z = 0;

	}



	// Zを設定.

	public void Set( int Z ) {

		m_Z = Z;

	}



	// Zを取得.

	public int Get() {

		return m_Z;

	}

}
