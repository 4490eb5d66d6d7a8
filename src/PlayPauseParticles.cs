/*
 * Each click plays the particle system when play is true, otherwise pauses it, then flips play.
 */
using UnityEngine;

public class PlayPauseParticles : MonoBehaviour {

	public ParticleSystem PartSyst;
	public bool play;

	void OnClick()
	{
		if (play)
		{
			PartSyst.Play();
		}
		else
		{
			PartSyst.Pause();
		}
		play = !play;
	}
}
