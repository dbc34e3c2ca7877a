/*
 * Raises the static OnClicked event whenever this object's collider is clicked.
 */
using UnityEngine;

public class FoodControl : MonoBehaviour {

    public delegate void ClickAction();
    public static event ClickAction OnClicked;

    void OnMouseDown()
    {
        if (OnClicked != null)
        {
            OnClicked();
        }
    }
}
