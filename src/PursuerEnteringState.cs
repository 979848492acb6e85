/*
 * Brings the pursuer in from the hidden distance to the visible distance behind the player, with
 * the mesh shown, and hands over to the visible state once there. Each late update it records the
 * player's height in the controller's ring buffer. It eases the pursuer sideways onto the player's
 * path and eases currentOffsetZ toward fVisibleZOffset. It then places the pursuer that far behind
 * the player, with its height chasing a delayed buffered player height.
 */
using UnityEngine;

public class PursuerEnteringState : BasePursuerState 
{
	public PursuerEnteringState(PursuerController p) : base (p)
	{

	}

    public override void OnEnterState()
    {
        base.OnEnterState();

        pursuer.skinnedMeshRenderer.enabled = true;
    }

    public override void OnExitState()
    {
        base.OnExitState();
    }

    public override void OnLateUpdate()
    {
        base.OnLateUpdate();

        pursuer.buffer[pursuer.nFrame] = Game.Instance.playerController.transform.position.y;

        Vector3 auxPos = pursuer.transform.position;

        Vector3 pursuerPos = pursuer.transform.position;
        Vector3 playerPos = Game.Instance.playerController.transform.position;

        // The player's line (pA to pB along its flat forward) is crossed with a line through the
        // pursuer along the player's flat right, giving the pursuer's spot projected onto the
        // player's path.
        Vector2 pA = new Vector2(Game.Instance.playerController.transform.position.x, Game.Instance.playerController.transform.position.z);
        Vector2 pB = pA + new Vector2(Game.Instance.playerController.transform.forward.x, Game.Instance.playerController.transform.forward.z);

        Vector2 vA = new Vector2(pursuerPos.x, pursuerPos.z);
        Vector2 vB = vA + new Vector2(Game.Instance.playerController.transform.right.x, Game.Instance.playerController.transform.right.z);

        Vector2 pC = MathExtra.LineIntersectionPoint(pA, pB, vA, vB);

        Vector3 intersectionPoint = new Vector3(pC.x, playerPos.y, pC.y);

        Vector3 moveXDir = intersectionPoint - pursuerPos;
        moveXDir.y = 0;

        //Only X movement
        auxPos = Vector3.Lerp(auxPos, auxPos + moveXDir, Time.deltaTime * pursuer.fHiddenXDamping);

        Vector3 moveZDir = playerPos - intersectionPoint;
        moveZDir.y = 0;

        // Example: with fVisibleZOffset 3 and an offset of 10 at 60 fps, one step gives 10 + (3 -
        // 10) * 2/60, about 9.77; steps shrink as the gap closes.
        pursuer.currentOffsetZ = Mathf.Lerp(pursuer.currentOffsetZ, pursuer.fVisibleZOffset, Time.deltaTime * 2.0f);

        //Only Z movement
        auxPos = auxPos + moveZDir - moveZDir.normalized * pursuer.currentOffsetZ;

        // Seconds the player needs to cover fHiddenZOffset at its speed; turned into a frame count
        // below, it picks which older buffered height the pursuer aims for.
        float delay = pursuer.fHiddenZOffset / Game.Instance.playerController.speed;

        // On a frame of almost no time (under 0.001 s, as when paused) this returns before the
        // position is written and before nFrame advances, so the buffer slot is simply overwritten
        // next frame.
        if (Time.deltaTime < 0.001f)
        {
            return;
        }

        int offsetFramesHidden = Mathf.FloorToInt(delay / Time.deltaTime);

        // Example: 0.5 s at 60 fps is 30 frames; at nFrame 10 this is -20, wrapped to 100 in a
        // 120-slot buffer. Delays of more than bufferSize frames stay negative, fail the range
        // check and keep the current height.
        int frameDelay = pursuer.nFrame - offsetFramesHidden;
        if (frameDelay < 0)
        {
            frameDelay = pursuer.bufferSize + frameDelay;
        }

        float targetY = pursuerPos.y;

        if (frameDelay >= 0 && frameDelay < pursuer.bufferSize)
        {
            if (pursuer.buffer[frameDelay] > -2.0f)
            {
                targetY = pursuer.buffer[frameDelay];
            }
        }

        auxPos.y = Mathf.Lerp(auxPos.y, targetY, Time.deltaTime * pursuer.fHiddenYDamping);

		pursuer.nFrame++;
		if(pursuer.nFrame == pursuer.bufferSize)
		{
			pursuer.nFrame = 0;
		}

        pursuer.transform.position = auxPos;

        pursuer.transform.rotation = Quaternion.LookRotation(Game.Instance.playerController.transform.forward);

        // Switches once within 0.05 of the visible distance, after this frame's position and
        // rotation are already written.
        if (Mathf.Abs(pursuer.currentOffsetZ - pursuer.fVisibleZOffset) <= 0.05f)
        {
            pursuer.ChangeState(EPursuerStates.PURSUER_VISIBLE);
        }
    }
}
