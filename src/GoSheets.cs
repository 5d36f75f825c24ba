using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Reads single cells from tab-separated text fetched from a URL. The most recent response is
/// cached per URL.
/// </summary>
public class GoSheets : MonoBehaviour
{
    string cachedURL;
    string cachedSheet;

    public void GetCell(string url, int column, int row, Action<string, int, int, string> method)
    {
        StartCoroutine(GetSheet(url, column, row, method));
    }

    public void ClearCache()
    {
        cachedURL = string.Empty;
        cachedSheet = string.Empty;
    }

    public IEnumerator GetSheet(string url, int column, int row, Action<string, int, int, string> method)
    {
        // A repeated URL reuses the cached text with no request. Call ClearCache to force a fresh
        // fetch.
        if (cachedURL != url)
        {
            WWW www = new WWW(url);
            yield return www;
            cachedURL = url;
            cachedSheet = www.text;
        }

        if (cachedSheet != string.Empty)
        {
            //Split by line first
            string[] tempRows = cachedSheet.Split("\n"[0]);

            //The new rows we'll be creeating
            List<string[]> rows = new List<string[]>();

            //Loop through old tempRow and assing tempColumns to newRows
            foreach (string r in tempRows)
            {
                string[] tempColumns = r.Split("\t"[0]);
                rows.Add(tempColumns);
            }
            //Return the value based on column and row
            if (rows.Count > 0)
            {
                // Row and column are 1-based; a cell outside the row asked for gives an empty string.
                if (row > 0 && column > 0 && rows.Count >= row && rows[row - 1].Length >= column)
                {
                    // Example: with the text "a\tb\nc\td", row 2 and column 1 return "c".
                    method(url, column, row, rows[row - 1][column - 1]);
                }
                else
                {
                    method(url, column, row, string.Empty);
                }
            }
            else
            {
                method(url, column, row, string.Empty);
            }
        }
        else
        {
            // Empty or failed downloads reach the callback as an empty string.
            method(url, column, row, string.Empty);
        }

    }
}
