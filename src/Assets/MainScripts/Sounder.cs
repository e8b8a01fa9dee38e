/*
 * Switches the single background AudioSource between the menu, poker and blackjack clips.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.MainScripts
{
	public class Sounder : Singleton<Sounder>
	{
		public AudioSource BackAudioSource;

		[SerializeField] private AudioClip _menuAudioClip;
		[SerializeField] private AudioClip _pokerAudioClip;
		[SerializeField] private AudioClip _blackJackAudioClip;

		public void SetMenuAudio()
		{
			// Each setter replaces the clip and calls Play, which restarts playback from the
			// beginning even when the same clip was already playing.
			BackAudioSource.clip = _menuAudioClip;
			BackAudioSource.Play();
		}
		public void SetPokerAudio()
		{
			BackAudioSource.clip = _pokerAudioClip;
			BackAudioSource.Play();
		}
		public void SetBlackJackAudio()
		{
			BackAudioSource.clip = _blackJackAudioClip;
			BackAudioSource.Play();
		}
	}
}
