/*
 * Resets the attached Scrollbar's handle size to zero whenever changeValue is invoked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class DropdownController : MonoBehaviour {

public void changeValue() {

  gameObject.GetComponent<Scrollbar>().size = 0;

	}
}
