/*
 * Gathers every SkinnedMeshRenderer under the object at Start and reports the first one's shared
 * materials, which Dismember copies onto severed parts.
 */
using UnityEngine;

public class ChangeMaterials : MonoBehaviour {

    int currentMat;
    int toogleDamaged;

    public Material[] Skins;
    public Material[] DamageSkins;
    public Material[] InsideFlesh;

    SkinnedMeshRenderer[] Meshes;

    void Start() {
        currentMat = 0;
        toogleDamaged = 0;
        Meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
    }
    public Material[] CurrentMaterial()
    {
        return Meshes[0].sharedMaterials;
    }
}
