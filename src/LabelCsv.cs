/*
 * キー、キー、・・・
 * 値、値、・・・
*/
using System;
using System.Collections;
using UnityEngine;

public class LabelCsv
{
    /// <summary>
    /// Non-blank source rows split on commas. Row 1 holds the column keys and data rows start at
    /// row 2. Stays null when the input is null or empty.
    /// </summary>
    private string[][] csv;

    public LabelCsv(string csvstr) {
        init(csvstr);
    }

    public LabelCsv(TextAsset textAsset) {
        if (textAsset == null) {
            return;
        }
        init(textAsset.text);
    }

    /// <summary>
    /// CRLF and lone CR become LF before splitting, so all three line-ending styles give the same
    /// rows. Rows rejected by getRows take no index.
    /// </summary>
    void init(string csvstr) {
        if (string.IsNullOrEmpty(csvstr)) {
            return;
        }

        // divide csv rows
        csvstr = csvstr.Replace("\r\n", "\n");
        csvstr = csvstr.Replace("\r", "\n");
        string[] arr = csvstr.Split('\n');

        // data load
        var table = new System.Collections.ArrayList();
        foreach (string row in arr)
        {
			string[] p = getRows(row);
            if (p != null)
            {
                table.Add(p);
            }
        }
        // 配列型に格納する
        csv = new string[table.Count][];
        int i = 0;
        foreach (string[] r in table)
        {
            csv[i++] = r;
        }
    }

    /// <summary>
    /// uint.Parse throws when the key is missing or the value is not a number.
    /// </summary>
    public uint GetAKeyValue_uint(string key) {
        return uint.Parse(GetAKeyValue(key));
    }

    /// <summary>
    /// Uses the columns named key and value, in any case, as a lookup table; both are read once and
    /// cached. Matching on key cells is exact and case-sensitive, and the first match wins.
    /// </summary>
    public string GetAKeyValue(string key) {
        if (Akey == null) {
            Akey = GetKeyElements("key");
        }
        if (BValue == null) {
            BValue = GetKeyElements("value");
        }

        if (Akey == null || BValue == null) {
            return null;
        }
        for (int i = 0; i < Akey.Length; i++) {
            if (Akey[i] == key) {
                return BValue[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Column names compare without regard to case. Returns -1 when there is no key row or no
    /// match; a null key throws.
    /// </summary>
    public int GetKeyIndex(string key) {
        // 大文字小文字問わない。
        key = key.ToLower();

        if (csv == null)
        {
            return -1;
        }
        if (csv.Length < 2)
        {
            return -1;
        }
        if (csv[1] == null)
        {
            return -1;
        }
        for (int c = 0; c < csv[1].Length; c++)
        {
            if (csv[1][c].ToLower() == key) // 大文字小文字問わない
            {
                return c;
            }
        }
        return -1;
    }

    /// <summary>
    /// Throws when csv is null; two rows give 0, and fewer give a negative count.
    /// </summary>
    public int GetElementsNums() {
        return csv.Length - 2; // 冒頭二列はキー用のため
    }
    private string[] Akey;
    private string[] BValue;


    /// <summary>
    /// Element 0 is row 2 of csv.
    /// </summary>
    public string[] GetElements(int element) {
        if (element < 0 || element >= csv.Length - 2) // 冒頭二列はキー用のため
        {
            return null;
        }
        return csv[element + 2]; // 冒頭二列はキー用のため
    }


    /// <summary>
    /// An element or column out of range gives null, since rows can have different numbers of
    /// cells.
    /// </summary>
    public string GetElement(int element, int keyindex) {
        string[] v = GetElements(element);
        if (v == null) {
            return null;
        }

        if (keyindex < 0 || keyindex >= v.Length) {
            return null;
        }

        return v[keyindex];
    }

    public string GetElement_str(int element, int keyindex) {
        string r = GetElement(element, keyindex);
        if (r == null) {
            return string.Empty;
        }
        return r;

    }

    /// <summary>
    /// int.Parse throws on the null returned for a missing cell.
    /// </summary>
    public int GetElement_int(int element, int keyindex) {
        string r = GetElement(element, keyindex);
        return int.Parse(r);
    }

    public uint GetElement_uint(int element, int keyindex) {
        string r = GetElement(element, keyindex);
        return uint.Parse(r);
    }

    /// <summary>
    /// Gives one cell per data row, with null for short rows. A negative index, such as -1 from
    /// GetKeyIndex, gives null instead of an array.
    /// </summary>
    public string[] GetKeyElements(int keyindex) {
        if (keyindex < 0) {
            return null;
        }
        string[] v = new string[GetElementsNums()];
        for (int n = 0; n < v.Length; n++) {
            v[n] = GetElement(n, keyindex);
        }
        return v;
    }

    public string[] GetKeyElements(string key) {
        // 大文字小文字問わない。
        return GetKeyElements(GetKeyIndex(key));
    }

    /// <summary>
    /// A short row or a cell that is not a number throws from uint.Parse here.
    /// </summary>
    public uint[] GetKeyElements_uint(int keyindex) {
        if (keyindex < 0) {
            return null;
        }
        uint[] v = new uint[GetElementsNums()];
        for (int n = 0; n < v.Length; n++) {
            v[n] = GetElement_uint(n, keyindex);
        }
        return v;
    }

    public uint[] GetKeyElements_uint(string key) {
        // 大文字小文字問わない。
        return GetKeyElements_uint(GetKeyIndex(key));
    }

    /// <summary>
    /// Splits on every comma with no quoting, so a value that contains a comma becomes two cells. A
    /// row whose first cell is empty, a blank line included, is rejected.
    /// </summary>
    string[] getRows(string row) {
        if (row == null)
        {
            return null;
        }
        string[] cols = row.Split(',');

        if (cols == null)
        {
            return null;
        }
        else if (cols.Length <= 0) {
            return null;
        }

        if (cols[0].Length <= 0)
        {
            return null;
        }
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i] = StrReplace(cols[i]);
        }

		return cols;
	}

    /// <summary>
    /// Turns &lt;br&gt; into a newline, then trims only spaces from both ends; for example, "  a b
    /// " becomes "a b".
    /// </summary>
    string StrReplace(string str) {
        int top = -1;
        int last = 0;

        // 改行に置き換え
        str = str.Replace("<br>", "\n");

        // 前と後ろのスペースを除去
        for (top = 0; top < str.Length && str[top] == ' '; top++)
        {
            ;
        }

        for (last = str.Length - 1; last >= 0 && str[last] == ' '; last--)
        {
            ;
        }

        // A cell of only spaces leaves top at Length and last at -1, so it becomes empty.
        if (last < top)
        {
            return string.Empty;
        }

        str = str.Substring(top, last - top + 1);
        return str;
    }
}
