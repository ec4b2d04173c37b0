/*
 * Plays the Animator's "swing" trigger and the "flick" sound each time swing is called.
 */
using UnityEngine;

public class MageWandWave : MonoBehaviour {
    private Animator anim;

    void Start()
    {
        // The Animator is fetched once here and reused by every swing call.
        anim = this.GetComponent<Animator>();
    }

    public void swing() {
        anim.SetTrigger("swing");
        SoundManagerScript.PlaySound("flick");
    }

    private void Update() {

    }
}
