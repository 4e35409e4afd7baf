using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class dailyManager : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}


}
