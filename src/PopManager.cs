/*
 * Gathers every VegetationPoper in the scene at Start and drives them all in one direction
 * together, along with a fade of the ground material and a list of dependent objects.
 * TogglePlayAll switches on isPoped: when it is true it plays forward, opens the six info panels
 * and shows any hidden jardiniere; otherwise it plays in reverse, closes the panels and hides any
 * visible jardiniere. PlayAllForward fades the ground out and activates the dependants, and
 * PlayAllReverse does the opposite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class PopManager : MonoBehaviour {
	
	/// <summary>
	/// Filled only once in Start, so VegetationPopers that appear later are never driven.
	/// </summary>
	private List<VegetationPoper> allPopers;
	public List<SwitchActivationWhenPop> allPopersDependant;
	
	public Renderer Groundrenderer;

	public InfoManager bata, batb,batc,batd,bate,batf;
	public JardiniereManager jard;
	
	void Start() {

		allPopers = new List<VegetationPoper>();
	
		foreach (VegetationPoper vp in VegetationPoper.FindObjectsOfType<VegetationPoper>()) {
			allPopers.Add(vp);
		}
	}
	
	/// <summary>
	/// Starts false, so the first TogglePlayAll call plays in reverse; PlayAllForward clears it and
	/// PlayAllReverse sets it.
	/// </summary>
	private bool isPoped = false;
	
	IEnumerator FadeGround()
	{
		Color toColor = new Color(Groundrenderer.material.color.r,Groundrenderer.material.color.g,Groundrenderer.material.color.b,0.0f);
		while(Groundrenderer.material.color.a>0.02f)
		{
			// Each frame this closes a share of the remaining alpha gap; at 60 fps the factor is
			// about 0.033, so alpha 1.0 drops to about 0.967 on the first frame.
			Groundrenderer.material.color = Color.Lerp(Groundrenderer.material.color,toColor,Time.deltaTime* 2.0f );
			yield return null;
		}
		// The loop ends within 0.02 of the target, so the final value is set exactly here.
		Groundrenderer.material.color = toColor;
		yield break;
	}
	IEnumerator UnfadeGround()
	{
		Color toColor = new Color(Groundrenderer.material.color.r,Groundrenderer.material.color.g,Groundrenderer.material.color.b,1.0f);
		while(Groundrenderer.material.color.a<0.98f)
		{
			Groundrenderer.material.color = Color.Lerp(Groundrenderer.material.color,toColor,Time.deltaTime* 2.0f );
			yield return null;
		}
		Groundrenderer.material.color = toColor;
		yield break;
	}
	
	
	public void TogglePlayAll() {
		if(isPoped)
		{
			PlayAllForward();
			bata.OpenInfoPanel();
			if(jard.IsJardiniereAHidden)
			{
				jard.ToggleJardiniereA();
			}
			batb.OpenInfoPanel();
			if(jard.IsJardiniereBHidden)
			{
				jard.ToggleJardiniereB();
			}
			batc.OpenInfoPanel();
			if(jard.IsJardiniereCHidden)
			{
				jard.ToggleJardiniereC();
			}
			batd.OpenInfoPanel();
			if(jard.IsJardiniereDHidden)
			{
				jard.ToggleJardiniereD();
			}
			bate.OpenInfoPanel();
			if(jard.IsJardiniereEHidden)
			{
				jard.ToggleJardiniereE();
			}
			batf.OpenInfoPanel();
			if(jard.IsJardiniereFHidden)
			{
				jard.ToggleJardiniereF();
			}
		}
		else
		{
			PlayAllReverse();
			bata.CloseInfoPanel();
			if(!jard.IsJardiniereAHidden)
			{
				jard.ToggleJardiniereA();
			}
			batb.CloseInfoPanel();
			if(!jard.IsJardiniereBHidden)
			{
				jard.ToggleJardiniereB();
			}
			batc.CloseInfoPanel();
			if(!jard.IsJardiniereCHidden)
			{
				jard.ToggleJardiniereC();
			}
			batd.CloseInfoPanel();
			if(!jard.IsJardiniereDHidden)
			{
				jard.ToggleJardiniereD();
			}
			bate.CloseInfoPanel();
			if(!jard.IsJardiniereEHidden)
			{
				jard.ToggleJardiniereE();
			}
			batf.CloseInfoPanel();
			if(!jard.IsJardiniereFHidden)
			{
				jard.ToggleJardiniereF();
			}

		}
	}
	
	public void PlayAllForward()
	{
		isPoped = false;
		if(Groundrenderer)
		{
			// Stops a running unfade so the two coroutines do not pull the alpha in opposite
			// directions; this also stops any other coroutine on this component.
			StopAllCoroutines();
			StartCoroutine(FadeGround());
		}

		foreach (VegetationPoper vp in allPopers) {
			vp.PlayForward();
		}
		foreach(SwitchActivationWhenPop	dp in allPopersDependant)
		{
			dp.gameObject.SetActive(true);
		}
	}
	
	public void PlayAllReverse()
	{
		isPoped = true;
		if(Groundrenderer)
		{
			StopAllCoroutines();
			StartCoroutine(UnfadeGround());
		}

		foreach (VegetationPoper vp in allPopers) {
			vp.PlayReverse();
			
		}
		foreach(SwitchActivationWhenPop	dp in allPopersDependant)
		{
			dp.gameObject.SetActive(false);
		}
	}
}
