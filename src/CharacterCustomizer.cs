using UnityEngine;

/// <summary>
/// Also runs in edit mode, so the reference fields must be valid outside play mode as well.
/// </summary>
[ExecuteInEditMode]
public class CharacterCustomizer : MonoBehaviour {

    public int style = 0;
    [Space(10)]

    [Header("Reference variables. NEEDED! BE SURE THEY ARE CORRECT FOR EACH INSTANCE")]
    public CharactersData data;
    public Transform ball;

    public Animator animator;
    public MeshRenderer hairRenderer;

    public SkinnedMeshRenderer[] skinnedMeshRenderers;
    public Avatar[] avatars;

    public bool isCreating = false;


    [Header("Character Preset")]
    public string name = string.Empty;
    [Range(1, 4)]
    public int preset = 1;

    /// <summary>
    /// The first entry whose presetNum matches preset wins. Its model value indexes both
    /// skinnedMeshRenderers and avatars, so both arrays must follow the MODEL order. Release runs
    /// first, so the renderers end up disabled when no preset matches; a match enables its own.
    /// </summary>
    public void SetCurrentPreset(bool unloadResourcesOnFinished = true)
    {
        if (data == null)
            return;

        Release();
        int index = -1;


        for (int i = 0; i < data.characters.Length; i++)
        {
            if (data.characters[i].presetNum == preset)
            {
                index = i;
                break;
            }
        }

        if (index <0 || index >= data.characters.Length)
            return;



        SkinnedMeshRenderer r = skinnedMeshRenderers[(int)data.characters[index].model];

        if (r == null)
            return;

        animator.avatar = avatars[(int)data.characters[index].model];

        for (int i = 0; i < skinnedMeshRenderers.Length; i++)
        {
            skinnedMeshRenderers[i].transform.parent.gameObject.SetActive(false);
        }

        r.transform.parent.gameObject.SetActive(true);
        r.enabled = true;
        name = data.characters[index].name;




        // Frees the textures that Release detached.
        if (unloadResourcesOnFinished)
            Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Disables every renderer and clears its main texture.
    /// </summary>
    public void Release()
    {
        for (int i = 0; i < skinnedMeshRenderers.Length; i++)
        {

            skinnedMeshRenderers[i].enabled = false;
            skinnedMeshRenderers[i].material.mainTexture = null;
        }


    }
}
