/*
 * Runs a timed intro: after 2.5 s it asks FadeEffect for a white fade-out, and after 5 s it loads
 * scene index 1, after which start_fade stops both timers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CiTrance : MonoBehaviour {

	float timer;
	float timer2;
	bool start_fade;
	bool start2_fade;

	// Use this for initialization
	void Start () 
	{
		start2_fade = false;
		start_fade = false;
		timer = 0f;
		timer2 = 0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!start_fade)
		{
			timer += Time.deltaTime;

			if(!start2_fade)
			{
				timer2 += Time.deltaTime;
				if(timer2 > 2.5f)
				{
					start2_fade = true;
					FadeEffect.fadeOut_white = true;
				}
			}

			if(timer > 5f)
			{
				timer = 0f;
				SceneManager.LoadScene(1);
				start_fade = true;
			}
		}

	}
}
