/*
 * On button click, asks the target's LevelManager to open the tooltip named after this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageSender : MonoBehaviour {

	public GameObject SendMessageTo;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            SendMessageTo.GetComponent<LevelManager>().ShowToolPDF(transform.name);
        });
    }
}
