/*
 * Keeps the pursuer hidden but tracking. Entering the state disables the mesh. Each late update
 * places the pursuer exactly fHiddenZOffset behind the player on the player's path, with the same
 * sideways easing and delayed height as the other states. This state has no exit condition of its
 * own.
 */
using UnityEngine;

public class PursuerHiddenState : BasePursuerState 
{
	public PursuerHiddenState(PursuerController p) : base (p)
	{

	}

    public override void OnEnterState()
    {
        base.OnEnterState();

        pursuer.skinnedMeshRenderer.enabled = false;
    }

    public override void OnExitState()
    {
        base.OnExitState();
    }

    public override void OnLateUpdate()
    {
        base.OnLateUpdate();

        pursuer.buffer[pursuer.nFrame] = Game.Instance.playerController.transform.position.y;

        Vector3 destPos = pursuer.transform.position;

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
        destPos = Vector3.Lerp(destPos, destPos + moveXDir, Time.deltaTime * pursuer.fHiddenXDamping);

        Vector3 moveZDir = playerPos - intersectionPoint;
        moveZDir.y = 0;

        // The offset is snapped rather than eased, so the entering state always starts easing from
        // exactly fHiddenZOffset.
        pursuer.currentOffsetZ = pursuer.fHiddenZOffset;

        //Only Z movement
        destPos = destPos + moveZDir - moveZDir.normalized * pursuer.currentOffsetZ;

        float delay = pursuer.fHiddenZOffset / Game.Instance.playerController.speed;

        // Returns without moving and without advancing nFrame when the frame is under 0.001 s.
        if (Time.deltaTime < 0.001f)
        {
            return;
        }

        // FloorToInt rounds down: a 0.5 s delay with a 0.021 s frame gives 23.8, so 23 frames
        // back.
        int offsetFramesHidden = Mathf.FloorToInt(delay / Time.deltaTime);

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

        // Mathf.Lerp clamps its t at 1, so when frame time times fHiddenYDamping reaches 1 the
        // height snaps to the target.
        destPos.y = Mathf.Lerp(destPos.y, targetY, Time.deltaTime * pursuer.fHiddenYDamping);

        pursuer.nFrame++;
        if (pursuer.nFrame == pursuer.bufferSize)
        {
            pursuer.nFrame = 0;
        }

        pursuer.transform.position = destPos;

        // Faces the same way the player faces rather than toward the player.
        pursuer.transform.rotation = Quaternion.LookRotation(Game.Instance.playerController.transform.forward);
    }
}
