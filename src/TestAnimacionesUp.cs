/*
 * Plays the clips one after another on the object's Animation component, which the class does not
 * require by attribute. Fin fires at 80% of each clip and starts the next clip by its
 * name-plus-index key.
 */
using UnityEngine;

public class TestAnimacionesUp : MonoBehaviour {
	public AnimationClip[] clips;

	private Animation ani;
	private int current;
	// Use this for initialization
	void Start () {
		current = 0;
		ani = GetComponent<Animation>();
		int i = 0;
		foreach (AnimationClip clip in clips) {
			ani.AddClip(clip,clip.ToString()+i);
			SetEndEvent(ani.GetClip(clip.ToString()+i));
			i++;
		}
		// Start needs at least one clip, because with an empty array clips[0] is out of range.
		ani.CrossFade (clips[current].ToString()+current);
	}

	void SetEndEvent (AnimationClip clip)
	{
		AnimationEvent e = new AnimationEvent();
		e.functionName = "Fin";
		e.time = clip.length*0.8f;
		clip.AddEvent(e);
	}

	public void Fin(){
		print ("Fin ani" + current);
		ani.Stop();
		current++;
		if (current < clips.Length) {
			ani.CrossFade (clips[current].ToString()+current);
		}
	}
}
