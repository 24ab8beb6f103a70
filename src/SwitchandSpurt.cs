using System;
using UnityEngine.Internal;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class SwitchandSpurt : MonoBehaviour
{
    public Transform greenParticles;
    public Transform purpleParticles;
    public Transform[] mats;
    public Transform looker;
    public int whichPurple = 0;

    public void Update()
    {
        if (Input.GetButtonDown("Jump"))
        {
            // Flips between 0 and 1 before the swap, so whichPurple names the object that holds
            // purple after this press.
            if (whichPurple == 0)
                whichPurple = 1;
            else
                whichPurple = 0;
            // Swaps the colours of the first two entries; mats needs at least two elements or this
            // throws.
            Color c = mats[0].renderer.material.color;
            mats[0].renderer.material.color = mats[1].renderer.material.color;
            mats[1].renderer.material.color = c;
            if (whichPurple == 0)
            {
                // looker is moved and aimed only to borrow its forward vector as the direction
                // toward this transform.
                looker.position = mats[0].position;
                looker.LookAt(transform);
                // The burst spawns 5 units from the object along the direction to this transform,
                // e.g. an object 20 units away starts its burst 15 units from here.
                Transform spurt = (Transform) UnityEngine.Object.Instantiate(greenParticles, mats[0].position + looker.forward * 5, Quaternion.identity);
                Vector3 velocity = looker.forward * 5;
                // The emitter is read and written by name at runtime, so a misspelt property name
                // fails only when the button is pressed, not at compile time.
                object _tmp1 = RuntimeServices.GetProperty(spurt, "particleEmitter");
                RuntimeServices.SetProperty(_tmp1, "worldVelocity", velocity);
                // worldVelocity is a struct set on a boxed copy; this call writes the changed copy
                // back to spurt so the velocity takes effect.
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {new UnityRuntimeServices.MemberValueTypeChange(spurt, "particleEmitter", _tmp1)});
                looker.position = mats[1].position;
                looker.LookAt(transform);
                Transform spart = (Transform) UnityEngine.Object.Instantiate(purpleParticles, mats[1].position + looker.forward * 5, Quaternion.identity);
                Vector3 velocity2 = looker.forward * 5;
                object _tmp2 = RuntimeServices.GetProperty(spart, "particleEmitter");
                RuntimeServices.SetProperty(_tmp2, "worldVelocity", velocity2);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {new UnityRuntimeServices.MemberValueTypeChange(spart, "particleEmitter", _tmp2)});
                // Parenting happens after the velocity is set, so both bursts start at their world
                // positions and then follow their objects.
                RuntimeServices.SetProperty(spurt, "parent", mats[0]);
                RuntimeServices.SetProperty(spart, "parent", mats[1]);
            }
            else
            {
                looker.position = mats[1].position;
                looker.LookAt(transform);
                Transform spurt2 = (Transform) UnityEngine.Object.Instantiate(greenParticles, mats[1].position + looker.forward * 5, Quaternion.identity);
                Vector3 velocity3 = looker.forward * 5;
                object _tmp3 = RuntimeServices.GetProperty(spurt2, "particleEmitter");
                RuntimeServices.SetProperty(_tmp3, "worldVelocity", velocity3);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {new UnityRuntimeServices.MemberValueTypeChange(spurt2, "particleEmitter", _tmp3)});
                looker.position = mats[0].position;
                looker.LookAt(transform);
                Transform spart2 = (Transform) UnityEngine.Object.Instantiate(purpleParticles, mats[0].position + looker.forward * 5, Quaternion.identity);
                Vector3 velocity4 = looker.forward * 5;
                object _tmp4 = RuntimeServices.GetProperty(spart2, "particleEmitter");
                RuntimeServices.SetProperty(_tmp4, "worldVelocity", velocity4);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {new UnityRuntimeServices.MemberValueTypeChange(spart2, "particleEmitter", _tmp4)});
                RuntimeServices.SetProperty(spurt2, "parent", mats[1]);
                RuntimeServices.SetProperty(spart2, "parent", mats[0]);
            }
        }
    }

    public void Main()
    {
    }

}
