/*
 * A serializable sound entry. SetSource binds an AudioSource and sets its clip and loop once. Play
 * applies volume and pitch again before it plays, so SetSource must be called before Play.
 */
using UnityEngine;

[System.Serializable]
public class Sound 
{
	public string nome;
	public AudioClip clip;
	[Range(0f,1f)]public float volume = 1;
	[Range(-3f,3f)]public float pitch = 1;
	public bool loop;
	private AudioSource source;

	public void SetSource (AudioSource _source)
	{
		source = _source;
		source.clip = clip;
		source.loop = loop;
	}


	public void Play ()
	{
		source.volume = volume;
		source.pitch = pitch;
		source.Play ();
	}


}
