/*
 * Starting from its initial size, the object scales itself down or up a little each frame until
 * its scale vector crosses a fixed magnitude, then stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScaleMe : MonoBehaviour
{
	public float speedy = 0.02f;
	
	public void Start()
	{
		StartCoroutine(Scaling());
	}
	
	
	public IEnumerator Scaling()
	{
    	if(transform.localScale.magnitude > 1)
    	{
	    	// Example: scale (1,1,1) has magnitude about 1.73; shrinking by 2% per frame needs
	    	// about 28 frames to drop below 1.
	    	while(transform.localScale.magnitude >= 1)
	    	{
	    		transform.localScale = transform.localScale * (1 - speedy);
	    		yield return null;
	    	}
		}
		else
		{
			yield return new WaitForSeconds(0);
			// Objects that start at magnitude 1 or less grow by the same factor until the
			// magnitude passes 1.8.
			while(transform.localScale.magnitude <= 1.8f)
			{
				transform.localScale = transform.localScale * (1 + speedy);
				yield return null;
			}		
		}
		
		yield return null;
		
	}
}
