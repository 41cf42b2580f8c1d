/*
 * Picks one material for all listed renderers at Start: index 0 in the "GUI" scene, and otherwise
 * an index chosen from the current campaign number.
 */
using UnityEngine;
using WelbeVel;
using UnityEngine.SceneManagement;

public class VariableMaterials : MonoBehaviour
{
    public Material[] Materials;
    public Renderer[] Renderers;
    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "GUI")
        {
            SetMaterials(0);
            return;
        }

        var currentCampaign = Singleton<LoadInScenes>.Instance.CurrentCampaign;
        if (currentCampaign < 0)
        {
            // A negative campaign leaves the renderers' materials unchanged.
            return;
        }

        // Campaigns 1 and 4 use Materials[2], campaign 3 uses Materials[1], and campaign 2 or any
        // other value uses Materials[0].
        int materialIndex = 0;
        if (currentCampaign == 1)
        {
            materialIndex = 2;
        }
        else if (currentCampaign == 2)
        {
            materialIndex = 0;
        }
        else if (currentCampaign == 3)
        {
            materialIndex = 1;
        }
        else if (currentCampaign == 4)
        {
            materialIndex = 2;
        }

        SetMaterials(materialIndex);
    }

    public void SetMaterials(int index)
    {
        Material mat = Materials[index];

        for (int i = 0; i < Renderers.Length; i++)
        {
            // Assigning .material gives each renderer its own instance of the chosen material.
            Renderers[i].material = mat;
        }
    }
}
