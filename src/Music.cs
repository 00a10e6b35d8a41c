/*
 * Plays one clip at a time on the attached AudioSource: the start track, the level track or a
 * random pick from musicList, each replacing whatever was playing.
 */
using UnityEngine;

public class Music : MonoBehaviour {

    public static Music Instance;

    public AudioClip startMusic;
    public AudioClip levelMusic;
    public AudioClip[] musicList;
    int i;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void PlayStartMusic()
    {
        GetComponent<AudioSource>().clip = startMusic;
        GetComponent<AudioSource>().Play();
    }

    public void PlayLevelMusic()
    {
        GetComponent<AudioSource>().clip = levelMusic;
        GetComponent<AudioSource>().Play();
    }

    public void PlayRandomMusic()
    {
        // Integer Random.Range excludes its upper bound, so i runs from 0 to Length - 1.
        i = Random.Range(0, musicList.Length);
        GetComponent<AudioSource>().clip = musicList[i];
        GetComponent<AudioSource>().Play();
    }
}
