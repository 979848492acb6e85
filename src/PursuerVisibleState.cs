/*
 * Holds the pursuer at fVisibleZOffset behind the player with the mesh shown. It uses the same
 * sideways easing and delayed height as the hidden logic. It differs only in the fixed offset, a
 * much shorter height delay and a stricter floor for accepted buffered heights. It has no exit
 * condition of its own.
 */
using UnityEngine;

public class PursuerVisibleState : BasePursuerState 
{
	public PursuerVisibleState(PursuerController p) : base (p)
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

        pursuer.currentOffsetZ = pursuer.fVisibleZOffset;

        //Only Z movement
        auxPos = auxPos + moveZDir - moveZDir.normalized * pursuer.currentOffsetZ;

        // The delay is a fifth of the time to cover the visible distance. Example: offset 3 at
        // speed 10 gives 0.06 s, which is 3.6 frames at 60 fps, floored to 3, so height follows
        // the player almost at once.
        float delay = pursuer.fVisibleZOffset / Game.Instance.playerController.speed * 0.2f;

        // The cutoff is 0.001 s, as in the other states.
        if (Time.deltaTime < 0.001f)
        {
            return;
        }

        int offsetFramesVisible = Mathf.FloorToInt(delay / Time.deltaTime);

        int frameDelay = pursuer.nFrame - offsetFramesVisible;

        if (frameDelay < 0)
        {
            frameDelay = pursuer.bufferSize + frameDelay;
        }

        float targetY = pursuerPos.y;

        if (frameDelay >= 0 && frameDelay < pursuer.bufferSize)
        {
            // The floor here is -1 rather than -2; the -5 fill values are still rejected, as is
            // any real player height at or below -1.
            if (pursuer.buffer[frameDelay] > -1.0f)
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
    }
}
