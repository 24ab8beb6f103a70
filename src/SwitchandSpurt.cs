/*
 * Each press of the Jump button swaps the material colors of two objects and fires a green and a
 * purple particle burst from them toward this object. The whichPurple flag alternates with every
 * press and decides which of the two objects gets which burst. The looker transform is moved and
 * turned each time only to find the direction from each object to this one. Each burst is given a
 * world velocity along that direction and then parented to the object it came from.
 */
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class SwitchandSpurt : MonoBehaviour
{
    public Transform greenParticles;
    public Transform purpleParticles;
    /// <summary>
    /// At least two entries are needed: indices 0 and 1 are read on every press, and each must have
    /// a renderer.
    /// </summary>
    public Transform[] mats;
    /// <summary>
    /// Used as scratch by Update, which leaves it at the position of the last object it aimed from.
    /// </summary>
    public Transform looker;
    /// <summary>
    /// Holds 0 or 1; when it is 0 the purple burst goes to mats[1], otherwise to mats[0].
    /// </summary>
    public int whichPurple = 0;

    public void Update()
    {
        if (Input.GetButtonDown("Jump"))
        {
            // Starting from 0, the first press sets 1, so the first green burst comes from
            // mats[1].
            if (whichPurple == 0)
                whichPurple = 1;
            else
                whichPurple = 0;
            // The color is swapped through c; without it, both objects would end up with mats[1]'s
            // color.
            Color c = mats[0].renderer.material.color;
            mats[0].renderer.material.color = mats[1].renderer.material.color;
            mats[1].renderer.material.color = c;
            if (whichPurple == 0)
            {
                // Aiming from the object at this one gives a unit forward vector: object at
                // origin, this one at (10,0,0), burst spawns at (5,0,0) moving at (5,0,0).
                looker.position = mats[0].position;
                looker.LookAt(transform);
                Transform greenSpurt = (Transform)Instantiate(greenParticles, mats[0].position + looker.forward * 5, Quaternion.identity);
                object greenEmitter = RuntimeServices.GetProperty(greenSpurt, "particleEmitter");
                RuntimeServices.SetProperty(greenEmitter, "worldVelocity", looker.forward * 5);
                // worldVelocity is a struct set on a boxed copy; this call writes the changed copy
                // back to the burst so the velocity takes effect.
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {new UnityRuntimeServices.MemberValueTypeChange(greenSpurt, "particleEmitter", greenEmitter)});
                looker.position = mats[1].position;
                looker.LookAt(transform);
                Transform purpleSpurt = (Transform)Instantiate(purpleParticles, mats[1].position + looker.forward * 5, Quaternion.identity);
                object purpleEmitter = RuntimeServices.GetProperty(purpleSpurt, "particleEmitter");
                RuntimeServices.SetProperty(purpleEmitter, "worldVelocity", looker.forward * 5);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {new UnityRuntimeServices.MemberValueTypeChange(purpleSpurt, "particleEmitter", purpleEmitter)});
                // Parenting comes after the velocity is set, so each burst stays attached to its
                // source object.
                RuntimeServices.SetProperty(greenSpurt, "parent", mats[0]);
                RuntimeServices.SetProperty(purpleSpurt, "parent", mats[1]);
            }
            else
            {
                // Same steps as the branch above, with the two objects exchanged.
                looker.position = mats[1].position;
                looker.LookAt(transform);
                Transform greenSpurt = (Transform)Instantiate(greenParticles, mats[1].position + looker.forward * 5, Quaternion.identity);
                object greenEmitter = RuntimeServices.GetProperty(greenSpurt, "particleEmitter");
                RuntimeServices.SetProperty(greenEmitter, "worldVelocity", looker.forward * 5);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {new UnityRuntimeServices.MemberValueTypeChange(greenSpurt, "particleEmitter", greenEmitter)});
                looker.position = mats[0].position;
                looker.LookAt(transform);
                Transform purpleSpurt = (Transform)Instantiate(purpleParticles, mats[0].position + looker.forward * 5, Quaternion.identity);
                object purpleEmitter = RuntimeServices.GetProperty(purpleSpurt, "particleEmitter");
                RuntimeServices.SetProperty(purpleEmitter, "worldVelocity", looker.forward * 5);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {new UnityRuntimeServices.MemberValueTypeChange(purpleSpurt, "particleEmitter", purpleEmitter)});
                RuntimeServices.SetProperty(greenSpurt, "parent", mats[1]);
                RuntimeServices.SetProperty(purpleSpurt, "parent", mats[0]);
            }
        }
    }
}
