using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared by the tests: a fresh world for each test, and the objects many scenes hold.
public abstract class GameTest : IDisposable
{
    protected GameTest() { Host.Reset(); }

    public void Dispose() { Host.Reset(); }

    // An inactive object, so that inspector fields can be set before Awake runs on SetActive(true).
    protected static GameObject Inactive(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    protected static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    protected static T Add<T>(string name, Transform parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    protected static void SaveSlot(int slot, string name, int animalCode, int level = 1, int sex = 0)
    {
        ObscuredPrefs.SetInt("Slot", slot);
        ObscuredPrefs.SetString("PlayerName" + slot, name);
        ObscuredPrefs.SetInt("AnimalCode" + slot, animalCode);
        ObscuredPrefs.SetInt("PlayerLevel" + slot, level);
        ObscuredPrefs.SetInt("PlayerSex" + slot, sex);
    }
}
