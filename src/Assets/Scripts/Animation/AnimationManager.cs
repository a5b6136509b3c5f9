/*
 * On every physics step, copies the direction and idle flags of whichever player controller on a
 * parent object is enabled into Animator booleans. If both controllers were enabled, the
 * accelerometer values would be written last and win.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    public bool right, left, down, up, idle;
    Animator animador;
    AccelController AC;
    TouchController TC;

    void Start()
    {
        animador = GetComponent<Animator>();
        TC = GetComponentInParent<TouchController>();
        AC = GetComponentInParent<AccelController>();
    }


    void FixedUpdate()
    {
        if (TC.enabled == true)
        {
            animador.SetBool("Right", TC.right);
            animador.SetBool("Left", TC.left);
            animador.SetBool("Down", TC.down);
            animador.SetBool("Up", TC.up);
            animador.SetBool("Idle", TC.idle);
        }
        if (AC.enabled == true){
            animador.SetBool("Right", AC.right);
            animador.SetBool("Left", AC.left);
            animador.SetBool("Down", AC.down);
            animador.SetBool("Up", AC.up);
            animador.SetBool("Idle", AC.idle);
        }
    }
}
