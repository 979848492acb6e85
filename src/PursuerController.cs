/*
 * Drives a pursuer that follows the player. Initialize builds the four state objects, fills a
 * 120-slot ring buffer of player heights with -5, shows one character mesh picked by the global
 * character preset, and enters the initial state. Each LateUpdate runs the current state's
 * OnLateUpdate, which moves the pursuer and uses the shared buffer and nFrame. It then fades the
 * mesh toward transparent while a camera raycast toward the player hits the pursuer mask.
 * Initialize has to run before the states are used, since they read buffer, nFrame and
 * skinnedMeshRenderer.
 */
using System;
using System.Collections;
using UnityEngine;

public class PursuerController : MonoBehaviour 
{
    public float fVisibleZOffset = 3.0f;
    public float fHiddenXDamping;
    public float fHiddenYDamping;
    public float fHiddenZOffset;
    public EPursuerStates currentStateEnum;
    public EPursuerStates previousStateEnum;
    public EPursuerStates futureStateEnum;
    public EPursuerStates initialState;
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public Animator animator;

    /// <summary>
    /// Ring buffer of recent player Y positions. The states write it at nFrame every frame and read
    /// it some frames back, so the pursuer's height lags the player's.
    /// </summary>
    public float[] buffer;
    public int nFrame = 0;
    public int bufferSize;

    public float currentOffsetZ = 0.0f;

    public RuntimeAnimatorController goblinAnimController;
    public RuntimeAnimatorController ghostAnimController;
    public RuntimeAnimatorController spiderAnimController;

    public Avatar goblinAvatar;
    public Avatar ghostAvatar;
    public Avatar spiderAvatar;

    public SkinnedMeshRenderer goblinSkinnesMesh;
    public SkinnedMeshRenderer ghostSkinnesMesh;
    public SkinnedMeshRenderer spiderSkinnesMesh;

    public Shader normalShader;
    public Shader transparentShader;

    private Hashtable stateList;
    private BasePursuerState currentState = null;
    private float alpha = 1.0f;
    public void Initialize() 
    {
        //Create the states
        stateList = new Hashtable();
        stateList.Add(EPursuerStates.PURSUER_HIDDEN, new PursuerHiddenState(this));
        stateList.Add(EPursuerStates.PURSUER_ENTERING, new PursuerEnteringState(this));
        stateList.Add(EPursuerStates.PURSUER_VISIBLE, new PursuerVisibleState(this));
        stateList.Add(EPursuerStates.PURSUER_EXITING, new PursuerExitingState(this));

        nFrame = 0;
        bufferSize = 120;
        buffer = new float[bufferSize];
        for(int i = 0; i < bufferSize; i++)
        {
            // -5 marks a slot never written; the states only accept buffered heights above -2 (or
            // -1 when visible), so until the buffer fills the pursuer keeps its own height.
            buffer[i] = -5.0f;
        }

        //All off
        goblinSkinnesMesh.transform.parent.gameObject.SetActive(false);
        ghostSkinnesMesh.transform.parent.gameObject.SetActive(false);
        spiderSkinnesMesh.transform.parent.gameObject.SetActive(false);

        // Warrior reuses the goblin mesh, avatar and controller. The default case assigns nothing,
        // leaving skinnedMeshRenderer and the animator as they were before the activation below.
        switch ((CharacterData.Enum)GlobalData.currentCharacterPreset)
        {
            case CharacterData.Enum.Goblin:
                skinnedMeshRenderer = goblinSkinnesMesh;
                animator.avatar = goblinAvatar;
                animator.runtimeAnimatorController = goblinAnimController;
                break;
            case CharacterData.Enum.Warrior:
                skinnedMeshRenderer = goblinSkinnesMesh;
                animator.avatar = goblinAvatar;
                animator.runtimeAnimatorController = goblinAnimController;
                break;
            case CharacterData.Enum.Ghost:
                skinnedMeshRenderer = ghostSkinnesMesh;
                animator.avatar = ghostAvatar;
                animator.runtimeAnimatorController = ghostAnimController;
                break;
            case CharacterData.Enum.Spider:
                skinnedMeshRenderer = spiderSkinnesMesh;
                animator.avatar = spiderAvatar;
                animator.runtimeAnimatorController = spiderAnimController;
                break;
            default:
                break;
        }

        skinnedMeshRenderer.transform.parent.gameObject.SetActive(true);

        SetInitialState(initialState);
    }

    /// <summary>
    /// Unlike ChangeState this calls no OnExitState and sets previousStateEnum to the new state
    /// itself; the null check covers an enum value with no entry in stateList.
    /// </summary>
    private void SetInitialState(EPursuerStates newState)
    {
        currentState = stateList[newState] as BasePursuerState;

        if (currentState != null)
        {
            currentState.OnEnterState();
        }

        previousStateEnum = newState;
        currentStateEnum = newState;
    }

    /// <summary>
    /// The old state exits before the new one enters, and currentStateEnum changes only after
    /// OnEnterState. States call this from inside their own OnLateUpdate, so the new state's
    /// OnEnterState runs mid-update. futureStateEnum keeps the target afterwards.
    /// </summary>
    public void ChangeState(EPursuerStates newState)
    {
        previousStateEnum = currentStateEnum;
        futureStateEnum = newState;

        if (currentState != null)
        {
            currentState.OnExitState();
        }

        currentState = stateList[newState] as BasePursuerState;
        currentState.OnEnterState();

        currentStateEnum = newState;
    }

    void LateUpdate()
    {
        if (currentState != null)
        {
            currentState.OnLateUpdate();
        }

        // The target point is 1.2 units above the player. The colour is written before alpha
        // steps, and only while blocked. Alpha moves 5 per second, between 0.3 and 1. Example: at
        // 60 fps that is about 0.083 a frame, so 1 falls to 0.3 in about 9 frames.
        if (CheckPursuerBothering(Game.Instance.playerController.transform.position + Vector3.up * 1.2f))
        {
            skinnedMeshRenderer.sharedMaterial.shader = transparentShader;
            Color auxColor = Color.white;
            auxColor.a = alpha;
            skinnedMeshRenderer.sharedMaterial.color = auxColor;

            alpha -= 5.0f * Time.deltaTime;
            if (alpha < 0.3f)
            {
                alpha = 0.3f;
            }
        }
        else
        {
            skinnedMeshRenderer.sharedMaterial.shader = normalShader;

            alpha += 5.0f * Time.deltaTime;
            if (alpha > 1.0f)
            {
                alpha = 1.0f;
            }
        }
    }

    /// <summary>
    /// Checks if the pursuer is between the camera and the target position
    /// </summary>
    /// <returns><c>true</c>, if pursuer is between the camera and the target position, <c>false</c> otherwise.</returns>
    private bool CheckPursuerBothering(Vector3 point)
    {
        RaycastHit hit;

        // Cast from the camera toward the point, limited to the camera-to-point distance and to
        // cameraPursuerMask, so any collider in that mask between them counts as blocking.
        if (Physics.Raycast(Game.Instance.cameraController.transform.position, (point - Game.Instance.cameraController.transform.position).normalized, out hit, Vector3.Distance(point, Game.Instance.cameraController.transform.position), Game.Instance.cameraPursuerMask))
        {
            //hit pursuer
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears each listed trigger so one set earlier, such as tRun from the state hooks, does not
    /// fire after a later transition.
    /// </summary>
    public void ResetAllTriggers()
    {
        animator.ResetTrigger("tFall");
        animator.ResetTrigger("tFailFront");
        animator.ResetTrigger("tLand");
        animator.ResetTrigger("tRun");
        animator.ResetTrigger("tSlide");
        animator.ResetTrigger("tJump");
        animator.ResetTrigger("tChangeLineLeft");
        animator.ResetTrigger("tChangeLineRight");
        animator.ResetTrigger("tMistakeLeft");
        animator.ResetTrigger("tMistakeRight");
        animator.ResetTrigger("tBurnAss");
        animator.ResetTrigger("tBurnLand");
        animator.ResetTrigger("tFailLateral");
    }
}
