/*
 * Holds the game's sounds behind one static instance. Start gives each Sound its own child
 * AudioSource. PlaySound and PlayMusicBack look up a sound by nome and play the first match.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public static AudioManager instance;
	[SerializeField] Sound[] sounds; 



	void Awake ()
	{
		// A second manager only logs an error, and the first one stays as instance.
		if (instance != null)
		{
			Debug.LogError ("Existe mais que um AudioManager");
		}
		else
		{
			instance = this;
		}
	}

	void Start()
	{
		for (int i = 0; i < sounds.Length; i++)
		{
			GameObject obj = new GameObject ("Sound_" + i + "_" + sounds[i].nome);
			obj.transform.SetParent (this.transform);
			sounds[i].SetSource (obj.AddComponent<AudioSource>());
		}

		// GetInt returns 0 for a missing key, so music plays unless the setting holds a nonzero
		// value; the effects check in PlaySound follows the same rule.
		if(PlayerPrefs.GetInt("music") == 0)
			PlayMusicBack ("BackMusic");
	}

	public void PlaySound (string _name)
	{	
		if(PlayerPrefs.GetInt("effects") == 0 ) 
		{
			for (int i = 0; i < sounds.Length; i++)
			{
				if (sounds[i].nome == _name)
				{
					sounds[i].Play();
					return;
				}
			}
		}
	}

	public void PlayMusicBack (string _name)
	{	
		for (int i = 0; i < sounds.Length; i++)
		{
			if (sounds[i].nome == _name)
			{
				sounds[i].Play();
				return;
			}
		}
	}


}
