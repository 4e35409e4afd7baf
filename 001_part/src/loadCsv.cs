using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Reads a table from Resources: a header row of column names, then one row per line.
/// </summary>
public class loadCsv
{
	public List<Dictionary<string, string>> readCSVForArray(string name)
	{
		TextAsset tempAsset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		string[] lines = tempAsset.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		string[] header = lines[0].Split(',');
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].Split(',');
			Dictionary<string, string> row = new Dictionary<string, string>();
			for (int j = 0; j < header.Length; j++)
			{
				row[header[j]] = j < cells.Length ? cells[j] : string.Empty;
			}
			rows.Add(row);
		}
		return rows;
	}
}
