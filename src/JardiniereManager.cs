/*
 * Shows and hides six groups of scene objects, A to F, each picked out by its own tag, by
 * switching their mesh renderers on or off. Each public Toggle method starts a coroutine that
 * flips that group's hidden flag. The coroutine waits half a second only when the group is being
 * shown, then sets each MeshRenderer on the tagged objects and their children to match the flag.
 * The objects themselves stay active throughout. The groups share no state, so their toggles run
 * independently of one another.
 */
using UnityEngine;
using System.Collections;

public class JardiniereManager : MonoBehaviour {

    /// <summary>
    /// Each flag holds whether its group is meant to be hidden; it starts at the inspector value
    /// and every toggle call flips it, but renderers change only on a toggle, so flag and display
    /// can differ until the first call.
    /// </summary>
    public bool IsJardiniereAHidden;
    public bool IsJardiniereBHidden;
    public bool IsJardiniereCHidden;
    public bool IsJardiniereDHidden;
    public bool IsJardiniereEHidden;
    public bool IsJardiniereFHidden;

    /// <summary>
    /// Re-showing a group waits half a second first; hiding applies at once. The flag flips before
    /// the wait, so a second toggle within that half second hides the group again and the delayed
    /// show then keeps it hidden.
    /// </summary>
    private IEnumerator ToggleJardiniereACor() {
        IsJardiniereAHidden = !IsJardiniereAHidden;
        if(!IsJardiniereAHidden){yield return new WaitForSeconds(0.5f);}
        // FindGameObjectsWithTag returns only active objects, and GetComponentsInChildren skips
        // inactive children, so renderers under inactive objects keep their old state.
        foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereA")){
            foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>()){
                // The flag already holds the state asked for.
                mr.enabled = !IsJardiniereAHidden;
            }
        }
        // The last yield only ends the coroutine one frame later.
        yield return null;
    }
    /// <summary>
    /// The B to F coroutines repeat the A coroutine, each with its own tag and its own flag.
    /// </summary>
    private IEnumerator ToggleJardiniereBCor() {
        IsJardiniereBHidden = !IsJardiniereBHidden;
        if(!IsJardiniereBHidden){yield return new WaitForSeconds(0.5f);}
        foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereB")){
            foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>()){
                mr.enabled = !IsJardiniereBHidden;
            }
        }
        yield return null;
    }

    private IEnumerator ToggleJardiniereCCor() {
        IsJardiniereCHidden = !IsJardiniereCHidden;
        if(!IsJardiniereCHidden){yield return new WaitForSeconds(0.5f);}
        foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereC")){
            foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>()){
                mr.enabled = !IsJardiniereCHidden;
            }
        }
        yield return null;
    }
    private IEnumerator ToggleJardiniereDCor() {
        IsJardiniereDHidden = !IsJardiniereDHidden;
        if(!IsJardiniereDHidden){yield return new WaitForSeconds(0.5f);}
        foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereD")){
            foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>()){
                mr.enabled = !IsJardiniereDHidden;
            }
        }
        yield return null;
    }
    private IEnumerator ToggleJardiniereECor() {
        IsJardiniereEHidden = !IsJardiniereEHidden;
        if(!IsJardiniereEHidden){yield return new WaitForSeconds(0.5f);}
        foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereE")){
            foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>()){
                mr.enabled = !IsJardiniereEHidden;
            }
        }
        yield return null;
    }
    private IEnumerator ToggleJardiniereFCor() {
        IsJardiniereFHidden = !IsJardiniereFHidden;
        if(!IsJardiniereFHidden){yield return new WaitForSeconds(0.5f);}
        foreach(GameObject go in GameObject.FindGameObjectsWithTag("JardiniereF")){
            foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>()){
                mr.enabled = !IsJardiniereFHidden;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Each call starts a separate coroutine, so rapid calls overlap and each one flips the flag
    /// once.
    /// </summary>
    public void ToggleJardiniereA(){
        StartCoroutine(ToggleJardiniereACor());
    }
    public void ToggleJardiniereB(){
        StartCoroutine(ToggleJardiniereBCor());
    }
    public void ToggleJardiniereC(){
        StartCoroutine(ToggleJardiniereCCor());
    }
    public void ToggleJardiniereD(){
        StartCoroutine(ToggleJardiniereDCor());
    }
    public void ToggleJardiniereE(){
        StartCoroutine(ToggleJardiniereECor());
    }
    public void ToggleJardiniereF(){
        StartCoroutine(ToggleJardiniereFCor());
    }
}
