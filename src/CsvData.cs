/*
 * Parses comma-separated text into a jagged array of trimmed cells and returns cells by row and
 * column as strings or numbers. An out-of-range or empty cell can be reported as an empty string
 * (the default), as null, or as an exception. Splitting is plain, with no handling of quotes, so a
 * comma inside quoted text starts a new cell.
 */
using System;
using UnityEngine;

/// <summary>CSV読み込みクラス（エクセルで処理した場合に見やすいように文字列の前後のスペースだけトリムするようにしよう）
/// </summary>
public class CsvData
{
	/// <summary>
	/// 空欄部分への返却方法を指定
	/// </summary>
	public enum RetType
	{
		RetTypeNull,			// NULLを返す
		RetTypeZeroLengthString,// 空文字）を返す
		RetTypeException,		// 例外を返す
	}

	private RetType OverRange = RetType.RetTypeZeroLengthString; // 空欄部分への返却方法（場外）
	private RetType SpaceCell = RetType.RetTypeZeroLengthString; // 空欄部分への返却方法（空欄）

	/// <summary>
	/// 係数へのアクセスで例外を投げないように（値が取得できなくても例外を投げず0を返す）
	/// </summary>
	private bool	NotValueIsError = false;

	/// <summary>
	/// 行数を取得
	/// </summary>
	public int rows { get; private set; }
	/// <summary>
	/// 列数を取得
	/// </summary>
	public int columns { get; private set; }

	/// <summary>
	/// セル情報に対する読み込み
	/// </summary>
	private string[][] cell;

	public CsvData(string csvText)
	{
		this.InitCsv(csvText);
	}

	public CsvData(TextAsset asset)
	{
		string dataText = null;
		if (asset != null) {
			dataText = asset.text;
		}
		this.InitCsv(dataText);
	}

	public int getInt(int y, int x) {
		var num = getStr(y,x);
		int iNum;
		// An empty-string result fails to parse and gives 0 unless NotValueIsError is set. If the
		// cell lookup is set to throw, that exception comes first.
		if (int.TryParse(num, out iNum)) {
			return iNum;
		} else if (this.NotValueIsError) {
			throw new Exception("csvファイルの指定のセルは数値として取得できません。 x="+x+" y="+y);
		} else {
			return 0;
		}
	}

	public float getFloat(int y, int x) {
		var num = getStr(y,x);
		float fNum;
		// float.TryParse parses with the current culture's number format.
		if (float.TryParse(num, out fNum)) {
			return fNum;
		} else if (this.NotValueIsError) {
			throw new Exception("csvファイルの指定のセルは数値として取得できません。 x="+x+" y="+y);
		} else {
			return 0f;
		}
	}

	public string getStr(int y, int x) {
		// Rows are checked first, so with no text loaded (rows 0) each call stops here and cell is
		// never read. A column below columns but past the row's own length counts as a blank cell,
		// not out of range, because columns is the width of the widest row.
		if (y < 0 || y >= this.rows) {
			return this.RetTypeFunc(this.OverRange, "csvファイルの行アクセス違反です。 x="+x+" y="+y);
		} else if (x < 0 || x >= this.columns) {
			return this.RetTypeFunc(this.OverRange, "csvファイルの列アクセス違反です。 x="+x+" y="+y);
		} else if (x >= this.cell[y].Length) {
			return this.RetTypeFunc(this.SpaceCell, "指定のセルは空欄です。 x="+x+" y="+y);
		} else if (this.cell[y][x] == null || this.cell[y][x].Length <= 0) {
			return this.RetTypeFunc(this.SpaceCell, "指定のセルは空欄です。 x="+x+" y="+y);
		} else {
			return cell[y][x];
		}
	}
	/// <summary>
	/// 指定の矩形範囲の中に埋まっているセル数を返す
	/// </summary>
	/// <param name="y1">Y1.</param>
	/// <param name="x1">X1.</param>
	/// <param name="y2">Y2.</param>
	/// <param name="x2">X2.</param>
	public int checkUseCellNums(int y1, int x1, int y2, int x2) {

		// 現在の設定で上書きされないようにバックアップを取る
		var overRangeBack = this.OverRange;
		var spaceCellBack = this.SpaceCell;
		// Setting both to null makes each missing or blank cell countable and keeps exceptions
		// from being thrown during the count.
		this.OverRange = RetType.RetTypeNull;
		this.SpaceCell = RetType.RetTypeNull;

		int nums = 0;
		int tmp;

		// The corners may come in any order: (2,3,0,1) becomes rows 0-2 and columns 1-3, so 9
		// cells are checked.
		if (x1 > x2) {
			tmp = x1;
			x1 = x2;
			x2 = tmp;
		}
		if (y1 > y2) {
			tmp = y1;
			y1 = y2;
			y2 = tmp;
		}
		/// 数えるのだ
		for (int y = y1; y <= y2; ++y) {
			for (int x = x1; x <= x2; ++x) {
				var data = this.getStr(y, x);
				if (data != null) {
					++nums;
				}
			}
		}
		this.OverRange = overRangeBack;
		this.SpaceCell = spaceCellBack;
		return nums;
	}

	private string RetTypeFunc(RetType type, string errmsg) {
		switch (type) {
		case RetType.RetTypeException: throw new Exception(errmsg);
		case RetType.RetTypeNull: return null;
		default: return string.Empty;
		}
	}

	public void Setup_OverRange(RetType type) {
		this.OverRange = type;
	}

	public void Setup_SpaceCell(RetType type) {
		this.SpaceCell = type;
	}

	public void Setup_GetValueErrorIsException(bool isException) {
		this.NotValueIsError = isException;
	}

	/// <summary>
	/// CSV に読み込んだテキストをフィールドに保管
	/// </summary>
	/// <param name="csvText"></param>
	private void InitCsv(string csvText) {

		this.columns = 0;
		this.rows = 0;

		if (csvText == null) {
			return;
		}

		// CRLF is converted first, then a lone CR, so each line break becomes a single \n.
		csvText = csvText.Replace("\r\n", "\n");
		csvText = csvText.Replace("\r", "\n");
		var line = csvText.Split('\n');

		// 行数を取得
		this.rows = line.Length;
		// A trailing newline leaves a final row with one empty cell: "a,b\n" gives rows 2 and
		// columns 2, and the second row is [""].
		this.cell = new string[this.rows][];

		// 1行ごとの要素数を取得する
		for (int i=0; i<this.rows; ++i) {
			this.cell[i] = line[i].Split(',');
			for (int j=0; j < this.cell[i].Length; ++j) {
				this.cell[i][j] = this.cell[i][j].Trim();
			}
			if (this.columns < this.cell[i].Length) {
				this.columns = this.cell[i].Length;
			}
		}
	}
}
