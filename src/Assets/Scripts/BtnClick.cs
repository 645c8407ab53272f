/*
 * Forwards each click of this object's button to one static event, passing the clicked object, so
 * listeners need not hold each button.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtnClick : MonoBehaviour {

	public delegate void BtnClickHandler(GameObject button);
	public static event BtnClickHandler OnBtnClick;

	public static bool bEnabled = true;

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(Clicked);
	}

	void Clicked()
	{
		if (OnBtnClick != null)
		{
			OnBtnClick(gameObject);
		}
	}
}
