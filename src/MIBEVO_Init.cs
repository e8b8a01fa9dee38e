/*
 * Holds one inspector flag and has an empty Awake.
 */
using UnityEngine;

public class MIBEVO_Init : MonoBehaviour {
	
	public bool test_ads;	

	void Awake () {
	}
}
