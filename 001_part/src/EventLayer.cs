using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Story event layer on the event prefab: replays event _eventID, showing its text from table storyEvent.
/// </summary>
public class EventLayer : MonoBehaviour
{
	public int _eventID;

	public void setStoryMode(int age, int mode)
	{
		loadCsv tempCsv = new loadCsv();
		foreach (Dictionary<string, string> tempDict in tempCsv.readCSVForArray("storyEvent"))
		{
			if (tempDict["eventID"] == _eventID.ToString() && tempDict["age"] == age.ToString())
			{
				GetComponent<Text>().text = tempDict["text"];
			}
		}
	}
}
