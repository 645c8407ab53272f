/*
 * Moves this object with the pointer while held, keeping its own depth, and on release passes its
 * name and transform to the Furniture on Interfejs.
 */
using UnityEngine;

// The drag that Furniture.DropItem ends.
public class DragItem : MonoBehaviour {

	void OnMouseDown()
	{
		gameObject.layer = 12;
	}

	void OnMouseDrag()
	{
		Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(point.x, point.y, transform.position.z);
	}

	void OnMouseUp()
	{
		GameObject.Find("Interfejs").GetComponent<Furniture>().DropItem(name, transform);
	}
}
