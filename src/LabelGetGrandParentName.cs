/*
 * On start, shows the grandparent's name in this object's label when both exist.
 */
using UnityEngine;

public class LabelGetGrandParentName : MonoBehaviour {

    // Use this for initialization
    void Start() {
        if (transform.parent && transform.parent.parent && GetComponent<UILabel>())
            GetComponent<UILabel>().text = transform.parent.parent.name;
    }
}
