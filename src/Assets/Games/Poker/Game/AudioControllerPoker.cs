/*
 * Plays sound effects through one shared AudioSource by matching a substring against the names of
 * the configured clips. Each Play... wrapper fixes the substring for one game event.
 * StopAllAudioSource silences every AudioSource found in the scene, not only this one's.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Games.Poker.Game
{
    public class AudioControllerPoker : MonoBehaviour
    {
        public AudioSource otherAudioSource;
        public AudioClip[] clips;

        public void PlaySound(string soundName)
        {
            for (int i = 0; i < clips.Length; i++)
            {
				// The first clip in array order whose name contains soundName plays, and nothing
				// plays when no clip matches.
				if (clips[i].name.Contains(soundName))
                {
                    otherAudioSource.PlayOneShot(clips[i]);
                    break;
                }
            }
        }

        public void PlayMoveCardSound()
        {
            PlaySound("caps");
        }

        public void PlayPlayerTurnSound()
        {
            PlaySound("player_move");
        }

        public void PlayBetSound()
        {
            PlaySound("bet");
        }

        public void PlayCheckSound()
        {
            PlaySound("check");
        }

        public void PlayFoldSound()
        {
            PlaySound("fold");
        }

        public void StopAllAudioSource()
        {
            var audioSources = FindObjectsOfType<AudioSource>().ToList();
            for (int i = 0; i < audioSources.Count; i++)
            {
                audioSources[i].Stop();
            }
        }
    }
}
