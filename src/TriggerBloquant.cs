/*
 * Fades the meshes of objects inside this trigger to transparent and fades them back to opaque
 * once they leave. Enter and exit callbacks move each object between goIn and goOut. FixedUpdate
 * lowers alpha for goIn and raises it for goOut, swapping shaders at the ends of the fade.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerBloquant : MonoBehaviour {
	public List<GameObject> goIn;
	public List<GameObject> goOut;
	public Shader shaderTransparent;
	public Shader shaderDiffuse;
	public float speed = 1;

	// Use this for initialization
	void Start () {
		// Shaders are looked up by name at start, replacing any set in the inspector, and
		// FixedUpdate compares materials against these references.
		shaderTransparent = Shader.Find ("Transparent/Diffuse");
		shaderDiffuse = Shader.Find ("Diffuse");
	}
	
	void OnTriggerEnter (Collider other) {
		goIn.Add (other.gameObject);
		goOut.Remove (other.gameObject);
	}
	void OnTriggerExit (Collider other) {
		goIn.Remove (other.gameObject);
		goOut.Add (other.gameObject);
	}

	/// <summary>
	/// On disable, objects still inside or fading back in snap straight back to opaque, and both
	/// lists are forgotten.
	/// </summary>
	void OnDisable () {
		// Merging the fading-out objects into goIn lets one loop restore both sets.
		goIn.AddRange (goOut);
		foreach (GameObject go in goIn)
		{
			if (go != null) {
				foreach (MeshRenderer meshRenderer in go.GetComponentsInChildren<MeshRenderer> ()) {
					if (meshRenderer.material.shader != shaderDiffuse) {
						meshRenderer.material.shader = shaderDiffuse;
					}
					Color col = meshRenderer.material.color;
					meshRenderer.material.color = new Color (col.r, col.g, col.b, 1);
				}
			}
		}
		goIn.Clear ();
		goOut.Clear ();
	}

	void FixedUpdate () {
		foreach (GameObject go in goIn) {
			// Destroyed objects stay in the list and are skipped here.
			if (go == null)
				continue;
			foreach (MeshRenderer meshRenderer in go.GetComponentsInChildren<MeshRenderer> ()) {
				// The transparent shader is swapped in before alpha starts dropping.
				if (meshRenderer.material.shader != shaderTransparent) {
					meshRenderer.material.shader = shaderTransparent;
				}
				Color col = meshRenderer.material.color;
				float a = meshRenderer.material.color.a;
				// With speed 1 and a fixedDeltaTime of 0.02, alpha drops 0.02 per step, so it goes
				// from 1 to 0 in 50 steps and the clamp holds it at 0.
				a = Mathf.Clamp(a-Time.fixedDeltaTime*speed,0,1);
				meshRenderer.material.color = new Color (col.r, col.g, col.b, a);
			}
		}

		foreach (GameObject go in goOut) {
			if (go == null)
				continue;
			foreach (MeshRenderer meshRenderer in go.GetComponentsInChildren<MeshRenderer> ()) {
				Color col = meshRenderer.material.color;
				float a = meshRenderer.material.color.a;
				a = Mathf.Clamp(a+Time.fixedDeltaTime*speed,0,1);
				meshRenderer.material.color = new Color (col.r, col.g, col.b, a);
				// The opaque shader returns only once alpha has clamped to exactly 1, so the whole
				// fade-in is drawn with the transparent one.
				if (meshRenderer.material.shader != shaderDiffuse && a == 1) {
					meshRenderer.material.shader = shaderDiffuse; 
				}
			}
		}
	}
}
