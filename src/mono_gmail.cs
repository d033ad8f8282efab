/*
 * Builds a mailto link whose fixed subject starts with the customer's name and whose body holds
 * the customer's address and text, then opens it.
 */
using UnityEngine;

public class mono_gmail : MonoBehaviour {

	public void SendMail(string p_MailTo, string p_customerName, string p_customerMail, string p_customerText){
        string url = "mailto:" + p_MailTo + "?subject=" + WWW.EscapeURL(p_customerName) + "%20vous%20contacte%20depuis%20l%27application%20mobile%20Residence%20Les%20Tilleuls&body=mon%20adresse%20mail%20%3A%20" + WWW.EscapeURL(p_customerMail + "\n" + p_customerText);
        // EscapeURL writes spaces as '+', so they are rewritten as %20 to read as spaces in the
        // link.
        url = url.Replace("+", "%20");
        print(url);
        Application.OpenURL(url);
	}
}
