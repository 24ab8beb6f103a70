/*
 * Coroutine that holds ballCenter at a given point every frame until DieAgain sets stop and zeroes
 * its motion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RotateLovers : MonoBehaviour
{
	public Transform ballCenter;
	
	public bool stop = true;
	
	public IEnumerator Alive (Vector3 hit)
	{
		stop = false;
		while(!stop)
		{
			ballCenter.position = hit; 
			yield return null;
		}
	
		// Runs only after stop is set; it adds a 2.5 second wait before the coroutine ends.
		yield return new WaitForSeconds (2.5f);
	
	}
	
	public void DieAgain()
	{
		stop = true;
		ballCenter.rigidbody.angularVelocity = Vector3.zero;
		ballCenter.rigidbody.velocity = Vector3.zero;
	}
}
