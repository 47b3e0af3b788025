/*
 * Shows one randomly chosen object from the group at a time, choosing at Start and again every
 * switchGroupTimeGap seconds.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System;

public class PVPLostShowInfoGroup : MonoBehaviour
{
	public GameObject[] showGroupObject;

	public float switchGroupTimeGap = 5.0f;

	private float lastTime;

	void Start()
	{
		lastTime = Time.time;
		RandomShowGroup();
	}

	void Update()
	{
		if (Time.time - lastTime < switchGroupTimeGap)
			return;

		lastTime = Time.time;
		RandomShowGroup();
	}

	void RandomShowGroup()
	{
		// Integer Range excludes its max, giving 0..Length-1; the same object can be picked twice
		// in a row.
		int shownIndex = Random.Range(0, showGroupObject.Length);

		for (int i = 0; i < showGroupObject.Length; ++i)
		{
			showGroupObject[i].SetActive(i == shownIndex);
		}
	}
}
