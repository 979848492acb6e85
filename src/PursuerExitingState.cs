/*
 * Mirrors the entering state in reverse. The mesh stays shown while currentOffsetZ eases toward
 * fHiddenZOffset, so the pursuer drops back along the player's path. Sideways easing and delayed
 * height work as in the other states. It hands over to the hidden state, which hides the mesh,
 * once the offset is close to the hidden distance.
 */
using UnityEngine;

public class PursuerExitingState : BasePursuerState 
{
	public PursuerExitingState(PursuerController p) : base (p)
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

        // The height is recorded before the short-frame check, so the buffer keeps tracking the
        // player even on frames where nothing else runs.
        pursuer.buffer[pursuer.nFrame] = Game.Instance.playerController.transform.position.y;

        Vector3 auxPos = pursuer.transform.position;

        Vector3 pursuerPos = pursuer.transform.position;
        Vector3 playerPos = Game.Instance.playerController.transform.position;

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

        // Same 2-per-second easing as on entering, but toward fHiddenZOffset; the offset grows, so
        // the pursuer is placed further behind each frame.
        pursuer.currentOffsetZ = Mathf.Lerp(pursuer.currentOffsetZ, pursuer.fHiddenZOffset, Time.deltaTime * 2.0f);

        //Only Z movement
        auxPos = auxPos + moveZDir - moveZDir.normalized * pursuer.currentOffsetZ;

        // Converted to a frame count below to choose how far back in the buffer the target height
        // comes from.
        float delay = pursuer.fHiddenZOffset / Game.Instance.playerController.speed;

        // Skips the rest of the frame, including the nFrame advance, when the step is under 0.001
        // s.
        if (Time.deltaTime < 0.001f)
        {
            return;
        }

        int offsetFramesHidden = Mathf.FloorToInt(delay / Time.deltaTime);

        int frameDelay = pursuer.nFrame - offsetFramesHidden;
        if (frameDelay < 0)
        {
            frameDelay = pursuer.bufferSize + frameDelay;
        }

        float targetY = pursuerPos.y;

        // Slots still holding the -5 fill value fail the -2 test, so targetY stays at the
        // pursuer's own height.
        if (frameDelay >= 0 && frameDelay < pursuer.bufferSize)
        {
            if (pursuer.buffer[frameDelay] > -2.0f)
            {
                targetY = pursuer.buffer[frameDelay];
            }
        }

        auxPos.y = Mathf.Lerp(auxPos.y, targetY, Time.deltaTime * pursuer.fHiddenYDamping);

        pursuer.nFrame++;
        if (pursuer.nFrame == pursuer.bufferSize)
        {
            pursuer.nFrame = 0;
        }

        pursuer.transform.position = auxPos;

        pursuer.transform.rotation = Quaternion.LookRotation(Game.Instance.playerController.transform.forward);

        // This 0.1 tolerance is looser than the 0.05 used on entering.
        if (Mathf.Abs(pursuer.currentOffsetZ - pursuer.fHiddenZOffset) <= 0.1f)
        {
            pursuer.ChangeState(EPursuerStates.PURSUER_HIDDEN);
        }
    }
}
