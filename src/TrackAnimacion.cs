/*
 * Plays currentClip on the attached Animation under a name built from the clip and an index,
 * adding that copy the first time the index is used. Update polls each frame, and once the clip
 * stops, Fin calls FinAni on upperScript. currentClip and upperScript must be set before Ini.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]

public class TrackAnimacion : MonoBehaviour {
	[HideInInspector]public MonoBehaviour upperScript;

	[HideInInspector]public Animation ani;
	[HideInInspector]public int current;
	[HideInInspector]public AnimationClip currentClip;
	bool playing;
	void Awake()
	{
		ani= GetComponent<Animation>();

	}
	public void Ini(int i)
	{
		current= i;
		if (ani.GetClip(currentClip.ToString() + i.ToString()) == null)
		{
			ani.AddClip(currentClip, currentClip.ToString() + i.ToString());
		}
		ani.CrossFade(currentClip.ToString() + current.ToString());
		playing= true;
	}
	public void Fin()
	{
		playing= false;
		// Invoke finds FinAni by name, so upperScript's class must declare a method called FinAni.
		upperScript.Invoke("FinAni", 0.0f);
	}
	void Update()
	{
		if (playing && ani.IsPlaying(currentClip.ToString() + current.ToString())==false)
		{
			Fin();
		}
	}

	private void SetEndEvent(AnimationClip clip)
	{
		AnimationEvent evento= new AnimationEvent();
		evento.functionName= "Fin";
		evento.time= clip.length*0.9f;
		clip.AddEvent(evento);
	}
}
