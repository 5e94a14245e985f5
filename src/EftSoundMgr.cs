/*
 * Plays one-shot effect clips requested through static flags, on an object kept across scene
 * loads. Each Update, while GM.soundOnChk is 0, each raised flag is cleared and its clip played.
 * With sound off all flags are dropped, so nothing queued plays later.
 */
using UnityEngine;

public class EftSoundMgr : MonoBehaviour {

	public AudioClip _hitEft;	//HIT
	public AudioClip _getEft;	//GET
	public AudioClip _cameraEft;	//카메라
	
	public static bool hitSound;
	public static bool getSound;
	public static bool cameraSound;
	
	// Use this for initialization
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GM.soundOnChk == 0)
		{
			if(hitSound)
			{
				Hit();
				hitSound = false;
			}
			
			if(getSound)
			{
				getSound = false;
				Get();
			}
			
			if(cameraSound)
			{
				cameraSound = false;
				Camera();
			}
		}
		else
		{
			hitSound = false;
			getSound = false;
			cameraSound = false;
		}
	}
	
	void Hit()
	{
		GetComponent<AudioSource>().PlayOneShot(_hitEft);
	}
	
	void Get()
	{
		GetComponent<AudioSource>().PlayOneShot(_getEft);
	}
	
	void Camera()
	{
		GetComponent<AudioSource>().PlayOneShot(_cameraEft);
	}
}
