/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Assets.MainScripts
{
	public class Loading : MonoBehaviour
	{
	}
}
