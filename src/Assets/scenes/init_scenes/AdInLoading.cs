/*
 * Waits one second after the object starts, then asks ZenvirixCMS to show its loading ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdInLoading : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(SimulateWaiting(1f));
	}

	IEnumerator SimulateWaiting(float s)
	{
		yield return new WaitForSeconds(s);
		ZenvirixCMS.Instance.ShowAdInLoading();
	}
}
