/*
 * On each Jump press it swaps the meshes and material colours of the two objects and toggles which
 * one counts as purple. It then spawns a green and a purple particle burst, each parented to one
 * object and aimed toward this object's position.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SwitchMeshAndSpurt : MonoBehaviour
{
	public Transform greenParticles;
	public Transform purpleParticles;
	public GameObject[] objects;
	public Transform looker;
	public int whichPurple = 0;
	public void Update () {
	
		if(Input.GetButtonDown("Jump"))
		{ 
		if(whichPurple == 0) whichPurple = 1;
		else whichPurple = 0;
		
		// Only the meshes and colours swap; the objects keep their positions and physics.
		Mesh temp = objects[0].GetComponent<MeshFilter>().mesh;
			objects[0].GetComponent<MeshFilter>().mesh = objects[1].GetComponent<MeshFilter>().mesh;
			objects[1].GetComponent<MeshFilter>().mesh = temp;
			
		Color tempColor = objects[0].renderer.material.color;
			objects[0].renderer.material.color = objects[1].renderer.material.color;
			objects[1].renderer.material.color = tempColor;
			
		//do whole particle thing here 
		Transform particleSpurt1;
		Transform particleSpurt2;
		
		if(whichPurple == 0)
		{
			//particle 1 is green going away from ball two
			looker.position = objects[0].transform.position;
			// Moving looker onto the ball and pointing it at this object makes looker.forward the
			// unit direction from the ball toward this object.
			looker.LookAt(transform);	
			
			// The burst starts 5 units from the ball toward this object and moves the same way at
			// speed 5.
			particleSpurt1 = (Transform)Instantiate(greenParticles, objects[0].transform.position + looker.forward * 5, Quaternion.identity);
			particleSpurt1.particleEmitter.worldVelocity = looker.forward * 5;
			
			//purple towards
			
			looker.position = objects[1].transform.position;
			looker.LookAt(transform);	
			
			particleSpurt2 = (Transform)Instantiate(purpleParticles, objects[1].transform.position + looker.forward * 5, Quaternion.identity);
			particleSpurt2.particleEmitter.worldVelocity = looker.forward * 5;
			
			//parent
			particleSpurt1.parent = objects[0].transform;
			particleSpurt2.parent = objects[1].transform;
		}
		else
		{
		//now other is greenish
			looker.position = objects[1].transform.position;
			looker.LookAt(transform);	
			
			particleSpurt1 = (Transform)Instantiate(greenParticles, objects[1].transform.position + looker.forward * 5, Quaternion.identity);
			particleSpurt1.particleEmitter.worldVelocity = looker.forward * 5;
			
			//purple towards
			
			looker.position = objects[0].transform.position;
			looker.LookAt(transform);	
			
			particleSpurt2 = (Transform)Instantiate(purpleParticles, objects[0].transform.position + looker.forward * 5, Quaternion.identity);
			particleSpurt2.particleEmitter.worldVelocity = looker.forward * 5;
			
			//parent
			particleSpurt1.parent = objects[1].transform;
			particleSpurt2.parent = objects[0].transform;
		
		}	
		}
	}
}
