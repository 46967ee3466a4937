/*
 * Plays two particle systems at independent random intervals. The first fires after 2 seconds,
 * then every 1 to 4 whole seconds; the second fires after 4, then every 2 to 7.
 */
using UnityEngine;

public class Thorthunder : MonoBehaviour 
{
	public ParticleSystem temp_ps;
	public ParticleSystem temp_ps2;

	private float temp_time1 = 0.0f, temp_time2 = 0.0f;
	private float temp_random1 = 2.0f, temp_random2 = 4.0f;

	void Update ()
	{
		temp_time1 += Time.deltaTime;
		if(temp_time1 > temp_random1)
		{
			temp_random1 = Random.Range(1, 5);
			temp_time1 = 0.0f;
			temp_ps.Play();
		}
		temp_time2 += Time.deltaTime;
		if(temp_time2 > temp_random2)
		{
			temp_random2 = Random.Range(2, 8);
			temp_time2 = 0.0f;
			temp_ps2.Play();
		}
	}
}
