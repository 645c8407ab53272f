using UnityEngine;

// GlavniMeni fetches it; the shop's buttons call GlavniMeni itself.
public class Shop : MonoBehaviour {
}
