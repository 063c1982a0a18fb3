/*
 * Plays interface sound effects and music from ten AudioSource components on this GameObject, each
 * assigned in Awake by its position in component order. Most Play methods first stop the source
 * behind the legacy audio shortcut and then start their own clip. The move loop is guarded by a
 * flag so that repeated calls do not restart it.
 */
using UnityEngine;

public class SfxController : MonoBehaviour {
	
	private AudioSource[] sfx;
	private AudioSource navCloseSfx;
	private AudioSource buttonPressSfx;
	private AudioSource movePressSfx;
	private AudioSource moveLoopSfx;
	private AudioSource moveReleaseSfx;
	private AudioSource popupSfx;
	private AudioSource navOpenSfx;
	private AudioSource missionFailSfx;
	private AudioSource missionSuccessMus;
	private AudioSource missionAllCompleteMus;

	private bool hasStartedLooping = false;
	
	/// <summary>
	/// Needs at least ten AudioSource components. With fewer, the indexing throws and every field
	/// from the missing index on stays unset. Reordering the components changes which sound each
	/// method plays.
	/// </summary>
	void Awake() 
	{
		sfx = GetComponents<AudioSource> ();
		navCloseSfx = sfx[0];
		buttonPressSfx = sfx[1];
		movePressSfx = sfx[2];
		moveLoopSfx = sfx[3];
		moveReleaseSfx = sfx[4];
		popupSfx = sfx[5];
		navOpenSfx = sfx[6];
		missionFailSfx = sfx[7];
		missionSuccessMus = sfx[8];
		missionAllCompleteMus = sfx[9];
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void PlayNavCloseSfx()
	{
		audio.Stop();
		navCloseSfx.Play();
	}
	
	public void PlayNavOpenSfx()
	{
		audio.Stop();
		navOpenSfx.Play();
	}
	
	public void PlayButtonPressSfx()
	{
		audio.Stop();
		buttonPressSfx.Play();
	}
		
	public void PlayMovePressSfx()
	{
		audio.Stop();
		movePressSfx.Play();
	}
	
	/// <summary>
	/// Can be called repeatedly while moving: the flag lets the clip start only once, and
	/// PlayMoveReleaseSfx clears the flag and stops the loop.
	/// </summary>
	public void PlayMoveLoopSfx()
	{
		if(!hasStartedLooping)
		{
			hasStartedLooping = true;

			moveLoopSfx.Play();
		}
	}
	
	public void PlayMoveReleaseSfx()
	{
		hasStartedLooping = false;

		moveLoopSfx.Stop();
		
		audio.Stop();

		moveReleaseSfx.Play();
	}

	public void PlayPopupSfx()
	{
		audio.Stop();
		popupSfx.Play();
	}
	
	public void PlayMissionFailSfx()
	{
		audio.Stop();
		missionFailSfx.Play();
	}

	public void PlayMissionSuccessMus()
	{
		audio.Stop();
		missionSuccessMus.Play();
	}

	public void PlayMissionAllCompleteMus()
	{
		audio.Stop();
		missionAllCompleteMus.Play();
	}

	public float GetNavCloseSfxClipLength()
	{
		return navCloseSfx.clip.length;
	}
	
	public float GetNavOpenSfxClipLength()
	{
		return navOpenSfx.clip.length;
	}

	public float GetPopupSfxClipLength()
	{
		return popupSfx.clip.length;
	}

	public float GetMovePressSfxClipLength()
	{
		return movePressSfx.clip.length;
	}
	
	public float GetButtonPressSfxClipLength()
	{
		return buttonPressSfx.clip.length;
	}
}
