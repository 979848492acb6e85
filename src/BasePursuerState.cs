/*
 * Base state for the pursuer's state machine. It holds the PursuerController it drives and has
 * empty enter and exit hooks. On each late update it copies the player's slide and jump onto the
 * pursuer's animator. It then triggers a return to running once those clips are nearly finished.
 */
using UnityEngine;

public class BasePursuerState 
{
    protected PursuerController pursuer;

	public BasePursuerState(PursuerController p)
	{
        pursuer = p;
	}

    public virtual void OnEnterState()
    {

    }

    public virtual void OnExitState()
    {

    }

    public virtual void OnLateUpdate()
    {
        if (Game.Instance.playerController.animator.GetCurrentAnimatorStateInfo(0).IsName("slide"))
        {
            if (!pursuer.animator.GetCurrentAnimatorStateInfo(0).IsName("slide"))
            {
                pursuer.animator.SetTrigger("tSlide");
            }
        }

        if (Game.Instance.playerController.animator.GetCurrentAnimatorStateInfo(0).IsName("jump"))
        {
            if (!pursuer.animator.GetCurrentAnimatorStateInfo(0).IsName("jump"))
            {
                pursuer.animator.SetTrigger("tJump");
            }
        }

        // normalizedTime counts completed loops plus progress, so 0.9 means 90% through the first
        // play of the jump clip; slide waits until 0.95.
        if (pursuer.animator.GetCurrentAnimatorStateInfo(0).IsName("jump"))
        {
            if (pursuer.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
            {
                pursuer.animator.SetTrigger("tRun");
            }
        }

        if (pursuer.animator.GetCurrentAnimatorStateInfo(0).IsName("slide"))
        {
            if (pursuer.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
            {
                pursuer.animator.SetTrigger("tRun");
            }
        }
    }
}
